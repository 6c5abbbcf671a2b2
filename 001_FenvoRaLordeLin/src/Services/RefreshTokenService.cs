/*
 * Trades the stored refresh token for a new pair of tokens, stores them and tells the app the
 * signed-in user's claims changed. Gives null when there is no refresh token or the server
 * refuses it.
 */
using Blazored.LocalStorage;
using FenvoRa.LordeLin.Models.Identity;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Services;

public class RefreshTokenService : IRefreshTokenService
{
    private readonly ILocalStorageService _localStorage;
    private readonly IHttpService _httpService;
    private readonly AuthStateProvider _authStateProvider;

    public RefreshTokenService(ILocalStorageService localStorage, IHttpService httpService, AuthStateProvider authStateProvider)
    {
        _localStorage = localStorage;
        _httpService = httpService;
        _authStateProvider = authStateProvider;
    }

    public async Task<string> TryRefreshToken()
    {
        var request = new AuthResponse
        {
            AccessToken = await _localStorage.GetItemAsync<string>(TokenType.AccessToken),
            RefreshToken = await _localStorage.GetItemAsync<string>(TokenType.RefreshToken)
        };
        if (string.IsNullOrWhiteSpace(request.RefreshToken))
            return null;

        var response = await _httpService.Post<AuthResponse, AuthResponse>("Account/RefreshToken", request);
        if (!response.IsSuccessStatusCode)
            return null;

        await _localStorage.SetItemAsync(TokenType.AccessToken, response.Payload.AccessToken);
        await _localStorage.SetItemAsync(TokenType.RefreshToken, response.Payload.RefreshToken);
        _authStateProvider.NotifyUserAuthentication(response.Payload.AccessToken);
        return response.Payload.AccessToken;
    }
}
