/*
 * The account's e-mail, the new password typed twice, and the one-time code that allows the reset.
 */
namespace FenvoRa.LordeLin.Features.Identity.Account.Commands.ResetPassword
{
    public class ResetPasswordCommand
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string Code { get; set; }
    }
}
