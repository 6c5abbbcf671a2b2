/*
 * Carries the name for a new tenant, which is its only input.
 */
namespace FenvoRa.LordeLin.Features.Tenants.Commands.CreateTenant
{
    public class CreateTenantCommand
    {
        public string Name { get; set; }
    }
}
