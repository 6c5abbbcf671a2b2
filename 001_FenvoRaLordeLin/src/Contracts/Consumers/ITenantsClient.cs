/*
 * The tenant a super admin edits from the account menu's My Tenant.
 */
using FenvoRa.LordeLin.Features.Tenants.Commands.UpdateTenant;
using FenvoRa.LordeLin.Features.Tenants.Queries.GetTenantForEdit;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface ITenantsClient
    {
        Task<ApiResponseWrapper<TenantForEdit>> GetTenantForEdit(GetTenantForEditQuery request);

        Task<ApiResponseWrapper<string>> UpdateTenant(UpdateTenantCommand request);
    }
}
