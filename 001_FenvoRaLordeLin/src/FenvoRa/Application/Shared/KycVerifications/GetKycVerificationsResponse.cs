/*
 * A trader's KYC page: the trader's verifications and the active settings, each with the state of
 * the trader's verification for it.
 */
using FenvoRa.Application.Shared.KYCSetting;

namespace FenvoRa.Application.Shared.KycVerifications
{
    public class GetKycVerificationsResponse
    {
        public List<KycVerificationDto> KycVerifications { get; set; } = [];
        public List<KycSettingDto> KYCSettingItems { get; set; } = [];
    }
}
