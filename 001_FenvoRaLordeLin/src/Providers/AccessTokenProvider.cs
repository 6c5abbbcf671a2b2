/*
 * Reads the sign-in token from browser local storage under the "AccessToken" key, so other code
 * has one place to fetch it.
 */
using System.Threading.Tasks;
using FenvoRa.LordeLin.Contracts.Providers;
using Blazored.LocalStorage;
using FenvoRa.LordeLin.Models.Identity;

namespace FenvoRa.LordeLin.Providers;

public class AccessTokenProvider : IAccessTokenProvider
{
    #region Fields

    private ILocalStorageService _localStorage;

    // ReSharper disable once ConvertToPrimaryConstructor
    public AccessTokenProvider(ILocalStorageService localStorage) => _localStorage = localStorage;

    #endregion

    #region IAccessTokenProvider Members

    /// <summary>
    /// Gives null when no token has been stored, so callers check before parsing.
    /// </summary>
    public async Task<string> TryGetAccessToken() =>
        await _localStorage.GetItemAsync<string>(TokenType.AccessToken);

    #endregion
}
