/*
 * The trading platform a broker server or a plan stage runs on.
 */
namespace FenvoRa.Domain.Shared.Enums
{
    public enum BrokerType
    {
        MT4 = 1,
        MT5 = 2
    }
}
