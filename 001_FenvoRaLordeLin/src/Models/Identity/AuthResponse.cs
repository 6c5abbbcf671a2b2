/*
 * Pairs an access token with a refresh token as plain strings.
 */
namespace FenvoRa.LordeLin.Models.Identity
{
    public class AuthResponse
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
