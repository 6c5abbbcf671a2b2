/*
 * The backend's answer to a permissions query.
 */
namespace FenvoRa.LordeLin.Features.Identity.Permissions.Queries.GetPermissions
{
    public class GetPermissionsResponse
    {
    }
}
