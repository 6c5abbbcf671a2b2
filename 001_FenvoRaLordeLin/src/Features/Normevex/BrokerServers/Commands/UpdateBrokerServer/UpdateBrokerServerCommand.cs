/*
 * The fields of a broker server that can change; its platform cannot.
 */
namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.UpdateBrokerServer
{
    public class UpdateBrokerServerCommand
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string Address { get; set; }
    }
}
