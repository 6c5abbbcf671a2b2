/*
 * Shows the dashboard for one trade account, taken from the URL, to any signed-in user. It uses
 * the same hand-built tab layout as the home page but has no role check, so every user gets the
 * user dashboard. Its sequence numbers must stay fixed across renders just as on the home page.
 */
using System;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Shared.Dashboard;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Normevex;

/// <summary>
/// The guid route constraint means a URL whose last segment is not a valid Guid never reaches this
/// page.
/// </summary>
[Authorize]
[Route("/normevex/{TradeAccountGuid:guid}")]
public class Normevex : ComponentBase

{
    [Parameter] public Guid TradeAccountGuid { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTabs>(0);
        builder.AddComponentParameter(1, "Elevation", 2);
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
                panelBuilder.OpenComponent<UserDashboard>(10);
                // The route Guid is passed unchanged as the dashboard's TradeAccountId parameter.
                panelBuilder.AddComponentParameter(11, "TradeAccountId", TradeAccountGuid);
                panelBuilder.CloseComponent();
            }));
            tabsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
