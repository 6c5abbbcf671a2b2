using FenvoRa.LordeLin.Models.Identity;

namespace FenvoRa.LordeLin.Features.Identity.Account.Commands.Login
{
    public class LoginResponse
    {
        /// <summary>
        /// Null while the account still needs the authenticator's code.
        /// </summary>
        public AuthResponse AuthResponse { get; set; }
        public bool RequiresTwoFactor { get; set; }
    }
}
