/*
 * Fetches one page of roles by posting a GetRolesQuery to Roles/GetRoles through IHttpService.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    public class RolesClient : IRolesClient
    {
        private readonly IHttpService _httpService;

        public RolesClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        /// <summary>
        /// The query travels as a POST body rather than in the URL.
        /// </summary>
        public async Task<ApiResponseWrapper<GetRolesResponse>> GetRoles(GetRolesQuery request)
        {
            // HttpClientType.DefaultClient is passed explicitly. That is the same value
            // IHttpService uses when the argument is left out, so this call goes through the same
            // named client as the other consumers.
            return await _httpService.Post<GetRolesQuery, GetRolesResponse>("Roles/GetRoles", request, HttpClientType.DefaultClient);
        }
    }
}
