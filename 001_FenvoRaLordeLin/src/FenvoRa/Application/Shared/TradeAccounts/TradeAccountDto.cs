/*
 * A trade account as the dashboard's charts are given it.
 */
namespace FenvoRa.Application.Shared.TradeAccounts
{
    public class TradeAccountDto
    {
        public Guid Id { get; set; }
    }
}
