/*
 * Asks the backend for the permissions.
 */
namespace FenvoRa.LordeLin.Features.Identity.Permissions.Queries.GetPermissions
{
    public class GetPermissionsQuery
    {
    }
}
