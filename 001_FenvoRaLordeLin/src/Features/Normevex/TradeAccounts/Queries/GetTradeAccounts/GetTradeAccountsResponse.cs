/*
 * One page of trade accounts and the number that match.
 */
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccounts
{
    public class GetTradeAccountsResponse
    {
        public PagedList<TradeAccountItemDto> TradeAccounts { get; set; }
    }
}
