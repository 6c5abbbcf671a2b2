/*
 * Token kind names come from nameof, so AccessToken yields the exact string "AccessToken".
 */
namespace FenvoRa.LordeLin.Models.Identity
{
    public sealed class TokenType
    {
        public static string AccessToken
        {
            get => nameof(AccessToken);
        }

        public static string RefreshToken
        {
            get => nameof(RefreshToken);
        }
    }
}
