/*
 * The user id and one-time code that confirm an account's e-mail address.
 */
namespace FenvoRa.LordeLin.Features.Identity.Account.Commands.ConfirmEmail
{
    public class ConfirmEmailCommand
    {
        public string UserId { get; set; }
        public string Code { get; set; }
    }
}
