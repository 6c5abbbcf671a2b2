/*
 * Wraps the backend withdrawal-request endpoints as typed async calls that forward a route and an
 * optional body to IHttpService. A single request is fetched by id, and a paged list is fetched by
 * posting GetAllRecordInput. Create, update and delete map to POST, PUT and DELETE. A broker
 * server lookup and a bulk reorder call also target the WithdrawalRequests routes. No state is
 * kept between calls.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    public class WithdrawalRequestClient : IWithdrawalRequestClient
    {
        private readonly IHttpService _httpService;

        public WithdrawalRequestClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<ApiResponseWrapper<CreateOrEditWithdrawalRequestDto>> GetWithdrawalRequest(string id)
        {
            // This query key is spelled Id, while the delete call uses lowercase id.
            return await _httpService.Get<CreateOrEditWithdrawalRequestDto>($"WithdrawalRequests/GetWithdrawalRequest?Id={id}");
        }

        public async Task<ApiResponseWrapper<PagedList<WithdrawalRequestDto>>> GetWithdrawalRequests(GetAllRecordInput input)
        {
            // The result type is PagedList<WithdrawalRequestDto> itself, not a dedicated response
            // class as in the plan listing.
            return await _httpService.Post<GetAllRecordInput, PagedList<WithdrawalRequestDto>>("WithdrawalRequests/GetWithdrawalRequests", input);
        }

        public async Task<ApiResponseWrapper<ResponseDto>> CreateWithdrawalRequest(CreateOrEditWithdrawalRequestDto input)
        {
            // Creation returns a ResponseDto, while update and delete return a plain string.
            return await _httpService.Post<CreateOrEditWithdrawalRequestDto, ResponseDto>("WithdrawalRequests/CreateWithdrawalRequest", input);
        }

        public async Task<ApiResponseWrapper<string>> UpdateWithdrawalRequest(CreateOrEditWithdrawalRequestDto input)
        {
            // The same CreateOrEditWithdrawalRequestDto type is used for both create and edit
            // bodies.
            return await _httpService.Put<CreateOrEditWithdrawalRequestDto, string>("WithdrawalRequests/UpdateWithdrawalRequest", input);
        }

        public async Task<ApiResponseWrapper<string>> DeleteWithdrawalRequest(string id)
        {
            return await _httpService.Delete<string>($"WithdrawalRequests/DeleteWithdrawalRequest?id={id}");
        }
        public async Task<ApiResponseWrapper<List<DropDownDTO>>> GetBrokerServers()
        {
            // Broker servers are requested under the WithdrawalRequests route here, separately
            // from the PlanStages route of the same name.
            return await _httpService.Get<List<DropDownDTO>>($"WithdrawalRequests/GetBrokerServers");
        }

        public async Task<ApiResponseWrapper<string>> UpdateOrder(List<CreateOrEditWithdrawalRequestDto> request)
        {
            // Sends the full list of withdrawal requests in one PUT, so all new positions reach
            // the server in a single call.
            return await _httpService.Put<List<CreateOrEditWithdrawalRequestDto>, string>("WithdrawalRequests/UpdateOrder", request);
        }
    }
}
