/*
 * One role of the role list; Checked marks it as picked in the role lookup dialog.
 */
namespace FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles
{
    public class RoleItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsStatic { get; set; }
        public bool IsDefault { get; set; }
        public bool Checked { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
