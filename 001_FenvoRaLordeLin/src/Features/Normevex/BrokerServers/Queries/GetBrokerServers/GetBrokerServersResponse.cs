/*
 * One page of broker servers and the number that match.
 */
using FenvoRa.Application.Shared;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServers
{
    public class GetBrokerServersResponse
    {
        public PagedList<BrokerServerItem> BrokerServers { get; set; }
    }
}
