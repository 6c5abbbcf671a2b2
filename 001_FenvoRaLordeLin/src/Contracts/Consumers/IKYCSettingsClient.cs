/*
 * The backend's KYCSettings endpoints: the paged and the active lists, one setting, its update.
 */
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KYCSetting;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IKYCSettingsClient
    {
        Task<ApiResponseWrapper<PagedList<KycSettingDto>>> GetKYCSettings(GetAllRecordInput request);

        Task<ApiResponseWrapper<CreateOrEditKYCSettingDto>> GetKYCSetting(int id);

        Task<ApiResponseWrapper<string>> UpdateKYCSetting(CreateOrEditKYCSettingDto input);

        Task<ApiResponseWrapper<List<KycSettingDto>>> GetKYCSettingList();
    }
}
