/*
 * One KYC setting as the edit dialog loads and saves it: its name, the kind of customer it is for,
 * which images a trader must upload and whether it is offered.
 */
using FenvoRa.Domain.Shared.Enums;

namespace FenvoRa.Application.Shared
{
    public class CreateOrEditKYCSettingDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public KycType Type { get; set; }
        public bool IsRequiredSelfie { get; set; }
        public bool IsRequiredFrontImage { get; set; }
        public bool IsRequiredBackImage { get; set; }
        public bool IsActive { get; set; }
    }
}
