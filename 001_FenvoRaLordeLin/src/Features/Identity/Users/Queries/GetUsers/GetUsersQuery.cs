/*
 * User list query with no fields beyond the shared filtering ones.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers
{
    public class GetUsersQuery : FilterableQuery
    {
    }
}
