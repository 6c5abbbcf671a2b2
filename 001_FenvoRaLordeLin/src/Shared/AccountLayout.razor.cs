/*
 * Builds the account pages' shell in code on top of MainLayout, reading its IsRightToLeft,
 * DefaultTheme, IsDarkMode, AppStateManager, CurrentPallete and Body. The right-to-left provider
 * wraps everything else. Inside it, the theme, snackbar, popover and dialog providers sit
 * alongside the layout, so snackbars, popovers and dialogs opened by pages inside Body have a
 * host. The layout has a flat app bar holding only the logo, and a narrow centred card that hosts
 * the page content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using FenvoRa.LordeLin.Account;
using FenvoRa.LordeLin.Account.Pages.Forgot;
using FenvoRa.LordeLin.Account.Pages.Login;
using FenvoRa.LordeLin.Account.Pages.Register;
using FenvoRa.LordeLin.Theme;

namespace FenvoRa.LordeLin.Shared
{
    /// <summary>
    /// Declares no state of its own and only replaces the render tree; every value it shows comes
    /// from MainLayout.
    /// </summary>
    public class AccountLayout : MainLayout
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are hand-assigned per call site and Blazor's diff matches frames by
            // them, so they must stay fixed, and any new call needs a number not yet used in its
            // builder.
            builder.OpenComponent<MudRTLProvider>(0);
            builder.AddComponentParameter(1, "RightToLeft", IsRightToLeft);
            builder.AddComponentParameter(2, "ChildContent", new RenderFragment(providerContent =>
            {
                providerContent.OpenComponent<MudThemeProvider>(3);
                providerContent.AddComponentParameter(4, "Theme", DefaultTheme);
                providerContent.AddComponentParameter(5, "IsDarkMode", IsDarkMode);
                // Two-way dark mode: when the theme provider reports a change, the callback stores
                // it on the layout. Because the callback targets this component, the layout then
                // re-renders and passes the new value down to AppLogo.
                providerContent.AddComponentParameter(6, "IsDarkModeChanged",
                    EventCallback.Factory.Create<bool>(this, value => IsDarkMode = value));
                providerContent.CloseComponent();

                providerContent.OpenComponent<MudSnackbarProvider>(8);
                providerContent.CloseComponent();

                providerContent.OpenComponent<MudPopoverProvider>(9);
                providerContent.CloseComponent();

                // Every dialog opened under this layout shares these defaults: centred, up to the
                // Large width without stretching, closable by the close button or Escape, but not
                // by clicking the backdrop.
                providerContent.OpenComponent<MudDialogProvider>(10);
                providerContent.AddComponentParameter(11, "FullWidth", false);
                providerContent.AddComponentParameter(12, "MaxWidth", MaxWidth.Large);
                providerContent.AddComponentParameter(13, "CloseButton", true);
                providerContent.AddComponentParameter(14, "BackdropClick", false);
                providerContent.AddComponentParameter(15, "NoHeader", false);
                providerContent.AddComponentParameter(16, "Position", DialogPosition.Center);
                providerContent.AddComponentParameter(17, "CloseOnEscapeKey", true);
                providerContent.CloseComponent();

                // AppOverlay here and GlobalSpinner below read the same
                // AppStateManager.OverlayVisible flag, so they show and hide together. The flag is
                // read during rendering, so a change appears only after this layout renders again.
                providerContent.OpenComponent<AppOverlay>(19);
                providerContent.AddComponentParameter(20, "OverlayVisible", AppStateManager.OverlayVisible);
                providerContent.CloseComponent();

                providerContent.OpenComponent<MudLayout>(22);
                providerContent.AddComponentParameter(23, "ChildContent", new RenderFragment(layoutContent =>
                {
                    // Flat, non-fixed app bar holding just the logo, with a spacer after it taking
                    // up the remaining width.
                    layoutContent.OpenComponent<MudAppBar>(24);
                    layoutContent.AddComponentParameter(25, "Elevation", 0);
                    layoutContent.AddComponentParameter(26, "Fixed", false);
                    layoutContent.AddComponentParameter(27, "ChildContent", new RenderFragment(appBarContent =>
                    {
                        appBarContent.OpenComponent<AppLogo>(28);
                        appBarContent.AddComponentParameter(29, "IsDarkMode", IsDarkMode);
                        appBarContent.CloseComponent();

                        appBarContent.OpenComponent<MudSpacer>(31);
                        appBarContent.CloseComponent();
                    }));
                    layoutContent.CloseComponent();

                    layoutContent.OpenComponent<MudMainContent>(33);
                    layoutContent.AddComponentParameter(34, "ChildContent", new RenderFragment(mainContent =>
                    {
                        mainContent.OpenComponent<GlobalSpinner>(35);
                        mainContent.AddComponentParameter(36, "Visible", AppStateManager.OverlayVisible);
                        mainContent.CloseComponent();

                        mainContent.OpenComponent<MudContainer>(38);
                        mainContent.AddComponentParameter(39, "MaxWidth", MaxWidth.Small);
                        mainContent.AddComponentParameter(40, "ChildContent", new RenderFragment(containerContent =>
                        {
                            // Card capped at 500px inside a Small container, which sets the narrow
                            // width the account pages render in.
                            containerContent.OpenComponent<MudPaper>(41);
                            containerContent.AddComponentParameter(42, "Elevation", 0);
                            containerContent.AddComponentParameter(43, "Class", "pa-8 mt-8");
                            containerContent.AddComponentParameter(44, "Width", "100%");
                            containerContent.AddComponentParameter(45, "MaxWidth", "500px");
                            containerContent.AddComponentParameter(46, "ChildContent", new RenderFragment(paperContent =>
                            {
                                // Cascades the current palette under the name Pallete, so
                                // descendants must request it by that name, not by type alone.
                                paperContent.OpenComponent<CascadingValue<INormevexPallete>>(47);
                                paperContent.AddComponentParameter(48, "Value", CurrentPallete);
                                paperContent.AddComponentParameter(51, "Name", "Pallete");
                                paperContent.AddComponentParameter(49, "ChildContent",
                                    new RenderFragment(cascadeContent => cascadeContent.AddContent(50, Body)));
                                paperContent.CloseComponent();
                            }));
                            containerContent.CloseComponent();
                        }));
                        mainContent.CloseComponent();
                    }));
                    layoutContent.CloseComponent();
                }));
                providerContent.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
