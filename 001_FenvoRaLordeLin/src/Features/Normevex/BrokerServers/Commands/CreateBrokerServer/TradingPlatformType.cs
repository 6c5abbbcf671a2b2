/*
 * The platform a new broker server runs on; 0 means none was chosen.
 */
namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.CreateBrokerServer
{
    public enum TradingPlatformType
    {
        MT4 = 1,
        MT5 = 2
    }
}
