/*
 * Wraps each page that uses this layout in a MudBlazor shell. It first places the theme, dialog,
 * snackbar and popover providers, then a MudLayout that holds an app bar with no elevation and no
 * fixed position, followed by the main content area. The app bar shows a brand image linking to
 * the site root, the "Installation" title and a spacer. The main area renders a GlobalSpinner
 * ahead of the routed page's Body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class LandingPageLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The providers are siblings placed before MudLayout, so one instance of each serves
            // every page under this layout. MudBlazor's dialog, snackbar and popover features
            // depend on these hosts being rendered.
            builder.OpenComponent<MudThemeProvider>(0);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(1);
            builder.CloseComponent();
            builder.OpenComponent<MudSnackbarProvider>(2);
            builder.CloseComponent();
            builder.OpenComponent<MudPopoverProvider>(50);
            builder.CloseComponent();
            builder.OpenComponent<MudLayout>(3);
            // Each nested RenderFragment lambda receives its own builder (layout, appBar, link,
            // text, main). The frames it adds become the child content of the component opened
            // just before it.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(layout =>
            {
                layout.OpenComponent<MudAppBar>(5);
                layout.AddComponentParameter(6, "Elevation", 0);
                layout.AddComponentParameter(7, "Fixed", false);
                layout.AddAttribute(8, "ChildContent", (RenderFragment)(appBar =>
                {
                    appBar.OpenComponent<MudLink>(9);
                    appBar.AddComponentParameter(10, "Href", "/");
                    appBar.AddAttribute(11, "ChildContent", (RenderFragment)(link =>
                    {
                        link.AddMarkupContent(12, "<img height=\"36\" width=\"36\" src=\"/brand.svg\">");
                    }));
                    appBar.CloseComponent();
                    appBar.OpenComponent<MudText>(13);
                    appBar.AddComponentParameter(14, "Typo", Typo.h6);
                    appBar.AddComponentParameter(15, "Class", "ml-4");
                    appBar.AddComponentParameter(16, "Style", "letter-spacing: .5rem; font-weight: 300; margin-left: 12px; font-size: 24px; user-select: none;");
                    appBar.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(18, "Installation");
                    }));
                    appBar.CloseComponent();
                    appBar.OpenComponent<MudSpacer>(19);
                    appBar.CloseComponent();
                }));
                layout.CloseComponent();
                layout.OpenComponent<MudMainContent>(20);
                layout.AddAttribute(21, "ChildContent", (RenderFragment)(main =>
                {
                    // The spinner comes before Body, so it sits inside the main area ahead of
                    // every page's content. Body is the page content that LayoutComponentBase
                    // supplies to the layout.
                    main.OpenComponent<GlobalSpinner>(22);
                    main.CloseComponent();
                    main.AddContent(23, Body);
                }));
                layout.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
