/*
 * The e-mail address of the account whose password reset is asked for.
 */
namespace FenvoRa.LordeLin.Features.Identity.Account.Commands.ForgotPassword
{
    public class ForgotPasswordCommand
    {
        public string Email { get; set; }
    }
}
