/*
 * One trade account to edit: its user and broker server (ids and names), number, balance, equity
 * and status, and the stamp an update must send back.
 */
using static FenvoRa.LordeLin.Models.Enums;

namespace FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccountForEdit
{
    public class GetTradeAccountForEditResponse
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string BrokerId { get; set; }
        public string BrokerServerName { get; set; }
        public long Number { get; set; }
        public decimal Balance { get; set; }
        public decimal Equity { get; set; }
        public TradeAccountStatus Status { get; set; }
        public string ConcurrencyStamp { get; set; }
    }
}
