/*
 * The subject and HTML message of the template for one e-mail type; placeholders such as
 * {{FirstName}} are filled when the e-mail is made.
 */
namespace FenvoRa.Application.Shared.Emails
{
    public class EmailTemplateDto
    {
        public EmailType EmailType { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }
}
