using FenvoRa.LordeLin.Theme;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class LoginLayout : MainLayout
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudRTLProvider>(0);
            __builder.AddComponentParameter(1, "RightToLeft", IsRightToLeft);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudThemeProvider>(3);
                __builder2.AddComponentParameter(4, "Theme", (MudTheme)DefaultTheme);
                __builder2.AddComponentParameter(5, "IsDarkMode", IsDarkMode);
                __builder2.AddComponentParameter(6, "IsDarkModeChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => IsDarkMode = __value, IsDarkMode)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(7, "\n    ");
                __builder2.OpenComponent<MudSnackbarProvider>(8);
                __builder2.CloseComponent();
                __builder2.OpenComponent<MudPopoverProvider>(48);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(9, "\n    ");
                __builder2.OpenComponent<MudDialogProvider>(10);
                __builder2.AddComponentParameter(11, "FullWidth", (bool?)false);
                __builder2.AddComponentParameter(12, "MaxWidth", (MaxWidth?)MaxWidth.ExtraSmall);
                __builder2.AddComponentParameter(13, "CloseButton", (bool?)true);
                __builder2.AddComponentParameter(14, "BackdropClick", (bool?)false);
                __builder2.AddComponentParameter(15, "NoHeader", (bool?)false);
                __builder2.AddComponentParameter(16, "Position", (DialogPosition?)DialogPosition.Center);
                __builder2.AddComponentParameter(17, "CloseOnEscapeKey", (bool?)true);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(18, "\n    ");
                __builder2.OpenComponent<AppOverlay>(19);
                __builder2.AddComponentParameter(20, "OverlayVisible", AppStateManager.OverlayVisible);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(21, "\n    ");
                __builder2.OpenComponent<MudLayout>(22);
                __builder2.AddAttribute(23, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<MudAppBar>(24);
                    __builder3.AddComponentParameter(25, "Elevation", 0);
                    __builder3.AddComponentParameter(26, "Fixed", false);
                    __builder3.AddAttribute(27, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<AppLogo>(28);
                        __builder4.AddComponentParameter(29, "IsDarkMode", IsDarkMode);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(30, "\n            ");
                        __builder4.OpenComponent<MudSpacer>(31);
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(32, "\n        ");
                    __builder3.OpenComponent<MudMainContent>(33);
                    __builder3.AddAttribute(34, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<GlobalSpinner>(35);
                        __builder4.AddComponentParameter(36, "Visible", AppStateManager.OverlayVisible);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(37, "\n            ");
                        __builder4.OpenComponent<MudContainer>(38);
                        __builder4.AddComponentParameter(39, "MaxWidth", MaxWidth.Medium);
                        __builder4.AddAttribute(40, "ChildContent", (RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<CascadingValue<INormevexPallete>>(41);
                            __builder5.AddComponentParameter(42, "Value", CurrentPallete);
                            __builder5.AddComponentParameter(49, "Name", "Pallete");
                            __builder5.AddComponentParameter(43, "ChildContent", (RenderFragment)((__builder6) => {
                                __builder6.AddContent(44, Body);
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
