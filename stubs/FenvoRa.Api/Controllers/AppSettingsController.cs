/*
 * The e-mail templates (admin): the list of templates by e-mail type, one template as stored or
 * filled with the example data, and saving a template's subject and message.
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Emails;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class AppSettingsController(Store store) : ApiControllerBase(store)
    {
        [HttpGet]
        public IActionResult GetEmailTemplates() =>
            Ok(Store.EmailTemplates.OrderBy(t => t.EmailType)
                .Select(t => new EmailTypeDto { Id = t.Id, EmailType = t.EmailType }).ToList());

        [HttpGet]
        public IActionResult GetEmailTemplate(Guid id, EmailType emailType, bool parseExample = false)
        {
            var template = Store.EmailTemplates.FirstOrDefault(t => t.Id == id && t.EmailType == emailType);
            if (template == null)
                return NotFound("Email template");

            var data = new Dictionary<string, object>(Store.EmailExampleData);
            return Ok(new EmailTemplateDto
            {
                EmailType = template.EmailType,
                Subject = parseExample ? TemplateFiller.Fill(template.Subject, data) : template.Subject,
                Message = parseExample ? TemplateFiller.Fill(template.Message, data) : template.Message
            });
        }

        [HttpPut]
        public IActionResult UpdateEmailTemplate([FromBody] EmailTemplateDto dto)
        {
            var template = Store.EmailTemplates.FirstOrDefault(t => t.EmailType == dto.EmailType);
            if (template == null)
                return NotFound("Email template");

            var subjectError = TemplateFiller.Check(dto.Subject);
            var messageError = TemplateFiller.Check(dto.Message);
            var invalid = Invalid(
                ("Subject", "Subject is required.", string.IsNullOrWhiteSpace(dto.Subject)),
                ("Subject", $"Subject is not a valid template: {subjectError}", subjectError != null),
                ("Message", $"Message is not a valid template: {messageError}", messageError != null));
            if (invalid != null)
                return invalid;

            template.Subject = dto.Subject;
            template.Message = dto.Message ?? string.Empty;
            // The page reads no body from this answer.
            return NoContent();
        }
    }
}
