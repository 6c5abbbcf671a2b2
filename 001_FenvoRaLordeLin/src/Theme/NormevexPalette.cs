/*
 * Abstract base that adds equity and balance graph colours to MudBlazor's Palette. It implements
 * INormevexPallete by forwarding each interface member to the Palette property of the same name. It
 * sets no colours itself: the graph colours have no initial value here, and every other value
 * comes from Palette. A subclass that lists INormevexPallete again has its own explicit members used
 * for interface calls instead of these.
 */
using MudBlazor.Utilities;
using MudBlazor;

namespace FenvoRa.LordeLin.Theme;

public abstract class NormevexPalette: PaletteDark,  INormevexPallete
{
    /// <summary>
    /// It has no initializer, so its value depends entirely on later assignment. DarkTTTPalette
    /// declares its own property with this name, which hides this one.
    /// </summary>
    public  MudColor EquityGraphColor { get; set; }

    public MudColor BalanceGraphColor { get; set; }

    /// <summary>
    /// The constructor is protected and empty because the class is abstract. Its only effect is
    /// running Palette's constructor.
    /// </summary>
    protected NormevexPalette()
    {

    }
    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.PrimaryDarken
    {
        // Explicit implementation, reachable only through INormevexPallete. It reads and writes the
        // inherited Palette value, so interface and class access always agree.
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
        // Forwarded as a double without any range check, so any value written through the
        // interface reaches Palette as is.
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
