/*
 * Role list query with no fields beyond the shared filtering ones.
 */
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles
{
    public class GetRolesQuery : FilterableQuery
    {
    }
}
