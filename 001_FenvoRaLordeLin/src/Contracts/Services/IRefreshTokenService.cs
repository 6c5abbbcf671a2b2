/*
 * Renews the access token with the stored refresh token; gives null when it cannot.
 */
namespace FenvoRa.LordeLin.Contracts.Services;

public interface IRefreshTokenService
{
    Task<string> TryRefreshToken();
}
