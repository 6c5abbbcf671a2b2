/*
 * Builds the application's MudTheme from the light and dark palettes, one font family and a 3px
 * default corner radius.
 */
using MudBlazor;

namespace FenvoRa.LordeLin.Theme;

public class PelveRelMudTheme : MudTheme
{
    
    public PelveRelMudTheme()
    {
        PaletteLight = new LightTTTPalette();

        PaletteDark = new DarkTTTPalette();

        Typography = new()
        {
            Default = new Default
            {
                FontFamily = [ "Plus Jakarta Sans" ]
            }
        };

        LayoutProperties = new LayoutProperties()
        {
            DefaultBorderRadius = "3px"
        };
    }
}
