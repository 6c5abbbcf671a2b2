/*
 * Declares one call, which RolesClient implements by posting a GetRolesQuery to Roles/GetRoles.
 */
using FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IRolesClient
    {
        Task<ApiResponseWrapper<GetRolesResponse>> GetRoles(GetRolesQuery request);
    }
}
