/*
 * The signed-in user's own account: profile, avatar, e-mail change (confirmed through a printed
 * link), password, authenticator (codes checked with Otp.NET, recovery codes made on enabling)
 * and deleting the account. A token whose user no longer exists is refused.
 */
using FenvoRa.Api.Auth;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Emails;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangeEmail;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangePassword;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ConfirmEmailChange;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.EnableAuthenticator;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ResetAuthenticator;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.SetPassword;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.UpdateUserProfile;
using FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetTwoFactorAuthentication;
using FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetUser;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize]
    public class ManageController(Store store, TokenService tokens, Mailer mailer) : ApiControllerBase(store)
    {
        private IActionResult WithUser(Func<User, IActionResult> action) =>
            CurrentUser is { } user ? action(user) : Error(401, "User is not found");

        [HttpGet]
        public IActionResult GetUser() => WithUser(user => Ok(new CurrentUserForEdit
        {
            Email = user.Email,
            Name = user.Name,
            Surname = user.Surname,
            JobTitle = user.JobTitle,
            PhoneNumber = user.PhoneNumber
        }));

        [HttpPut]
        public IActionResult UpdateUserProfile([FromBody] UpdateUserProfileCommand command) => WithUser(user =>
        {
            var invalid = Invalid(
                ("Name", "First name is required", string.IsNullOrWhiteSpace(command.Name)),
                ("Surname", "Surname is required", string.IsNullOrWhiteSpace(command.Surname)));
            if (invalid != null)
                return invalid;
            user.Name = command.Name;
            user.Surname = command.Surname;
            user.JobTitle = command.JobTitle;
            user.PhoneNumber = command.PhoneNumber;
            return Ok("User has been updated successfully");
        });

        [HttpPost]
        public IActionResult UpdateUserAvatar(IFormFile file) => WithUser(user =>
        {
            var invalid = Invalid(("File", "Profile picture is required", file == null || file.Length == 0));
            if (invalid != null)
                return invalid;
            using var image = new MemoryStream();
            file.CopyTo(image);
            user.AvatarImage = image.ToArray();
            user.AvatarContentType = file.ContentType;
            // A new address for each picture, so browsers do not show the old one from cache.
            user.AvatarUri = $"{Request.Scheme}://{Request.Host}/api/Manage/GetAvatar/{user.Id}/{DateTime.UtcNow.Ticks}";
            return Ok("Profile picture has been updated");
        });

        [HttpGet("{id}/{version}")]
        [AllowAnonymous]
        public IActionResult GetAvatar(string id, string version)
        {
            var user = Store.FindUser(id);
            return user?.AvatarImage == null ? NotFound("Picture") : File(user.AvatarImage, user.AvatarContentType ?? "application/octet-stream");
        }

        [HttpPost]
        public IActionResult ChangeEmail([FromBody] ChangeEmailCommand command) => WithUser(user =>
        {
            var owner = string.IsNullOrWhiteSpace(command.NewEmail) ? null : Store.FindUser(command.NewEmail);
            var invalid = Invalid(
                ("NewEmail", "Email is required", string.IsNullOrWhiteSpace(command.NewEmail)),
                ("NewEmail", "Your email is unchanged", owner == user),
                ("NewEmail", "Email is already taken", owner != null && owner != user));
            if (invalid != null)
                return invalid;
            var code = mailer.Code(user, "change-email:" + command.NewEmail);
            mailer.Send(user, command.NewEmail, EmailType.ChangeEmail,
                $"/account/manage/EmailChangeConfirmed?userId={user.Id}&email={Uri.EscapeDataString(command.NewEmail)}&code={code}");
            return Ok("Confirmation link to change email has been sent. Please check your email.");
        });

        [HttpPost]
        [AllowAnonymous]
        public IActionResult ConfirmEmailChange([FromBody] ConfirmEmailChangeCommand command)
        {
            var user = Store.FindUser(command.UserId ?? string.Empty);
            if (user == null || !mailer.Redeem(user, "change-email:" + command.Email, command.Code))
                return Error(400, "Invalid token");
            if (Store.FindUser(command.Email) is { } owner && owner != user)
                return Error(400, "Email is already taken");
            user.Email = command.Email;
            user.UserName = command.Email;
            user.EmailConfirmed = true;
            return Ok("Your email has been successfully changed.");
        }

        [HttpPost]
        public IActionResult ChangePassword([FromBody] ChangePasswordCommand command) => WithUser(user =>
        {
            var invalid = Invalid(
                ("OldPassword", "Old password is required", string.IsNullOrEmpty(command.OldPassword)),
                ("NewPassword", "New password must be at least 6 characters", (command.NewPassword ?? string.Empty).Length < 6),
                ("ConfirmNewPassword", "The password and confirmation password do not match.", command.NewPassword != command.ConfirmNewPassword));
            if (invalid != null)
                return invalid;
            if (user.PasswordHash == null ||
                Store.PasswordHasher.VerifyHashedPassword(user, user.PasswordHash, command.OldPassword) == PasswordVerificationResult.Failed)
                return Invalid(("OldPassword", "Incorrect password", true));
            user.PasswordHash = Store.PasswordHasher.HashPassword(user, command.NewPassword);
            return Ok("Your password has been changed.");
        });

        [HttpPost]
        public IActionResult SetPassword([FromBody] SetPasswordCommand command) => WithUser(user =>
        {
            if (user.PasswordHash != null)
                return Error(400, "User already has a password set");
            var invalid = Invalid(
                ("NewPassword", "New password must be at least 6 characters", (command.NewPassword ?? string.Empty).Length < 6),
                ("ConfirmNewPassword", "The password and confirmation password do not match.", command.NewPassword != command.ConfirmNewPassword));
            if (invalid != null)
                return invalid;
            user.PasswordHash = Store.PasswordHasher.HashPassword(user, command.NewPassword);
            return Ok("Your password has been set.");
        });

        [HttpGet]
        public IActionResult GetTwoFactorAuthentication() => WithUser(user =>
        {
            if (!user.TwoFactorEnabled)
                user.AuthenticatorKey ??= Authenticator.NewKey();
            return Ok(new TwoFactorAuthenticationInfo
            {
                IsTwoFactorEnabled = user.TwoFactorEnabled,
                SharedKey = user.TwoFactorEnabled ? null : user.AuthenticatorKey
            });
        });

        [HttpPost]
        public IActionResult EnableAuthenticator([FromBody] EnableAuthenticatorCommand command) => WithUser(user =>
        {
            if (!Authenticator.Verify(user.AuthenticatorKey, command.Code))
                return Invalid(("Code", "Verification code is invalid.", true));
            user.TwoFactorEnabled = true;
            user.RecoveryCodes = Authenticator.NewRecoveryCodes();
            return Ok(new EnableAuthenticatorResponse
            {
                RecoveryCodes = [.. user.RecoveryCodes],
                StatusMessage = "Your authenticator app has been verified."
            });
        });

        [HttpPost]
        public IActionResult ResetAuthenticator() => WithUser(user =>
        {
            user.AuthenticatorKey = Authenticator.NewKey();
            user.TwoFactorEnabled = false;
            return Ok(new ResetAuthenticatorResponse
            {
                AuthResponse = tokens.Issue(user),
                StatusMessage = "Your authenticator key has been reset, you will need to configure your authenticator app using the new key."
            });
        });

        [HttpPost]
        public IActionResult Disable2Fa() => WithUser(user =>
        {
            if (!user.TwoFactorEnabled)
                return Error(400, "The user has no 2FA enabled.");
            user.TwoFactorEnabled = false;
            return Ok("You have successfully disabled Two-Factor Authentication.");
        });

        [HttpDelete]
        public IActionResult DeleteAccount() => WithUser(user =>
        {
            Store.Users.Remove(user);
            return Ok("User has been deleted successfully");
        });
    }
}
