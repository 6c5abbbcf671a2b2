/*
 * The answer to a created broker server; the dialog reads only that it succeeded.
 */
namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.CreateBrokerServer
{
    public class CreateBrokerServerResponse
    {
    }
}
