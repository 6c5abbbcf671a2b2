/*
 * A trade account's new balance and equity, named by its number on its broker server.
 */
namespace FenvoRa.Application.Shared.TradeAccounts
{
    public class EquityUpdateDto
    {
        public long accountNumber { get; set; }
        public Guid BrokerId { get; set; }
        public decimal Balance { get; set; }
        public decimal Equity { get; set; }
    }
}
