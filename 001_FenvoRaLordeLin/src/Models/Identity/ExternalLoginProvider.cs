/*
 * The outside sign-in providers a login button can stand for; the default value stands for none,
 * and no provider is set up yet.
 */
namespace FenvoRa.LordeLin.Models.Identity
{
    public enum ExternalLoginProvider
    {
        None
    }
}
