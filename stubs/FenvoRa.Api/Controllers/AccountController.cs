/*
 * Sign-in: log in (with the authenticator's code when the account has one), register, confirm the
 * e-mail, forgot and reset the password, renew tokens. The mail with the links is printed on the
 * console.
 */
using FenvoRa.Api.Auth;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Emails;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ConfirmEmail;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ForgotPassword;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Register;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ResetPassword;
using FenvoRa.LordeLin.Models.Identity;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    public class AccountController(Store store, TokenService tokens, Mailer mailer) : ApiControllerBase(store)
    {
        [HttpPost]
        public IActionResult Login([FromBody] LoginCommand command)
        {
            var invalid = Invalid(
                ("Email", "Email is required.", string.IsNullOrWhiteSpace(command.Email)),
                ("Password", "Password is required.", string.IsNullOrEmpty(command.Password)));
            if (invalid != null)
                return invalid;
            var user = Store.FindUser(command.Email ?? string.Empty);
            if (user?.PasswordHash == null ||
                Store.PasswordHasher.VerifyHashedPassword(user, user.PasswordHash, command.Password ?? string.Empty) == PasswordVerificationResult.Failed)
                return Error(400, "Invalid login attempt.");
            if (!user.EmailConfirmed)
                return Error(400, "Please confirm your email.");
            if (user.TwoFactorEnabled)
            {
                if (string.IsNullOrWhiteSpace(command.TwoFactorCode))
                    return Ok(new LoginResponse { RequiresTwoFactor = true });
                if (!Authenticator.Redeem(user, command.TwoFactorCode))
                    return Error(400, "Invalid authenticator code entered.");
            }
            return Ok(new LoginResponse { AuthResponse = tokens.Issue(user) });
        }

        [HttpPost]
        public IActionResult Register([FromBody] RegisterCommand command)
        {
            var invalid = Invalid(
                ("Name", "First name is required.", string.IsNullOrWhiteSpace(command.Name)),
                ("Surname", "Surname is required.", string.IsNullOrWhiteSpace(command.Surname)),
                ("Email", "Email is required.", string.IsNullOrWhiteSpace(command.Email)),
                ("Email", "Email is already taken.", !string.IsNullOrWhiteSpace(command.Email) && Store.FindUser(command.Email) != null),
                ("Password", "Password must be at least 6 characters.", (command.Password ?? string.Empty).Length < 6),
                ("ConfirmPassword", "The password and confirmation password do not match.", command.Password != command.ConfirmPassword));
            if (invalid != null)
                return invalid;

            var user = Store.AddUser(command.Email, command.Password, command.Name, command.Surname, "Trader");
            user.EmailConfirmed = false;
            mailer.Send(user, user.Email, EmailType.ConfirmEmail, $"/account/EmailConfirmed?userId={user.Id}&code={mailer.Code(user, "confirm")}");
            return Ok("Please check your email to confirm your account.");
        }

        [HttpPost]
        public IActionResult ConfirmEmail([FromBody] ConfirmEmailCommand command)
        {
            var user = Store.FindUser(command.UserId ?? string.Empty);
            if (user == null || !mailer.Redeem(user, "confirm", command.Code))
                return Error(400, "Invalid token.");
            user.EmailConfirmed = true;
            return Ok("Thank you for confirming your email.");
        }

        [HttpPost]
        public IActionResult ForgotPassword([FromBody] ForgotPasswordCommand command)
        {
            var user = Store.FindUser(command.Email ?? string.Empty);
            // The answer is the same whether or not the address is known.
            if (user != null)
                mailer.Send(user, user.Email, EmailType.ResetPassword, $"/account/resetPassword?code={mailer.Code(user, "reset")}");
            return Ok("Please check your email to reset your password.");
        }

        [HttpPost]
        public IActionResult ResetPassword([FromBody] ResetPasswordCommand command)
        {
            var invalid = Invalid(
                ("Password", "Password must be at least 6 characters.", (command.Password ?? string.Empty).Length < 6),
                ("ConfirmPassword", "The password and confirmation password do not match.", command.Password != command.ConfirmPassword));
            if (invalid != null)
                return invalid;
            var user = Store.FindUser(command.Email ?? string.Empty);
            if (user == null || !mailer.Redeem(user, "reset", command.Code))
                return Error(400, "Invalid token.");
            user.PasswordHash = Store.PasswordHasher.HashPassword(user, command.Password);
            return Ok("Your password has been reset.");
        }

        [HttpPost]
        public IActionResult RefreshToken([FromBody] AuthResponse request)
        {
            var user = Store.Users.FirstOrDefault(u => u.RefreshToken != null && u.RefreshToken == request.RefreshToken);
            return user == null ? Error(401, "Invalid token.") : Ok(tokens.Issue(user));
        }
    }
}
