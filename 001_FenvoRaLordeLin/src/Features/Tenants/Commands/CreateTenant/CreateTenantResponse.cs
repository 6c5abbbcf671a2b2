/*
 * Returns the new tenant's Id and a message for display.
 */
namespace FenvoRa.LordeLin.Features.Tenants.Commands.CreateTenant
{
    public class CreateTenantResponse
    {
        public string Id { get; set; }
        public string SuccessMessage { get; set; }
    }
}
