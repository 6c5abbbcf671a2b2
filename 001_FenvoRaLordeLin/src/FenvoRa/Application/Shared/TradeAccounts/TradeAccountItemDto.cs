/*
 * One row of the trade account list, also pushed to the list when the account changes.
 */
using FenvoRa.Domain.Shared.Enums;
using static FenvoRa.LordeLin.Models.Enums;

namespace FenvoRa.Application.Shared.TradeAccounts
{
    public class TradeAccountItemDto
    {
        public string Id { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public Guid BrokerId { get; set; }
        public string BrokerServerName { get; set; }
        public long Number { get; set; }
        public decimal Equity { get; set; }
        public decimal Balance { get; set; }

        /// <summary>
        /// The platform of the account's broker server.
        /// </summary>
        public BrokerType Type { get; set; }
        public TradeAccountStatus Status { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
