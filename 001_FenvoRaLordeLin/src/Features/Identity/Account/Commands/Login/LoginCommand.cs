namespace FenvoRa.LordeLin.Features.Identity.Account.Commands.Login
{
    public class LoginCommand
    {
        public string Email { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The authenticator's code, sent again with the password when the first answer asks for it.
        /// </summary>
        public string TwoFactorCode { get; set; }
    }
}
