/*
 * One template the e-mail templates page lists: the id of the stored template and its e-mail type.
 */
namespace FenvoRa.Application.Shared.Emails
{
    public class EmailTypeDto
    {
        public Guid Id { get; set; }
        public EmailType EmailType { get; set; }
    }
}
