/*
 * Exposes the backend's KYCSettings endpoints. A paged list is fetched by POST with a
 * GetAllRecordInput body, a single setting is loaded by numeric id through GET, an update is sent
 * as PUT, and an unpaged list comes from the active-list route. Every call goes through the
 * injected IHttpService with the HttpClientType.DefaultClient name, and the class keeps no other state.
 */
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KycVerifications;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenvoRa.Application.Shared.KYCSetting;

namespace FenvoRa.LordeLin.Consumers;

public class KYCSettingsClient : IKYCSettingsClient
{
    private readonly IHttpService _httpService;

    public KYCSettingsClient(IHttpService httpService)
    {
        _httpService = httpService;
    }

    public async Task<ApiResponseWrapper<PagedList<KycSettingDto>>> GetKYCSettings(GetAllRecordInput request)
    {
        return await _httpService.Post<GetAllRecordInput, PagedList<KycSettingDto>>("KYCSettings/GetKYCSettings", request, HttpClientType.DefaultClient);
    }

     

    public async Task<ApiResponseWrapper<CreateOrEditKYCSettingDto>> GetKYCSetting(int id)
    {
        // The int id goes into the query string as Id. This method returns the same
        // CreateOrEditKYCSettingDto shape that UpdateKYCSetting sends.
        return await _httpService.Get<CreateOrEditKYCSettingDto>($"KYCSettings/GetKYCSetting?Id={id}", HttpClientType.DefaultClient);

    }

    public async Task<ApiResponseWrapper<string>> UpdateKYCSetting(CreateOrEditKYCSettingDto input)
    {
        return await _httpService.Put<CreateOrEditKYCSettingDto, string>("KYCSettings/UpdateKYCSetting", input, HttpClientType.DefaultClient);
    }
    public async Task<ApiResponseWrapper<List<KycSettingDto>>> GetKYCSettingList()
    {
        return await _httpService.Get<List<KycSettingDto>>("KYCSettings/GetKYCSettingActiveList",HttpClientType.DefaultClient);
    }

 
}
