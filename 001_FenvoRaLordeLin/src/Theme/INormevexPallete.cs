/*
 * The palette members the pages read, shared by the light and dark palettes: MudBlazor's shades,
 * grays and overlays plus the two graph colours.
 */
using MudBlazor.Utilities;

namespace FenvoRa.LordeLin.Theme;

/// <summary>
/// Every member has a setter, so a palette can be changed after it is built. TextPrimary and the
/// two graph colours are MudColor, while the shade, gray and overlay members are plain strings that
/// take whatever colour text they are given, with no check here.
/// </summary>
public interface INormevexPallete
{
    MudColor EquityGraphColor { get; set; }
    MudColor BalanceGraphColor { get; set; }
    MudColor TextPrimary { get; set; }
    string PrimaryDarken { get; set; }
    string PrimaryLighten { get; set; }
    string SecondaryDarken { get; set; }
    string SecondaryLighten { get; set; }
    string TertiaryDarken { get; set; }
    string TertiaryLighten { get; set; }
    string InfoDarken { get; set; }
    string InfoLighten { get; set; }
    string SuccessDarken { get; set; }
    string SuccessLighten { get; set; }
    string WarningDarken { get; set; }
    string WarningLighten { get; set; }
    string ErrorDarken { get; set; }
    string ErrorLighten { get; set; }
    string DarkDarken { get; set; }
    string DarkLighten { get; set; }
    /// <summary>
    /// HoverOpacity is an opacity fraction between 0 and 1, not a colour.
    /// </summary>
    double HoverOpacity { get; set; }
    string GrayDefault { get; set; }
    string GrayLight { get; set; }
    string GrayLighter { get; set; }
    string GrayDark { get; set; }
    string GrayDarker { get; set; }
    string OverlayDark { get; set; }
    string OverlayLight { get; set; }
}
