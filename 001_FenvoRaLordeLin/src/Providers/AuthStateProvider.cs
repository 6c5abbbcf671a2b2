/*
 * Turns the stored token into the app's authentication state. Each query reads the token and
 * builds a principal from its parsed claims, or returns one shared anonymous state when the token
 * is empty or missing. After sign-in or sign-out, callers invoke the notify methods so that
 * components re-check authorization at once.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using FenvoRa.LordeLin.Contracts.Providers;
using Microsoft.AspNetCore.Components.Authorization;
using FenvoRa.LordeLin.Helpers;

namespace FenvoRa.LordeLin.Providers;

public class AuthStateProvider : AuthenticationStateProvider
{
    #region Fields

    private IAccessTokenProvider _accessTokenProvider;
    private readonly AuthenticationState _anonymous;

    // ReSharper disable once ConvertToPrimaryConstructor
    public AuthStateProvider(IAccessTokenProvider accessTokenProvider)
    {
        _accessTokenProvider = accessTokenProvider;
        // An identity built with no authentication type reports IsAuthenticated as false, which is
        // what makes this state anonymous.
        _anonymous = new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
    }

    #endregion

    #region AuthenticationStateProvider Members

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        var accessToken = await _accessTokenProvider.TryGetAccessToken();
        if (string.IsNullOrWhiteSpace(accessToken))
            return _anonymous;

        // The non-empty authentication type "jwtAuthType" is what marks this identity as
        // authenticated.
        return new AuthenticationState(new ClaimsPrincipal(
            new ClaimsIdentity(
                JwtParser.ParseClaimsFromJwt(accessToken),
                "jwtAuthType")));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Takes the new token directly rather than re-reading storage, so it can be called before or
    /// after the token is saved.
    /// </summary>
    public void NotifyUserAuthentication(string token)
    {
        var authState = Task.FromResult(new AuthenticationState(new ClaimsPrincipal(
            new ClaimsIdentity(
                JwtParser.ParseClaimsFromJwt(token),
                "jwtAuthType"))));
        NotifyAuthenticationStateChanged(authState);
    }

    public void NotifyUserLogout()
    {
        var authState = Task.FromResult(_anonymous);
        NotifyAuthenticationStateChanged(authState);
    }

    #endregion
}
