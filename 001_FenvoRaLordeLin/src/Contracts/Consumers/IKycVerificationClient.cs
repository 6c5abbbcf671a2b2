/*
 * The backend's KycVerifications endpoints: the review list, a trader's own verifications, one
 * verification, create, update, approve, reject and delete.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KycVerifications;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IKycVerificationClient
    {
        /// <summary>
        /// Returns the editable DTO for one verification by string id. Create and update send that
        /// same DTO type back.
        /// </summary>
        Task<ApiResponseWrapper<CreateOrEditKycVerificationDto>> GetKycVerification(string id);

        Task<ApiResponseWrapper<PagedList<KycVerificationDto>>> GetKycVerifications(GetAllRecordInput input);

        /// <summary>
        /// Takes no input, unlike the paged GetKycVerifications, and answers with its own response
        /// type.
        /// </summary>
        Task<ApiResponseWrapper<GetKycVerificationsResponse>> GetAllKycVerifications();

        /// <summary>
        /// Create answers with a ResponseDto. Update, approve, reject and delete answer with a
        /// string, and each of approve, reject and delete needs only the id.
        /// </summary>
        Task<ApiResponseWrapper<ResponseDto>> CreateKycVerification(CreateOrEditKycVerificationDto input);

        Task<ApiResponseWrapper<string>> UpdateKycVerification(CreateOrEditKycVerificationDto input);

        Task<ApiResponseWrapper<string>> ApproveKyc(string id);

        Task<ApiResponseWrapper<string>> RejectKyc(string id);

        Task<ApiResponseWrapper<string>> DeleteKycVerification(string id);
    }
}
