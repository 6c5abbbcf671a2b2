/*
 * Builds a custom MudBlazor theme by overriding selected colors in the light and dark palettes and
 * the default corner radius.
 */
using MudBlazor;

namespace FenvoRa.LordeLin.Theme
{
    public class BpAdminDashboardTheme : MudTheme
    {
        public BpAdminDashboardTheme()
        {
            // Only six light colors are set here, and every other light entry keeps MudBlazor's
            // default value.
            PaletteLight = new PaletteLight()
            {
                Black = "#110e2d",
                AppbarText = "#424242",
                AppbarBackground = "rgba(255,255,255,0.8)",
                DrawerBackground = "#ffffff",
                GrayLight = "#e8e8e8",
                GrayLighter = "#f9f9f9",
            };

            // Surface, app bar and drawer share one color at 0.8 opacity, so content behind them
            // shows through. Eight-digit hex values carry alpha in the last pair: #ffffff33 is
            // white at 0x33 = 51 of 255, about 20% opacity.
            PaletteDark = new PaletteDark()
            {

                Primary = "#7e6fff",
                Surface = "rgba(26,26,39,0.8)",
                BackgroundGray = "rgba(26,26,39,0.8)",
                AppbarText = "#ffffff",
                AppbarBackground = "rgba(26,26,39,0.8)",
                DrawerBackground = "rgba(26,26,39,0.8)",
                ActionDefault = "#74718e",
                ActionDisabled = "#9999994d",
                ActionDisabledBackground = "#605f6d4d",
                TextPrimary = "#ffffff",
                TextSecondary = "#92929f",
                TextDisabled = "#ffffff33",
                DrawerIcon = "#0075ff",
                DrawerText = "#ffffff",
                GrayLight = "#2a2833",
                GrayLighter = "#1e1e2d",
                Info = "#4a86ff",
                Success = "#3dcb6c",
                Warning = "#ffb545",
                Error = "#ff3f5f",
                LinesDefault = "#56577a",
                TableLines = "#56577a",
                Divider = "#56577a",
                OverlayLight = "#1e1e2d80",
            };


            // Components that use the theme's default radius get 3px corners.
            LayoutProperties = new LayoutProperties()
            {
                DefaultBorderRadius = "3px"
            };
        }
    }
}
