/*
 * Covers the backend's KycVerifications endpoints used to review identity verifications: paged and
 * full listings, loading one record for editing, and create, update, approve, reject and delete.
 * Each method forwards a relative route and the HttpClientType.DefaultClient name to the injected IHttpService
 * and returns the ApiResponseWrapper as received. GetKycVerification returns the same DTO type
 * that CreateKycVerification and UpdateKycVerification send, so a loaded record can be changed and
 * sent back.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KycVerifications;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Models;
using System;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Consumers;

public class KycVerificationClient : IKycVerificationClient
{
    private readonly IHttpService _httpService;

    public KycVerificationClient(IHttpService httpService)
    {
        _httpService = httpService;
    }

    public async Task<ApiResponseWrapper<CreateOrEditKycVerificationDto>> GetKycVerification(string id)
    {
        return await _httpService.Get<CreateOrEditKycVerificationDto>($"KycVerifications/GetKycVerification?Id={id}", HttpClientType.DefaultClient);

    }

    public async Task<ApiResponseWrapper<PagedList<KycVerificationDto>>> GetKycVerifications(GetAllRecordInput input)
    {
        return await _httpService.Post<GetAllRecordInput, PagedList<KycVerificationDto>>("KycVerifications/GetKycVerifications", input, HttpClientType.DefaultClient);
    }

    /// <summary>
    /// Unlike GetKycVerifications, this call sends no paging input and expects every verification
    /// in one GetKycVerificationsResponse.
    /// </summary>
    public async Task<ApiResponseWrapper<GetKycVerificationsResponse>> GetAllKycVerifications()
    {
        return await _httpService.Post<GetKycVerificationsResponse>("KycVerifications/GetAllKycVerifications", HttpClientType.DefaultClient);
    }

    public async Task<ApiResponseWrapper<ResponseDto>> CreateKycVerification(CreateOrEditKycVerificationDto input)
    {
        return await _httpService.Post<CreateOrEditKycVerificationDto, ResponseDto>("KycVerifications/CreateKycVerification", input, HttpClientType.DefaultClient);
    }

    public async Task<ApiResponseWrapper<string>> UpdateKycVerification(CreateOrEditKycVerificationDto input)
    {
        return await _httpService.Put<CreateOrEditKycVerificationDto, string>("KycVerifications/UpdateKycVerification", input, HttpClientType.DefaultClient);
    }

    /// <summary>
    /// Approval is a GET with the id in the query string, not a PUT, and the reply is a plain
    /// string.
    /// </summary>
    public async Task<ApiResponseWrapper<string>> ApproveKyc(string id)
    {
        return await _httpService.Get<string>($"KycVerifications/ApproveKyc?id={id}", HttpClientType.DefaultClient);
    }

    /// <summary>
    /// Rejection uses the same GET-with-id shape as ApproveKyc, against its own route.
    /// </summary>
    public async Task<ApiResponseWrapper<string>> RejectKyc(string id)
    {
        return await _httpService.Get<string>($"KycVerifications/RejectKyc?id={id}", HttpClientType.DefaultClient);
    }

    public async Task<ApiResponseWrapper<string>> DeleteKycVerification(string id)
    {
        return await _httpService.Delete<string>($"KycVerifications/DeleteKycVerification?id={id}",HttpClientType.DefaultClient);
    }

}
