/*
 * Asks for one page of trade accounts, searched and sorted.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccounts
{
    public class GetTradeAccountsQuery : FilterableQuery
    {
    }
}
