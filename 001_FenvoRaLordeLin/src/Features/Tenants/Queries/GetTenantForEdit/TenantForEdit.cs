/*
 * Edit model for a tenant that adds Id, name and concurrency stamp to the inherited audit fields.
 */
using FenvoRa.Application.Shared.Common;

namespace FenvoRa.LordeLin.Features.Tenants.Queries.GetTenantForEdit
{
    public class TenantForEdit : AuditableDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ConcurrencyStamp { get; set; }
    }
}
