/*
 * The e-mail templates: one per e-mail type, seeded with a subject and message a fresh backend
 * starts with, and the example values a template's preview is filled with.
 */
using FenvoRa.Application.Shared.Emails;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<EmailTemplate> EmailTemplates { get; } = [];

        /// <summary>
        /// The values a preview fills the placeholders with.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, object> EmailExampleData = new Dictionary<string, object>
        {
            ["FirstName"] = "John",
            ["LastName"] = "Doe",
            ["Email"] = "john.doe@example.com",
            ["Link"] = "https://example.com/account/link"
        };

        partial void SeedEmailTemplates()
        {
            AddEmailTemplate(EmailType.ConfirmEmail, "Confirm your email, {{FirstName}}",
                "<p>Hello {{FirstName}} {{LastName}},</p><p>Please confirm your account by opening <a href=\"{{Link}}\">this link</a>.</p>");
            AddEmailTemplate(EmailType.ResetPassword, "Reset your password",
                "<p>Hello {{FirstName}} {{LastName}},</p><p>You can reset your password by opening <a href=\"{{Link}}\">this link</a>.</p>");
            AddEmailTemplate(EmailType.ChangeEmail, "Confirm your new email",
                "<p>Hello {{FirstName}} {{LastName}},</p><p>Please confirm {{Email}} as your new address by opening <a href=\"{{Link}}\">this link</a>.</p>");
        }

        private void AddEmailTemplate(EmailType emailType, string subject, string message) =>
            EmailTemplates.Add(new EmailTemplate { EmailType = emailType, Subject = subject, Message = message });
    }

    public class EmailTemplate
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public EmailType EmailType { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }
}
