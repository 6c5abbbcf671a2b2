/*
 * Wraps the backend's users list as a typed call through IHttpService.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    /// <summary>
    /// Holds nothing but the injected IHttpService, so calls share no state.
    /// </summary>
    public class UsersClient : IUsersClient
    {
        private readonly IHttpService _httpService;

        public UsersClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<ApiResponseWrapper<GetUsersResponse>> GetUsers(GetUsersQuery request)
        {
            // The query is sent as a POST body rather than as GET parameters. Since no client name
            // is passed, the default named client is used.
            return await _httpService.Post<GetUsersQuery, GetUsersResponse>("Users/GetUsers", request);
        }
    }
}
