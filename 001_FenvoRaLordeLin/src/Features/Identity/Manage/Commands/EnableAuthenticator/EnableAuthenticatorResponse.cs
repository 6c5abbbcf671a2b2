/*
 * The recovery codes made when the authenticator is enabled, and a message for display.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.EnableAuthenticator
{
    public class EnableAuthenticatorResponse
    {
        public string[] RecoveryCodes { get; set; }
        public string StatusMessage { get; set; }
    }
}
