/*
 * Declares one async call that returns the access token as a string.
 */
namespace FenvoRa.LordeLin.Contracts.Providers;

public interface IAccessTokenProvider
{
    Task<string> TryGetAccessToken();
}
