/*
 * Keeps the signed-in session: stores the tokens and tells the app who is signed in.
 */
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Models.Identity;

namespace FenvoRa.LordeLin.Contracts.Services;

public interface IAuthenticationService
{
    /// <summary>
    /// Signs in and keeps the session when the server answers with tokens.
    /// </summary>
    Task<ApiResponseWrapper<LoginResponse>> Login(LoginCommand request);

    /// <summary>
    /// Stores a new pair of tokens, such as after signing in or after a change that renews them.
    /// </summary>
    Task ReAuthenticate(AuthResponse authResponse);

    Task Logout();
}
