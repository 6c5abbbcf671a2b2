/*
 * Tenant list query with no fields beyond the shared filtering ones.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Tenants.Queries.GetTenants
{
    public class GetTenantsQuery : FilterableQuery
    {
    }
}
