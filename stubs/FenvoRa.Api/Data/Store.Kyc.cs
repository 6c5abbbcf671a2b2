/*
 * The KYC part of the stand-in's data: the KYC settings (a fresh backend has one for each KYC
 * type), the traders' verifications and the uploaded files they point at.
 */
using FenvoRa.Application.Shared;
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<CreateOrEditKYCSettingDto> KycSettings { get; } = [];

        public List<KycVerification> KycVerifications { get; } = [];

        public List<StoredFile> Files { get; } = [];

        partial void SeedKycSettings()
        {
            KycSettings.Add(new CreateOrEditKYCSettingDto { Id = 1, Name = "Individual", Type = KycType.Individual, IsRequiredSelfie = true, IsRequiredFrontImage = true, IsRequiredBackImage = true, IsActive = true });
            KycSettings.Add(new CreateOrEditKYCSettingDto { Id = 2, Name = "Margin Trading Crypto Individual", Type = KycType.MarginTradingCryptoIndividual, IsRequiredSelfie = true, IsRequiredFrontImage = true, IsRequiredBackImage = true, IsActive = true });
            KycSettings.Add(new CreateOrEditKYCSettingDto { Id = 3, Name = "Business", Type = KycType.Business, IsRequiredFrontImage = true, IsRequiredBackImage = true, IsActive = true });
            KycSettings.Add(new CreateOrEditKYCSettingDto { Id = 4, Name = "Margin Trading Crypto Business", Type = KycType.MarginTradingCryptoBusiness, IsRequiredFrontImage = true, IsRequiredBackImage = true, IsActive = true });
        }
    }

    public class KycVerification
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid UserId { get; set; }
        public KycType KycType { get; set; }
        public string KycData { get; set; }
        public KycStatus Status { get; set; } = KycStatus.Pending;
        public DateTime CreatedOn { get; set; } = DateTime.UtcNow;
    }

    public class StoredFile
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public byte[] Content { get; set; }
    }
}
