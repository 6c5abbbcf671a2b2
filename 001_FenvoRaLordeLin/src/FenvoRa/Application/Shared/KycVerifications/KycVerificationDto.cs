/*
 * One submitted verification as the review list shows it: whose it is, its images and status.
 */
namespace FenvoRa.Application.Shared.KycVerifications
{
    public class KycVerificationDto
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// JSON: {"Selfie"|"FrontImage"|"BackImage": {"FileName", "FileUrl"}}.
        /// </summary>
        public string KycData { get; set; }

        /// <summary>
        /// A KycType value.
        /// </summary>
        public int KycType { get; set; }

        /// <summary>
        /// A KycStatus value.
        /// </summary>
        public int Status { get; set; }
    }
}
