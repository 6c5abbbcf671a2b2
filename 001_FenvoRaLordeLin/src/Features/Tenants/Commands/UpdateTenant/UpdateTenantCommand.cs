/*
 * Carries the tenant Id, the new name and the concurrency stamp read with the tenant.
 */
namespace FenvoRa.LordeLin.Features.Tenants.Commands.UpdateTenant
{
    public class UpdateTenantCommand
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ConcurrencyStamp { get; set; }
    }
}
