/*
 * The backend's WithdrawalRequests endpoints: a trader's requests, one request, create, update and
 * delete, plus a broker server lookup and a reorder call under the same route.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IWithdrawalRequestClient
    {
        Task<ApiResponseWrapper<CreateOrEditWithdrawalRequestDto>> GetWithdrawalRequest(string id);

        Task<ApiResponseWrapper<PagedList<WithdrawalRequestDto>>> GetWithdrawalRequests(GetAllRecordInput input);

        Task<ApiResponseWrapper<ResponseDto>> CreateWithdrawalRequest(CreateOrEditWithdrawalRequestDto input);

        Task<ApiResponseWrapper<string>> UpdateWithdrawalRequest(CreateOrEditWithdrawalRequestDto input);

        Task<ApiResponseWrapper<string>> DeleteWithdrawalRequest(string id);

        Task<ApiResponseWrapper<List<DropDownDTO>>> GetBrokerServers();

        Task<ApiResponseWrapper<string>> UpdateOrder(List<CreateOrEditWithdrawalRequestDto> request);
    }
}
