/*
 * Declares the trade account calls: one account for editing, a list by query, create with its own
 * typed answer, update, and delete by string id. It also declares two drop-down lists and the
 * equity chart points, and every answer comes in an ApiResponseWrapper.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.CreateTradeAccount;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.UpdateTradeAccount;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccountForEdit;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccounts;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface ITradeAccountsClient
    {
        Task<ApiResponseWrapper<GetTradeAccountForEditResponse>> GetTradeAccount(GetTradeAccountForEditQuery request);

        Task<ApiResponseWrapper<GetTradeAccountsResponse>> GetTradeAccounts(GetTradeAccountsQuery request);

        Task<ApiResponseWrapper<CreateTradeAccountResponse>> CreateTradeAccount(CreateTradeAccountCommand request);

        Task<ApiResponseWrapper<string>> UpdateTradeAccount(UpdateTradeAccountCommand request);

        Task<ApiResponseWrapper<string>> DeleteTradeAccount(string id);

        Task<ApiResponseWrapper<List<DropDownDTO>>> GetWithdrawableAccounts();

        /// <summary>
        /// includeAll defaults to false when the argument is left out, and it is passed on to
        /// whatever implements this call.
        /// </summary>
        Task<ApiResponseWrapper<List<DropDownDTO>>> GetTradeAccountsDropDown(bool includeAll = false);

        /// <summary>
        /// Unlike delete, which takes a string id, the chart call takes a Guid.
        /// </summary>
        Task<ApiResponseWrapper<List<ChartDataPointDto>>> GetEquityChartData(Guid id);
    }
}
