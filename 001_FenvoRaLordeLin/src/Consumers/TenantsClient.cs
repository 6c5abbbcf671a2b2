/*
 * Wraps the backend's tenant routes (Tenants/*) as typed calls through IHttpService.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Tenants.Commands.UpdateTenant;
using FenvoRa.LordeLin.Features.Tenants.Queries.GetTenantForEdit;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    /// <summary>
    /// Holds only the injected IHttpService, so each call stands on its own.
    /// </summary>
    public class TenantsClient : ITenantsClient
    {
        private readonly IHttpService _httpService;

        public TenantsClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<ApiResponseWrapper<TenantForEdit>> GetTenantForEdit(GetTenantForEditQuery request)
        {
            // The Id is percent-encoded into the query string, and null becomes an empty string.
            // For example, Id "a b" is sent as Id=a%20b, and a null Id is sent as Id= with no
            // value.
            return await _httpService.Get<TenantForEdit>($"Tenants/GetTenantForEdit?Id={Uri.EscapeDataString(request.Id ?? string.Empty)}");
        }

        public async Task<ApiResponseWrapper<string>> UpdateTenant(UpdateTenantCommand request)
        {
            // The update goes as a PUT with the command in the body.
            return await _httpService.Put<UpdateTenantCommand, string>("Tenants/UpdateTenant", request);
        }
    }
}
