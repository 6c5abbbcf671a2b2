/*
 * KYC verifications: a trader creates and updates their own (each save leaves it pending) and sees
 * them beside the active settings; the review list holds the caller's own for a trader and all for
 * an admin, filtered by status (0 for all); an admin approves or rejects one.
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KycVerifications;
using FenvoRa.Domain.Shared.Enums;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize]
    public class KycVerificationsController(Store store) : ApiControllerBase(store)
    {
        private bool IsAdmin => User.IsInRole("Admin");

        private IEnumerable<KycVerification> Visible =>
            Store.KycVerifications.Where(v => IsAdmin || v.UserId == CurrentUser?.Id);

        [HttpPost]
        public IActionResult GetKycVerifications([FromBody] GetAllRecordInput input)
        {
            var search = input.SearchText?.Trim();
            var rows = Visible.Where(v => input.Status == 0 || (int)v.Status == input.Status).Select(ToDto)
                .Where(v => string.IsNullOrEmpty(search)
                    || (v.UserName ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase)
                    || (v.Email ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase));
            var sorted = KycListing.Sort(rows, input.SortBy, new()
            {
                ["Name"] = v => v.UserName,
                ["Email"] = v => v.Email,
                ["Type"] = v => v.KycType,
                ["Status"] = v => v.Status,
            });
            return Ok(KycListing.Page(sorted, input));
        }

        /// <summary>
        /// The caller's verifications, and each active setting with the caller's latest verification
        /// of its type.
        /// </summary>
        [HttpPost]
        public IActionResult GetAllKycVerifications()
        {
            var own = Store.KycVerifications.Where(v => v.UserId == CurrentUser?.Id).OrderBy(v => v.CreatedOn).ToList();
            var settings = Store.KycSettings.Where(s => s.IsActive).Select(s =>
            {
                var item = KYCSettingsController.ToDto(s);
                var verification = own.LastOrDefault(v => v.KycType == s.Type);
                if (verification != null)
                {
                    item.Status = (int)verification.Status;
                    item.KycData = verification.KycData;
                    item.KycVerficationId = verification.Id.ToString();
                }
                return item;
            }).ToList();
            return Ok(new GetKycVerificationsResponse { KycVerifications = own.Select(ToDto).ToList(), KYCSettingItems = settings });
        }

        [HttpGet]
        public IActionResult GetKycVerification(Guid id)
        {
            var verification = Visible.FirstOrDefault(v => v.Id == id);
            if (verification == null)
                return NotFound("KYC verification");
            return Ok(new CreateOrEditKycVerificationDto { Id = verification.Id, KycData = verification.KycData, KycType = (int)verification.KycType });
        }

        [HttpPost]
        public IActionResult CreateKycVerification([FromBody] CreateOrEditKycVerificationDto input)
        {
            var invalid = Validate(input);
            if (invalid != null)
                return invalid;

            var verification = new KycVerification { UserId = CurrentUser.Id, KycType = (KycType)input.KycType, KycData = input.KycData };
            Store.KycVerifications.Add(verification);
            return Ok(new ResponseDto { Id = verification.Id });
        }

        [HttpPut]
        public IActionResult UpdateKycVerification([FromBody] CreateOrEditKycVerificationDto input)
        {
            var verification = Store.KycVerifications.FirstOrDefault(v => v.Id == input.Id && v.UserId == CurrentUser?.Id);
            if (verification == null)
                return NotFound("KYC verification");
            var invalid = Validate(input, verification.KycType);
            if (invalid != null)
                return invalid;

            verification.KycData = input.KycData;
            verification.Status = KycStatus.Pending;
            return Ok("KYC verification has been updated.");
        }

        [HttpGet]
        [Authorize(Roles = "Admin")]
        public IActionResult ApproveKyc(Guid id) => SetStatus(id, KycStatus.Approved, "KYC has been approved.");

        [HttpGet]
        [Authorize(Roles = "Admin")]
        public IActionResult RejectKyc(Guid id) => SetStatus(id, KycStatus.Rejected, "KYC has been rejected.");

        [HttpDelete]
        public IActionResult DeleteKycVerification(Guid id)
        {
            var verification = Visible.FirstOrDefault(v => v.Id == id);
            if (verification == null)
                return NotFound("KYC verification");
            Store.KycVerifications.Remove(verification);
            return Ok("KYC verification has been deleted.");
        }

        private IActionResult SetStatus(Guid id, KycStatus status, string message)
        {
            var verification = Store.KycVerifications.FirstOrDefault(v => v.Id == id);
            if (verification == null)
                return NotFound("KYC verification");
            verification.Status = status;
            return Ok(message);
        }

        /// <summary>
        /// The images the setting of the verification's type requires must all be in KycData.
        /// </summary>
        private ObjectResult Validate(CreateOrEditKycVerificationDto input, KycType? storedType = null)
        {
            var type = storedType ?? (KycType)input.KycType;
            var setting = Store.KycSettings.FirstOrDefault(s => s.Type == type && s.IsActive);
            var images = KycImages(input.KycData);
            return Invalid(
                ("KycType", "There is no active KYC setting of this type.", setting == null),
                ("KycData", "Please upload the selfie.", setting?.IsRequiredSelfie == true && !images.Contains("Selfie")),
                ("KycData", "Please upload the front image.", setting?.IsRequiredFrontImage == true && !images.Contains("FrontImage")),
                ("KycData", "Please upload the back image.", setting?.IsRequiredBackImage == true && !images.Contains("BackImage")));
        }

        private static HashSet<string> KycImages(string kycData)
        {
            if (string.IsNullOrWhiteSpace(kycData))
                return [];
            try
            {
                return System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, System.Text.Json.JsonElement>>(kycData).Keys.ToHashSet();
            }
            catch (System.Text.Json.JsonException)
            {
                return [];
            }
        }

        private KycVerificationDto ToDto(KycVerification verification)
        {
            var user = Store.Users.FirstOrDefault(u => u.Id == verification.UserId);
            return new KycVerificationDto
            {
                Id = verification.Id,
                UserName = user?.UserName,
                Email = user?.Email,
                KycData = verification.KycData,
                KycType = (int)verification.KycType,
                Status = (int)verification.Status
            };
        }
    }
}
