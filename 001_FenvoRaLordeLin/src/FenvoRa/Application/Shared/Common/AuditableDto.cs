/*
 * Base of the DTOs that carry a record's audit fields; no caller reads one of them yet.
 */
namespace FenvoRa.Application.Shared.Common
{
    public class AuditableDto
    {
    }
}
