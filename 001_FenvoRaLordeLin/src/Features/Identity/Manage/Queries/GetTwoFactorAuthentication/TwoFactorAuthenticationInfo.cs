/*
 * Whether the signed-in user signs in with an authenticator, and, while not, the key to enter in
 * the authenticator app.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetTwoFactorAuthentication
{
    public class TwoFactorAuthenticationInfo
    {
        public bool IsTwoFactorEnabled { get; set; }
        public string SharedKey { get; set; }
    }
}
