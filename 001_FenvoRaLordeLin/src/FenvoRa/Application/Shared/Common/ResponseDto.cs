/*
 * The answer to a create: the new record's id.
 */
namespace FenvoRa.Application.Shared.Common
{
    public class ResponseDto
    {
        public Guid Id { get; set; }
    }
}
