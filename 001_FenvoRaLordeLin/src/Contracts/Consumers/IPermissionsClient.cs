/*
 * Declares one call that fetches permissions for a GetPermissionsQuery, wrapped in an
 * ApiResponseWrapper.
 */
using FenvoRa.LordeLin.Features.Identity.Permissions.Queries.GetPermissions;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IPermissionsClient
    {
        Task<ApiResponseWrapper<GetPermissionsResponse>> GetPermissions(GetPermissionsQuery request);
    }
}
