/*
 * Builds the page frame used for login-style pages by overriding the base layout's render tree
 * instead of extending it. The frame nests a right-to-left provider, theme, snackbar, popover and
 * dialog providers, an app-wide overlay, and a MudLayout with a logo-only app bar and a main area
 * holding a spinner and the routed page. State comes from members of the base layout:
 * IsRightToLeft, DefaultTheme, IsDarkMode, AppStateManager, CurrentPallete and Body. The page body
 * gets the current palette as a named cascading value.
 */
using FenvoRa.LordeLin.Theme;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    /// <summary>
    /// Inherits its state and services from MainLayout and changes only the markup that is
    /// rendered.
    /// </summary>
    public class LoginLayout : MainLayout
    {
        /// <summary>
        /// The base BuildRenderTree is not called, so none of the base layout's markup appears;
        /// this tree is the whole output of the component.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudRTLProvider>(0);
            // The text direction is read when this tree is built, so a later change to
            // IsRightToLeft takes effect only on the next render of this layout.
            builder.AddComponentParameter(1, "RightToLeft", IsRightToLeft);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)((providerContent) => {
                providerContent.OpenComponent<MudThemeProvider>(3);
                providerContent.AddComponentParameter(4, "Theme", DefaultTheme);
                providerContent.AddComponentParameter(5, "IsDarkMode", IsDarkMode);
                // Two-way dark-mode binding: the theme provider reports a change, the lambda
                // stores it, and because the callback's receiver is this component, Blazor
                // re-renders the layout afterwards, so AppLogo and the theme provider both receive
                // the new value.
                providerContent.AddComponentParameter(6, "IsDarkModeChanged", EventCallback.Factory.Create<bool>(this, value => IsDarkMode = value));
                providerContent.CloseComponent();
                providerContent.AddMarkupContent(7, "\n    ");
                providerContent.OpenComponent<MudSnackbarProvider>(8);
                providerContent.CloseComponent();
                // MudBlazor menus, selects and tooltips inside the page need this provider to
                // display their popups.
                providerContent.OpenComponent<MudPopoverProvider>(48);
                providerContent.CloseComponent();
                providerContent.AddMarkupContent(9, "\n    ");
                // These parameters set the defaults for dialogs opened through the dialog service:
                // extra-small width that does not stretch, centered, with a header and a close
                // button, closable with Escape but not by clicking the backdrop.
                providerContent.OpenComponent<MudDialogProvider>(10);
                providerContent.AddComponentParameter(11, "FullWidth", false);
                providerContent.AddComponentParameter(12, "MaxWidth", MaxWidth.ExtraSmall);
                providerContent.AddComponentParameter(13, "CloseButton", true);
                providerContent.AddComponentParameter(14, "BackdropClick", false);
                providerContent.AddComponentParameter(15, "NoHeader", false);
                providerContent.AddComponentParameter(16, "Position", DialogPosition.Center);
                providerContent.AddComponentParameter(17, "CloseOnEscapeKey", true);
                providerContent.CloseComponent();
                providerContent.AddMarkupContent(18, "\n    ");
                providerContent.OpenComponent<AppOverlay>(19);
                // The overlay receives the flag's value at render time; it shows or hides only
                // when this layout renders again.
                providerContent.AddComponentParameter(20, "OverlayVisible", AppStateManager.OverlayVisible);
                providerContent.CloseComponent();
                providerContent.AddMarkupContent(21, "\n    ");
                providerContent.OpenComponent<MudLayout>(22);
                providerContent.AddAttribute(23, "ChildContent", (RenderFragment)((layoutContent) => {
                    layoutContent.OpenComponent<MudAppBar>(24);
                    layoutContent.AddComponentParameter(25, "Elevation", 0);
                    // With Fixed off, the app bar scrolls with the page instead of staying pinned
                    // to the top.
                    layoutContent.AddComponentParameter(26, "Fixed", false);
                    layoutContent.AddAttribute(27, "ChildContent", (RenderFragment)((appBarContent) => {
                        appBarContent.OpenComponent<AppLogo>(28);
                        appBarContent.AddComponentParameter(29, "IsDarkMode", IsDarkMode);
                        appBarContent.CloseComponent();
                        appBarContent.AddMarkupContent(30, "\n            ");
                        appBarContent.OpenComponent<MudSpacer>(31);
                        appBarContent.CloseComponent();
                    }
                    ));
                    layoutContent.CloseComponent();
                    layoutContent.AddMarkupContent(32, "\n        ");
                    layoutContent.OpenComponent<MudMainContent>(33);
                    layoutContent.AddAttribute(34, "ChildContent", (RenderFragment)((mainContent) => {
                        mainContent.OpenComponent<GlobalSpinner>(35);
                        // The spinner uses the same OverlayVisible flag as the overlay above, so
                        // both show and hide together.
                        mainContent.AddComponentParameter(36, "Visible", AppStateManager.OverlayVisible);
                        mainContent.CloseComponent();
                        mainContent.AddMarkupContent(37, "\n            ");
                        mainContent.OpenComponent<MudContainer>(38);
                        mainContent.AddComponentParameter(39, "MaxWidth", MaxWidth.Medium);
                        mainContent.AddAttribute(40, "ChildContent", (RenderFragment)((containerContent) => {
                            // Because Name is set, a descendant receives the palette only through
                            // a cascading parameter with the name "Pallete"; a consumer that
                            // matches by type alone does not get it.
                            containerContent.OpenComponent<CascadingValue<INormevexPallete>>(41);
                            containerContent.AddComponentParameter(42, "Value", CurrentPallete);
                            containerContent.AddComponentParameter(49, "Name", "Pallete");
                            containerContent.AddComponentParameter(43, "ChildContent", (RenderFragment)((cascadeContent) => {
                                cascadeContent.AddContent(44, Body);
                            }
                            ));
                            containerContent.CloseComponent();
                        }
                        ));
                        mainContent.CloseComponent();
                    }
                    ));
                    layoutContent.CloseComponent();
                }
                ));
                providerContent.CloseComponent();
            }
            ));
            builder.CloseComponent();
        }
    }
}
