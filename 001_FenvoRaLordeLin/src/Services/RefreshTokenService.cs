/*
 * Trades the stored refresh token for a new pair of tokens, stores them and tells the app the
 * signed-in user's claims changed. Gives null when there is no refresh token or the server
 * refuses it.
 */
using Blazored.LocalStorage;
using FenvoRa.LordeLin.Models.Identity;

namespace FenvoRa.LordeLin.Services;

public class RefreshTokenService : IRefreshTokenService
{
    private readonly ILocalStorageService _localStorage;
    private readonly IHttpService _httpService;
    private readonly IAuthenticationService _authenticationService;

    public RefreshTokenService(ILocalStorageService localStorage, IHttpService httpService, IAuthenticationService authenticationService)
    {
        _localStorage = localStorage;
        _httpService = httpService;
        _authenticationService = authenticationService;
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

        await _authenticationService.ReAuthenticate(response.Payload);
        return response.Payload.AccessToken;
    }
}
