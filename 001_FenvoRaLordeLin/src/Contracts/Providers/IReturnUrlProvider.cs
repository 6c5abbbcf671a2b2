/*
 * Gets, sets and removes one stored return URL; Login reads it, then removes it.
 */
namespace FenvoRa.LordeLin.Contracts.Providers;

public interface IReturnUrlProvider
{
    Task<string> GetReturnUrl();

    Task SetReturnUrl(string returnUrl);

    Task RemoveReturnUrl();
}
