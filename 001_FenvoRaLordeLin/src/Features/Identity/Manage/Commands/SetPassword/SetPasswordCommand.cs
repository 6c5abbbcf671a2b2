/*
 * A first password for an account that has none, typed twice.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.SetPassword
{
    public class SetPasswordCommand
    {
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }
}
