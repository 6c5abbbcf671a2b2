/*
 * What the e-mail change link carries: the user, the new address and the one-time code.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.ConfirmEmailChange
{
    public class ConfirmEmailChangeCommand
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string Code { get; set; }
    }
}
