/*
 * Declares one call, which UsersClient implements by posting a GetUsersQuery to Users/GetUsers.
 */
using FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IUsersClient
    {
        Task<ApiResponseWrapper<GetUsersResponse>> GetUsers(GetUsersQuery request);
    }
}
