/*
 * Stands in for the mail a real backend sends: prints the message and its link on the console,
 * and keeps the one-time codes those links carry.
 */
using System.Security.Cryptography;
using FenvoRa.Api.Data;

namespace FenvoRa.Api.Auth
{
    public class Mailer(IConfiguration configuration, ILogger<Mailer> logger)
    {
        private readonly Dictionary<(Guid, string), string> _codes = [];

        /// <summary>
        /// The last message sent to each address, as (subject, link).
        /// </summary>
        public Dictionary<string, (string Subject, string Link)> Sent { get; } = [];

        public string Code(User user, string purpose)
        {
            var code = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            _codes[(user.Id, purpose)] = code;
            return code;
        }

        public bool Redeem(User user, string purpose, string code) =>
            code != null && _codes.TryGetValue((user.Id, purpose), out var expected) && expected == code && _codes.Remove((user.Id, purpose));

        public void Send(string email, string subject, string relativeLink)
        {
            var link = configuration["ClientOrigin"] + relativeLink;
            Sent[email] = (subject, link);
            logger.LogWarning("Mail to {Email}: {Subject}: {Link}", email, subject, link);
        }
    }
}
