/*
 * The address the signed-in user wants instead of the current one; it is changed once the link
 * mailed to it is followed.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangeEmail
{
    public class ChangeEmailCommand
    {
        public string NewEmail { get; set; }
    }
}
