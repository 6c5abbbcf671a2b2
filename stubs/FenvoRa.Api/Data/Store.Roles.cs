/*
 * The roles as a list shows them: the seeded roles are static, made when the store starts, and
 * Trader is the one a registered user gets.
 */
using FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public const string DefaultRoleName = "Trader";

        public DateTime RolesCreatedOn { get; } = DateTime.UtcNow;

        public IEnumerable<RoleItem> RoleItems() => RoleNames.Select(name => new RoleItem
        {
            Id = name,
            Name = name,
            IsStatic = true,
            IsDefault = name == DefaultRoleName,
            CreatedOn = RolesCreatedOn
        });
    }
}
