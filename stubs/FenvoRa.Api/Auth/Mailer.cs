/*
 * Stands in for the mail a real backend sends: prints the stored e-mail template of the mail's
 * type, filled with the user's names, the address and the link, on the console, and keeps the
 * one-time codes those links carry.
 */
using System.Security.Cryptography;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Emails;

namespace FenvoRa.Api.Auth
{
    public class Mailer(IConfiguration configuration, ILogger<Mailer> logger, Store store)
    {
        private readonly Dictionary<(Guid, string), string> _codes = [];

        /// <summary>
        /// The last message sent to each address, as (subject, message, link).
        /// </summary>
        public Dictionary<string, (string Subject, string Message, string Link)> Sent { get; } = [];

        public string Code(User user, string purpose)
        {
            var code = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            _codes[(user.Id, purpose)] = code;
            return code;
        }

        public bool Redeem(User user, string purpose, string code) =>
            code != null && _codes.TryGetValue((user.Id, purpose), out var expected) && expected == code && _codes.Remove((user.Id, purpose));

        public void Send(User user, string email, EmailType emailType, string relativeLink)
        {
            var link = configuration["ClientOrigin"] + relativeLink;
            var template = store.EmailTemplates.First(t => t.EmailType == emailType);
            var values = new Dictionary<string, object>
            {
                ["FirstName"] = user.Name, ["LastName"] = user.Surname, ["Email"] = email, ["Link"] = link
            };
            var (subject, message) = (TemplateFiller.Fill(template.Subject, values), TemplateFiller.Fill(template.Message, values));
            Sent[email] = (subject, message, link);
            logger.LogWarning("Mail to {Email}: {Subject}: {Message}", email, subject, message);
        }
    }
}
