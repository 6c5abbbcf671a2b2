/*
 * One broker server's fields to edit, with its platform (1 = MT4, 2 = MT5) and status.
 */
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServerForEdit
{
    public class GetBrokerServerForEditResponse
    {
        public string Title { get; set; }
        public string Address { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public int Type { get; set; }
        public BrokerServerStatus Status { get; set; }
    }
}
