/*
 * Retrieves permissions by posting a GetPermissionsQuery to the backend's
 * permissions/GetPermissions route through IHttpService with the HttpClientType.DefaultClient name. It returns
 * the typed response wrapper untouched, and the class holds only the injected service.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Identity.Permissions.Queries.GetPermissions;
using FenvoRa.LordeLin.Models;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Consumers;

public class PermissionsClient : IPermissionsClient
{
    private readonly IHttpService _httpService;

    public PermissionsClient(IHttpService httpService)
    {
        _httpService = httpService;
    }

    public async Task<ApiResponseWrapper<GetPermissionsResponse>> GetPermissions(GetPermissionsQuery request)
    {
        return await _httpService.Post<GetPermissionsQuery,GetPermissionsResponse>("permissions/GetPermissions", request, HttpClientType.DefaultClient);
    }
}
