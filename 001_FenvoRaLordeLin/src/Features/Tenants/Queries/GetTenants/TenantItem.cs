/*
 * List row for a tenant: Id and name plus the inherited audit fields.
 */
using FenvoRa.Application.Shared.Common;

namespace FenvoRa.LordeLin.Features.Tenants.Queries.GetTenants
{
    public class TenantItem : AuditableDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
