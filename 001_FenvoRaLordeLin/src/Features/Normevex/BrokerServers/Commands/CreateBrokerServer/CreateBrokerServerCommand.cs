/*
 * A new broker server: its title, platform, address and the login the back office signs in with.
 */
namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.CreateBrokerServer
{
    public class CreateBrokerServerCommand
    {
        public string Title { get; set; }
        public TradingPlatformType Type { get; set; }
        public string Address { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
