/*
 * Renders the home page, which needs a signed-in user, as a single dashboard tab whose content
 * depends on role. Users in the listed roles get the admin dashboard and every other user gets the
 * user dashboard. The render tree is built by hand, so each sequence number must stay unique and
 * unchanged between renders for Blazor to diff the output correctly.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Shared.Dashboard;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages;

[Authorize]
[Route("/")]
public class Index : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTabs>(0);
        builder.AddComponentParameter(1, "Elevation", 2);
        // Panels are not kept alive, so a hidden tab's content is disposed rather than kept in the
        // background.
        builder.AddComponentParameter(2, "KeepPanelsAlive", false);
        builder.AddComponentParameter(3, "Rounded", true);
        builder.AddComponentParameter(4, "ApplyEffectsToContainer", true);
        builder.AddComponentParameter(5, "PanelClass", "pa-6");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(tabsBuilder =>
        {
            tabsBuilder.OpenComponent<MudTabPanel>(7);
            tabsBuilder.AddComponentParameter(8, "Text", Resource.Dashboard);
            tabsBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(panelBuilder =>
            {
                panelBuilder.OpenComponent<AuthorizeView>(10);
                // A user in any one of these comma-separated roles counts as authorized and sees
                // the admin dashboard.
                panelBuilder.AddComponentParameter(11, "Roles", "Admin,Manager,ViolationManager,Accountant");
                panelBuilder.AddAttribute(12, "Authorized", (RenderFragment<AuthenticationState>)(context => authorizedBuilder =>
                {
                    authorizedBuilder.OpenComponent<AdminDashboard>(13);
                    authorizedBuilder.CloseComponent();
                }));
                // This branch covers signed-in users outside those roles. They get the user
                // dashboard with no TradeAccountId parameter set.
                panelBuilder.AddAttribute(14, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorizedBuilder =>
                {
                    notAuthorizedBuilder.OpenComponent<UserDashboard>(15);
                    notAuthorizedBuilder.CloseComponent();
                }));
                panelBuilder.CloseComponent();
            }));
            tabsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
