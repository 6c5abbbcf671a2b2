/*
 * Returns one page of tenant items as a paged list.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Tenants.Queries.GetTenants
{
    public class GetTenantsResponse
    {
        public PagedList<TenantItem> Tenants { get; set; }
    }
}
