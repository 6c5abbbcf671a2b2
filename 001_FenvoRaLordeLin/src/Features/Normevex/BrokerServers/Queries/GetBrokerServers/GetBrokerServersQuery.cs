/*
 * Asks for one page of broker servers, searched and sorted.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServers
{
    public class GetBrokerServersQuery : FilterableQuery
    {
    }
}
