/*
 * One KYC setting as the lists show it. In a trader's own list it also carries the state of the
 * trader's verification for it: its status, uploaded images (KycData) and id.
 */
namespace FenvoRa.Application.Shared.KYCSetting
{
    public class KycSettingDto
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// A KycType value.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// A KycStatus value: the trader's verification for this setting.
        /// </summary>
        public int Status { get; set; }
        public bool IsRequiredSelfie { get; set; }
        public bool IsRequiredFrontImage { get; set; }
        public bool IsRequiredBackImage { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// JSON: {"Selfie"|"FrontImage"|"BackImage": {"FileName", "FileUrl"}}.
        /// </summary>
        public string KycData { get; set; }
        public string KycVerficationId { get; set; }
    }
}
