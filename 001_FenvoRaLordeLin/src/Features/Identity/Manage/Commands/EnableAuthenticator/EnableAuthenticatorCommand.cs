/*
 * A code from the authenticator app, proving it holds the shared key.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.EnableAuthenticator
{
    public class EnableAuthenticatorCommand
    {
        public string Code { get; set; }
    }
}
