/*
 * The current password and the new one, typed twice.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangePassword
{
    public class ChangePasswordCommand
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }
}
