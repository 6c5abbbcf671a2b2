/*
 * The tokens issued again after the authenticator key was reset, and a message for display.
 */
using FenvoRa.LordeLin.Models.Identity;

namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.ResetAuthenticator
{
    public class ResetAuthenticatorResponse
    {
        public AuthResponse AuthResponse { get; set; }
        public string StatusMessage { get; set; }
    }
}
