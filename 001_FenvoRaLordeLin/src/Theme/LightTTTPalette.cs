/*
 * Defines the light colour set. It derives from MudBlazor's PaletteLight rather than
 * NormevexPalette, so it declares its own graph colours and its own explicit INormevexPallete members,
 * which forward to the inherited properties just as the dark palette's do. Because this class is
 * not a NormevexPalette, code that must accept both palettes can rely only on INormevexPallete.
 * Overrides replace PaletteLight's defaults through initializers, and the constructor body then
 * sets two gray values.
 */
using MudBlazor;
using MudBlazor.Utilities;

namespace FenvoRa.LordeLin.Theme;

public class LightTTTPalette : PaletteLight , INormevexPallete
{
    #region Defaults from Palette

    public override MudColor Black { get; set; } = "#110e2d";

    /// <summary>
    /// Built with the MudColor constructor instead of the implicit string conversion used
    /// elsewhere. Both take the same hex text.
    /// </summary>
    public MudColor EquityGraphColor { get; set; } = new MudColor("#FFD700");

    public MudColor BalanceGraphColor { get; set; } = new MudColor("#4CAF50");

    #endregion

    #region Changed from Palette

    public override MudColor Primary { get; set; } = "#7e6fff";
    /// <summary>
    /// Alpha 0.30 leaves 70 percent of the layer below visible through surfaces.
    /// </summary>
    public override MudColor Surface { get; set; } = "rgba(217, 217, 217, 0.30)";

    /// <summary>
    /// Background and BackgroundGrey hold the same value at alpha 0.1, which leaves 90 percent of
    /// what lies behind visible.
    /// </summary>
    public override MudColor Background { get; set; } = "rgba(217, 217, 217, 0.1)";
    public override MudColor BackgroundGray { get; set; } = "rgba(217, 217, 217, 0.1)";

    /// <summary>
    /// AppbarText, TextPrimary, TextSecondary and DrawerText hold the same value as in the dark
    /// palette. Switching between the two palettes therefore leaves these text colours unchanged,
    /// while the translucent backgrounds behind them differ.
    /// </summary>
    public override MudColor AppbarText { get; set; } = "#ffffff";
    public override MudColor AppbarBackground { get; set; } = "rgba(217, 217, 217, 0.1)";
    public override MudColor DrawerBackground { get; set; } = "rgba(217, 217, 217, 0.1)";

    /// <summary>
    /// All three action colours share one value, the disabled background included.
    /// </summary>
    public override MudColor ActionDefault { get; set; } = "#A0AEC0";
    public override MudColor ActionDisabled { get; set; } = "#A0AEC0";
    public override MudColor ActionDisabledBackground { get; set; } = "#A0AEC0";

    public override MudColor TextPrimary { get; set; } = "#ffffff";
    public override MudColor TextSecondary { get; set; } = "#ffffff";
    public override MudColor TextDisabled { get; set; } = "#A0AEC0";

    public override MudColor DrawerIcon { get; set; } = "#582CFF";
    public override MudColor DrawerText { get; set; } = "#ffffff";

    public override MudColor Info { get; set; } = "#0075FF";
    public override MudColor Success { get; set; } = "#01B574";
    public override MudColor Warning { get; set; } = "#FFB547";
    public override MudColor Error { get; set; } = "#E31A1A";

    /// <summary>
    /// LinesDefault and TableLines share one value, and Divider is set separately.
    /// </summary>
    public override MudColor LinesDefault { get; set; } = "#292E5D";
    public override MudColor TableLines { get; set; } = "#292E5D";
    public override MudColor Divider { get; set; } = "#56577A";

    #endregion

    /// <summary>
    /// The body runs after PaletteLight's constructor, so these two assignments override whatever
    /// gray values it sets.
    /// </summary>
    public LightTTTPalette() : base()
    {
        GrayLight = "#e8e8e8";
        GrayLighter = "#f9f9f9";
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.PrimaryDarken
    {
        // Visible only through INormevexPallete. It reads and writes the inherited property, so the
        // interface view and the class view never hold different values.
        get => base.PrimaryDarken;
        set => base.PrimaryDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.PrimaryLighten
    {
        get => base.PrimaryLighten;
        set => base.PrimaryLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.SecondaryDarken
    {
        get => base.SecondaryDarken;
        set => base.SecondaryDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.SecondaryLighten
    {
        get => base.SecondaryLighten;
        set => base.SecondaryLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.TertiaryDarken
    {
        get => base.TertiaryDarken;
        set => base.TertiaryDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.TertiaryLighten
    {
        get => base.TertiaryLighten;
        set => base.TertiaryLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.InfoDarken
    {
        get => base.InfoDarken;
        set => base.InfoDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.InfoLighten
    {
        get => base.InfoLighten;
        set => base.InfoLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.SuccessDarken
    {
        get => base.SuccessDarken;
        set => base.SuccessDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.SuccessLighten
    {
        get => base.SuccessLighten;
        set => base.SuccessLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.WarningDarken
    {
        get => base.WarningDarken;
        set => base.WarningDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.WarningLighten
    {
        get => base.WarningLighten;
        set => base.WarningLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.ErrorDarken
    {
        get => base.ErrorDarken;
        set => base.ErrorDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.ErrorLighten
    {
        get => base.ErrorLighten;
        set => base.ErrorLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.DarkDarken
    {
        get => base.DarkDarken;
        set => base.DarkDarken = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.DarkLighten
    {
        get => base.DarkLighten;
        set => base.DarkLighten = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    double INormevexPallete.HoverOpacity
    {
        // HoverOpacity is a double and passes through unchanged. No range check is made here.
        get => base.HoverOpacity;
        set => base.HoverOpacity = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.GrayDefault { get => base.GrayDefault; set => base.GrayDefault = value; }
    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.GrayLight { get => base.GrayLight; set => base.GrayLight = value; }
    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.GrayLighter { get => base.GrayLighter; set => base.GrayLighter = value; }
    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.GrayDark { get => base.GrayDark; set => base.GrayDark = value; }
    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.GrayDarker { get => base.GrayDarker; set => base.GrayDarker = value; }
    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.OverlayDark { get => base.OverlayDark; set => base.OverlayDark = value; }
    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.OverlayLight { get => base.OverlayLight; set => base.OverlayLight = value; }
}
