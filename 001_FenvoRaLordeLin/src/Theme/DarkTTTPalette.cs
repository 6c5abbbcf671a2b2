/*
 * Defines the dark colour set for the theme. Property initializers replace Palette's defaults with
 * fixed colour strings, which convert implicitly to MudColor, and the constructor then sets three
 * more values. The class derives from NormevexPalette, which supplies the two graph colours, and
 * lists INormevexPallete again. Its own explicit interface members are therefore the ones reached
 * through that interface, and each only forwards to the inherited Palette property of the same
 * name.
 */
using MudBlazor.Utilities;

namespace FenvoRa.LordeLin.Theme;

public class DarkTTTPalette : NormevexPalette, INormevexPallete
{
    #region Defaults from Palette

    public override MudColor Black { get; set; } = "#212020";
    public override MudColor Dark { get; set; } = "#847A6E";

    /// <summary>
    /// Alpha 0.70 lets 30 percent of what lies underneath show through input lines. Six-digit hex
    /// strings carry no alpha, so the rgba form is how this palette gives a colour partial opacity.
    /// </summary>
    public override MudColor LinesInputs { get; set; } =
        "rgba(205,168,48,0.70)";
    
    public override MudColor TableStriped { get; set; } =
        "605548";

    public override MudColor DividerLight { get; set; } = "#A59179";


    
    /// <summary>
    /// This is declared without override or new, so it hides NormevexPalette.EquityGraphColor instead
    /// of replacing it. Code holding a NormevexPalette reference reads the base property, which has
    /// no initializer, while a DarkTTTPalette reference reads this value.
    /// </summary>
    public  MudColor EquityGraphColor { get; set; } = "#a59179";

    /// <summary>
    /// Hides the base property in the same way as EquityGraphColor, so the declared type of the
    /// reference decides which value is read.
    /// </summary>
    public MudColor BalanceGraphColor { get; set; } = "#C9C9C9";

    #endregion

    #region Changed from Palette

    public override MudColor Primary { get; set; } = "#A59179";
    public override MudColor Secondary { get; set; } = "#FFFFFF";
    public override MudColor Tertiary { get; set; } = "#CDA830";

    /// <summary>
    /// Alpha 0.90 leaves 10 percent of the layer beneath visible. DrawerBackground uses the same
    /// value, so panels and the drawer blend in equally.
    /// </summary>
    public override MudColor Surface { get; set; } = "rgba(32,32,32,0.90)";
    public override MudColor AppbarText { get; set; } = "#ffffff";
    /// <summary>
    /// Alpha 0 makes the app bar fully transparent whatever the colour channels hold, so only
    /// AppbarText shapes its look.
    /// </summary>
    public override MudColor AppbarBackground { get; set; } = "rgba(255,255,255,0)";
    public override MudColor DrawerBackground { get; set; } = "rgba(32,32,32,0.90)";

    /// <summary>
    /// ActionDefault and ActionDisabled hold the same value. Changing only one of them makes
    /// disabled actions look different from enabled ones.
    /// </summary>
    public override MudColor ActionDefault { get; set; } = "#FFFFFF";
    public override MudColor ActionDisabled { get; set; } = "#FFFFFF";
    public override MudColor ActionDisabledBackground { get; set; } = "#45403a";

    /// <summary>
    /// All three text roles hold the same value, so this palette gives disabled text no separate
    /// colour.
    /// </summary>
    public override MudColor TextPrimary { get; set; } = "#FFFFFF";
    public override MudColor TextSecondary { get; set; } = "#FFFFFF";
    public override MudColor TextDisabled { get; set; } = "#FFFFFF";

    public override MudColor DrawerIcon { get; set; } = "#A59179";
    public override MudColor DrawerText { get; set; } = "#FFFFFF";

    public override MudColor Info { get; set; } = "#3182CE";
    public override MudColor Success { get; set; } = "#01B574";
    public override MudColor Warning { get; set; } = "#FFB547";
    public override MudColor Error { get; set; } = "#EB001B";

    public override MudColor LinesDefault { get; set; } = "#A59179";
    public override MudColor TableLines { get; set; } = "#A59179";
    public override MudColor Divider { get; set; } = "#A59179";

    /// <summary>
    /// Alpha 0 makes the page background fully transparent, so whatever is drawn behind the
    /// application shows through.
    /// </summary>
    public override MudColor Background { get; set; } = "rgba(0,0,0,0)";

    #endregion

    /// <summary>
    /// The body runs after Palette's constructor and after every property initializer. These three
    /// assignments therefore win over any value the base sets for the same members.
    /// </summary>
    public DarkTTTPalette() : base()
    {
        // The overlay gets 0.80 alpha, so 20 percent of the page beneath stays visible.
        OverlayLight = "rgba(205,168,48,0.80)";
        GrayLight = "#212020";
        GrayLighter = "#51402C";
    }


    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.PrimaryDarken
    {
        // Reached only through an INormevexPallete reference. The getter and setter pass straight to
        // the inherited property, so reading or writing through the interface or through the class
        // always touches the same value.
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
        // The only member of the set that is not a string. The double is forwarded unchanged in
        // both directions.
        get => base.HoverOpacity;
        set => base.HoverOpacity = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.GrayDefault
    {
        // From here on, each getter and setter shares one line but forwards in the same way as
        // those above.
        get => base.GrayDefault; set => base.GrayDefault = value;
    }

    // ReSharper disable once RedundantOverriddenMember
    string INormevexPallete.GrayLight
    {
        get => base.GrayLight;  set => base.GrayLight = value;
    }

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
