/*
 * Authenticator codes (TOTP, through Otp.NET) and one-time recovery codes.
 */
using System.Security.Cryptography;
using FenvoRa.Api.Data;
using OtpNet;

namespace FenvoRa.Api.Auth
{
    public static class Authenticator
    {
        public static string NewKey() => Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(20));

        /// <summary>
        /// Ten new recovery codes, each good for one sign-in.
        /// </summary>
        public static List<string> NewRecoveryCodes() =>
            Enumerable.Range(0, 10).Select(_ => Convert.ToHexString(RandomNumberGenerator.GetBytes(5))).ToList();

        public static bool Verify(string key, string code) =>
            key != null && new Totp(Base32Encoding.ToBytes(key)).VerifyTotp(code?.Replace(" ", string.Empty) ?? string.Empty, out _, VerificationWindow.RfcSpecifiedNetworkDelay);

        /// <summary>
        /// True for the authenticator's current code, or for an unused recovery code, which is then spent.
        /// </summary>
        public static bool Redeem(User user, string code) =>
            Verify(user.AuthenticatorKey, code) || user.RecoveryCodes.Remove(code?.Trim() ?? string.Empty);
    }
}
