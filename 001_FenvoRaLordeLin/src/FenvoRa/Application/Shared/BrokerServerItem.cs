/*
 * One row of the broker server list, also pushed to subscribers when the server's status changes.
 */
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.Application.Shared
{
    public class BrokerServerItem
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Login { get; set; }
        public string Address { get; set; }
        public BrokerType Type { get; set; }
        public BrokerServerStatus Status { get; set; }
    }
}
