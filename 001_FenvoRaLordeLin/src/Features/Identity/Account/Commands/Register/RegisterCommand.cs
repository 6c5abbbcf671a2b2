/*
 * A new account's name, surname, e-mail and password; the password is typed twice, and
 * ConfirmPassword holds the second entry.
 */
namespace FenvoRa.LordeLin.Features.Identity.Account.Commands.Register
{
    public class RegisterCommand
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
