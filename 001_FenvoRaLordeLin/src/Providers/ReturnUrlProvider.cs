/*
 * Keeps the page to return to after sign-in in local storage under a single key, with get, set and
 * remove operations.
 */
using System.Threading.Tasks;
using FenvoRa.LordeLin.Contracts.Providers;
using Blazored.LocalStorage;

namespace FenvoRa.LordeLin.Providers;

public class ReturnUrlProvider : IReturnUrlProvider
{
    #region Fields

    private ILocalStorageService _localStorageService;
    private const string ReturnUrl = "ReturnUrl";

    // ReSharper disable once ConvertToPrimaryConstructor
    public ReturnUrlProvider(ILocalStorageService localStorageService) => _localStorageService = localStorageService;

    #endregion

    #region IReturnUrlProvider Members

    /// <summary>
    /// Gives an empty string rather than null when nothing is stored.
    /// </summary>
    public async Task<string> GetReturnUrl() =>
        await _localStorageService.GetItemAsync<string>(ReturnUrl) ?? string.Empty;

    public async Task SetReturnUrl(string returnUrl)
    {
        // Any URL that contains the text "401" anywhere, in path or query, is not stored, and the
        // value stored earlier is kept.
        if (returnUrl.Contains("401"))
            return;
        await _localStorageService.SetItemAsync(ReturnUrl, returnUrl);
    }

    public async Task RemoveReturnUrl() =>
        await _localStorageService.RemoveItemAsync(ReturnUrl);

    #endregion
}
