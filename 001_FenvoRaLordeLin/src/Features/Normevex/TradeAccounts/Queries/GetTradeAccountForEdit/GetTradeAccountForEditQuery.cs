/*
 * Asks for one trade account to edit.
 */
namespace FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccountForEdit
{
    public class GetTradeAccountForEditQuery
    {
        public string Id { get; set; }
    }
}
