/*
 * Returns one page of roles as a paged list.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles
{
    public class GetRolesResponse
    {
        public PagedList<RoleItem> Roles { get; set; }
    }
}
