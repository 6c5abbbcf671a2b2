/*
 * One page of users, held in a paged list that starts empty rather than null.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers
{
    public class GetUsersResponse
    {
        public PagedList<UserItem> Users { get; set; } = new();
    }
}
