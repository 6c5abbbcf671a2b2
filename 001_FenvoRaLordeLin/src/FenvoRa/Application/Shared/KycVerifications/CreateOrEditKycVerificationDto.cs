/*
 * A trader's verification as the upload dialog creates or updates it: the uploaded images and the
 * KYC type they are for.
 */
namespace FenvoRa.Application.Shared.KycVerifications
{
    public class CreateOrEditKycVerificationDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// JSON: {"Selfie"|"FrontImage"|"BackImage": {"FileName", "FileUrl"}}.
        /// </summary>
        public string KycData { get; set; }

        /// <summary>
        /// A KycType value.
        /// </summary>
        public int KycType { get; set; }
    }
}
