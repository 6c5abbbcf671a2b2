/*
 * The backend's Admin endpoints for withdrawals: every trader's requests, every trade account for
 * drop-downs, and approving or rejecting a request.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IAdminClient
    {
        Task<ApiResponseWrapper<PagedList<WithdrawalRequestDto>>> GetPendingWithdrawalRequests(GetAllRecordInput input);

        Task<ApiResponseWrapper<List<DropDownDTO>>> GetTradeAccountsForDropdown();

        Task<ApiResponseWrapper<string>> UpdateWithdrawalStatus(CreateOrEditWithdrawalRequestDto input);
    }
}
