/*
 * Wraps the backend's Admin endpoints for withdrawals as typed async calls that forward a route
 * and an optional body to IHttpService: the paged list of requests (posting GetAllRecordInput),
 * the trade accounts as drop-down items, and a request's new status sent back with the request.
 * No state is kept between calls.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    public class AdminClient : IAdminClient
    {
        private readonly IHttpService _httpService;

        public AdminClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<ApiResponseWrapper<PagedList<WithdrawalRequestDto>>> GetPendingWithdrawalRequests(GetAllRecordInput input)
        {
            return await _httpService.Post<GetAllRecordInput, PagedList<WithdrawalRequestDto>>("Admin/GetPendingWithdrawalRequests", input);
        }

        public async Task<ApiResponseWrapper<List<DropDownDTO>>> GetTradeAccountsForDropdown()
        {
            return await _httpService.Get<List<DropDownDTO>>("Admin/GetTradeAccountsForDropdown");
        }

        public async Task<ApiResponseWrapper<string>> UpdateWithdrawalStatus(CreateOrEditWithdrawalRequestDto input)
        {
            return await _httpService.Put<CreateOrEditWithdrawalRequestDto, string>("Admin/UpdateWithdrawalStatus", input);
        }
    }
}
