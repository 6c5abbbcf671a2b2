/*
 * The admin's drawer menu: one link for each admin page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    /// <summary>
    /// Renders every entry of Links as a MudNavLink inside a MudNavMenu. BuildRenderTree reads
    /// Links on each render, so a subclass such as TraderMenu changes the menu only by overriding
    /// that property.
    /// </summary>
    public class NavMenu : ComponentBase
    {
        /// <summary>
        /// Each entry is (Href, Icon, Text). Href is also the render key, so each Href must be
        /// distinct. The array is built anew on every read.
        /// </summary>
        protected virtual (string Href, string Icon, string Text)[] Links =>
        [
            ("/", Icons.Material.Filled.Dashboard, "Dashboard"),
            ("/admin/plan-management", Icons.Material.Filled.ListAlt, "Plans"),
            ("/admin/plans", Icons.Material.Filled.ViewList, "Plan Tabs"),
            ("/configure-account", Icons.Material.Filled.Tune, "Configure Account"),
            ("/admin/accounts", Icons.Material.Filled.AccountBalance, "Trade Accounts"),
            ("/admin/broker-management", Icons.Material.Filled.Dns, "Broker Servers"),
            ("/settings/kycsettings", Icons.Material.Filled.Settings, "KYC Settings"),
            ("/pending-verifications", Icons.Material.Filled.VerifiedUser, "Pending Verifications"),
            ("/pending-withdrawals", Icons.Material.Filled.Payments, "Pending Withdrawals"),
            ("/settings/email-templates", Icons.Material.Filled.Email, "E-mail Templates"),
            ("/socketdebug", Icons.Material.Filled.BugReport, "Socket Debug"),
        ];

        /// <summary>
        /// The loop reuses sequence numbers 2 to 7 for every link. The key set from Href lets
        /// Blazor match each link to its previous render by identity rather than by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudNavMenu>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(menu =>
            {
                foreach (var link in Links)
                {
                    menu.OpenComponent<MudNavLink>(2);
                    menu.SetKey(link.Href);
                    menu.AddAttribute(3, "Href", link.Href);
                    menu.AddAttribute(4, "Icon", link.Icon);
                    // Only the root "/" needs an exact match, because every path starts with "/"
                    // and Dashboard would otherwise stay highlighted on every page. The other
                    // links use Prefix, so a page below a link's path, such as /admin/plans/5,
                    // keeps that link highlighted.
                    menu.AddAttribute(5, "Match", link.Href == "/" ? NavLinkMatch.All : NavLinkMatch.Prefix);
                    // Each fragment captures its own link because a foreach variable is fresh on
                    // each pass.
                    menu.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, link.Text)));
                    menu.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }
}
