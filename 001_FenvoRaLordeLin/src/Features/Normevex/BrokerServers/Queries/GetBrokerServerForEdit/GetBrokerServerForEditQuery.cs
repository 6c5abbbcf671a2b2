/*
 * Asks for one broker server's fields to edit.
 */
namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServerForEdit
{
    public class GetBrokerServerForEditQuery
    {
        public string Id { get; set; }
    }
}
