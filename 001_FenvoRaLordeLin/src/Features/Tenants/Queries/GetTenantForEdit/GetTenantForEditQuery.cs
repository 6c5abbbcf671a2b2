/*
 * Identifies the single tenant to load for editing by its Id.
 */
namespace FenvoRa.LordeLin.Features.Tenants.Queries.GetTenantForEdit
{
    public class GetTenantForEditQuery
    {
        public string Id { get; set; }
    }
}
