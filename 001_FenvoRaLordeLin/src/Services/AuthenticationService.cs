/*
 * Stores the tokens in local storage under the names AccessTokenProvider reads, and tells the
 * authentication state that the user signed in or out.
 */
using Blazored.LocalStorage;
using FenvoRa.LordeLin.Models.Identity;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Services;

public class AuthenticationService : IAuthenticationService
{
    private readonly ILocalStorageService _localStorage;
    private readonly AuthStateProvider _authStateProvider;

    public AuthenticationService(ILocalStorageService localStorage, AuthStateProvider authStateProvider)
    {
        _localStorage = localStorage;
        _authStateProvider = authStateProvider;
    }

    public async Task ReAuthenticate(AuthResponse authResponse)
    {
        await _localStorage.SetItemAsync(TokenType.AccessToken, authResponse.AccessToken);
        await _localStorage.SetItemAsync(TokenType.RefreshToken, authResponse.RefreshToken);
        _authStateProvider.NotifyUserAuthentication(authResponse.AccessToken);
    }

    public async Task Logout()
    {
        await _localStorage.RemoveItemAsync(TokenType.AccessToken);
        await _localStorage.RemoveItemAsync(TokenType.RefreshToken);
        _authStateProvider.NotifyUserLogout();
    }
}
