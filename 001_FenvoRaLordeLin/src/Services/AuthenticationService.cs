/*
 * Stores the tokens in local storage under the names AccessTokenProvider reads, and tells the
 * authentication state that the user signed in or out.
 */
using Blazored.LocalStorage;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Models.Identity;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Services;

public class AuthenticationService : IAuthenticationService
{
    private readonly ILocalStorageService _localStorage;
    private readonly AuthStateProvider _authStateProvider;
    private readonly IAccountsClient _accountsClient;

    public AuthenticationService(ILocalStorageService localStorage, AuthStateProvider authStateProvider, IAccountsClient accountsClient)
    {
        _localStorage = localStorage;
        _authStateProvider = authStateProvider;
        _accountsClient = accountsClient;
    }

    /// <summary>
    /// Tokens are stored only on a success status that also carries an AuthResponse. Otherwise the
    /// response is returned untouched, and the stored tokens and auth state stay as they were.
    /// </summary>
    public async Task<ApiResponseWrapper<LoginResponse>> Login(LoginCommand request)
    {
        var response = await _accountsClient.Login(request);
        if (response.IsSuccessStatusCode && response.Payload.AuthResponse != null)
            await ReAuthenticate(response.Payload.AuthResponse);
        return response;
    }

    /// <summary>
    /// Both tokens are written before the notification. Anything that reacts to it by reading
    /// storage therefore sees the new pair. RefreshTokenService calls this too, after a successful
    /// refresh.
    /// </summary>
    public async Task ReAuthenticate(AuthResponse authResponse)
    {
        await _localStorage.SetItemAsync(TokenType.AccessToken, authResponse.AccessToken);
        await _localStorage.SetItemAsync(TokenType.RefreshToken, authResponse.RefreshToken);
        _authStateProvider.NotifyUserAuthentication(authResponse.AccessToken);
    }

    /// <summary>
    /// Removing the tokens before NotifyUserLogout means the next request that HttpService sends
    /// carries no bearer header.
    /// </summary>
    public async Task Logout()
    {
        await _localStorage.RemoveItemAsync(TokenType.AccessToken);
        await _localStorage.RemoveItemAsync(TokenType.RefreshToken);
        _authStateProvider.NotifyUserLogout();
    }
}
