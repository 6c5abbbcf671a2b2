/*
 * The tenant a super admin edits from My Tenant: load it by its Id, rename it.
 */
using FenvoRa.Api.Data;
using FenvoRa.LordeLin.Features.Tenants.Commands.UpdateTenant;
using FenvoRa.LordeLin.Features.Tenants.Queries.GetTenantForEdit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class TenantsController(Store store) : ApiControllerBase(store)
    {
        [HttpGet]
        public IActionResult GetTenantForEdit([FromQuery] GetTenantForEditQuery query)
        {
            var tenant = Store.Tenants.FirstOrDefault(t => t.Id == query.Id);
            return tenant == null ? NotFound("Tenant") : Ok(new TenantForEdit { Id = tenant.Id, Name = tenant.Name });
        }

        [HttpPut]
        public IActionResult UpdateTenant([FromBody] UpdateTenantCommand command)
        {
            var invalid = Invalid(("Name", "Tenant name is required", string.IsNullOrWhiteSpace(command.Name)));
            if (invalid != null)
                return invalid;
            var tenant = Store.Tenants.FirstOrDefault(t => t.Id == command.Id);
            if (tenant == null)
                return NotFound("Tenant");
            tenant.Name = command.Name;
            return Ok("Tenant has been updated successfully");
        }
    }
}
