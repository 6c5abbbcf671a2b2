/*
 * Stand-in for Blazor-ApexCharts (not served here): the option classes and enums the charts set.
 * Only the series, the colours, the chart height, the no-data text and the radial bar's angles are
 * honoured; the other options are kept and ignored.
 */
namespace ApexCharts
{
    public enum XAxisType { Category, Datetime, Numeric }
    public enum SeriesType { Line, Area, Bar, RadialBar }
    public enum ChartType { Line, Area, Bar, RadialBar }
    public enum Align { Left, Center, Right }
    public enum VerticalAlign { Top, Middle, Bottom }
    public enum Mode { Light, Dark }
    public enum LegendPosition { Top, Right, Bottom, Left }
    public enum Curve { Smooth, Straight, Stepline }
    public enum LineCap { Butt, Square, Round }
    public enum FillType { Solid, Gradient, Pattern, Image }
    public enum GradientType { Horizontal, Vertical, Diagonal1, Diagonal2 }
    public enum GradientShade { Light, Dark }

    public class ApexChartOptions<TItem> where TItem : class
    {
        public Chart Chart { get; set; }
        public List<string> Colors { get; set; }
        public DataLabels DataLabels { get; set; }
        public Fill Fill { get; set; }
        public Grid Grid { get; set; }
        public Legend Legend { get; set; }
        public NoData NoData { get; set; }
        public PlotOptions PlotOptions { get; set; }
        public List<Responsive> Responsive { get; set; }
        public Stroke Stroke { get; set; }
        public Title Title { get; set; }
        public Tooltip Tooltip { get; set; }
        public XAxis Xaxis { get; set; }
        public List<YAxis> Yaxis { get; set; }
    }

    /// <summary>
    /// This stub's chart keeps ForeColor but never reads it; it colours its text from
    /// Title.Style.Color instead. In ApexCharts, foreColor sets the default colour of the chart's
    /// text.
    /// </summary>
    public class Chart { public ChartType? Type { get; set; } public string ForeColor { get; set; } public Toolbar Toolbar { get; set; } public double? Height { get; set; } }
    public class Toolbar { public bool? Show { get; set; } }
    public class Color(string value) { public override string ToString() => value; }
    public class AxisLabelStyle { public Color Colors { get; set; } public string FontFamily { get; set; } public string FontSize { get; set; } }
    public class AxisBorder { public bool? Show { get; set; } }
    public class AxisTicks { public bool? Show { get; set; } }
    public class XAxis { public XAxisLabels Labels { get; set; } public XAxisType? Type { get; set; } public int? TickAmount { get; set; } public AxisBorder AxisBorder { get; set; } public AxisTicks AxisTicks { get; set; } }
    public class XAxisLabels { public AxisLabelStyle Style { get; set; } }
    public class YAxis { public YAxisLabels Labels { get; set; } public AxisBorder AxisBorder { get; set; } public AxisTicks AxisTicks { get; set; } }
    public class YAxisLabels { public AxisLabelStyle Style { get; set; } }
    public class Grid { public GridYAxis Yaxis { get; set; } }
    public class GridYAxis { public Lines Lines { get; set; } }
    public class Lines { public bool? Show { get; set; } }
    public class DataLabels { public bool? Enabled { get; set; } }
    public class Responsive { public int? Breakpoint { get; set; } public object Options { get; set; } }
    public class Tooltip { public TooltipX X { get; set; } public Mode? Theme { get; set; } }
    public class TooltipX { public string Format { get; set; } }
    public class NoData { public string Text { get; set; } public Align? Align { get; set; } public VerticalAlign? VerticalAlign { get; set; } public double? OffsetX { get; set; } public double? OffsetY { get; set; } public NoDataStyle Style { get; set; } }
    public class NoDataStyle { public string Color { get; set; } public string FontSize { get; set; } public string FontFamily { get; set; } }
    public class Title { public TitleStyle Style { get; set; } public double? Margin { get; set; } }
    public class TitleStyle { public string Color { get; set; } public int? FontWeight { get; set; } public string FontFamily { get; set; } }
    public class Legend { public LegendPosition? Position { get; set; } public Align? HorizontalAlign { get; set; } public LegendOnItemHover OnItemHover { get; set; } public string FontFamily { get; set; } public int? FontWeight { get; set; } public string FontSize { get; set; } }
    public class LegendOnItemHover { public bool? HighlightDataSeries { get; set; } }
    public class Stroke { public Curve? Curve { get; set; } public LineCap? LineCap { get; set; } public double? Width { get; set; } }
    public class Fill { public FillType? Type { get; set; } public FillGradient Gradient { get; set; } }
    public class FillGradient { public GradientType? Type { get; set; } public double? ShadeIntensity { get; set; } public double? OpacityFrom { get; set; } public double? OpacityTo { get; set; } public List<double> Stops { get; set; } public bool? InverseColors { get; set; } public GradientShade? Shade { get; set; } public List<string> GradientToColors { get; set; } }
    public class PlotOptions { public PlotOptionsRadialBar RadialBar { get; set; } }
    public class PlotOptionsRadialBar { public double? StartAngle { get; set; } public double? EndAngle { get; set; } public Track Track { get; set; } public RadialBarDataLabels DataLabels { get; set; } }
    /// <summary>
    /// This stub's chart ignores Background and the track's own angles. It always draws the track
    /// in a fixed colour from the radial bar's StartAngle to its EndAngle, while ApexCharts paints
    /// the track in this background.
    /// </summary>
    public class Track { public string Background { get; set; } public double? StartAngle { get; set; } public double? EndAngle { get; set; } }
    public class RadialBarDataLabels { public bool? Show { get; set; } public RadialBarDataLabelsName Name { get; set; } public RadialBarDataLabelsValue Value { get; set; } }
    public class RadialBarDataLabelsName { public double? OffsetY { get; set; } public bool? Show { get; set; } public string Color { get; set; } public string FontSize { get; set; } public string FontFamily { get; set; } public int? FontWeight { get; set; } }
    public class RadialBarDataLabelsValue { public string Color { get; set; } public string FontSize { get; set; } public bool? Show { get; set; } public string FontFamily { get; set; } public int? FontWeight { get; set; } }
}
