/*
 * Stand-in for Blazor-ApexCharts' chart (the package is not served here; a plain stand-in for a
 * renderer). It draws the series it holds as SVG: a line, or an area, through the points of each
 * point series, or a radial bar for a series' first value (a percentage), in the option's colours,
 * with the series names as a legend; the no-data text when there is nothing to draw.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ApexCharts
{
    /// <summary>
    /// Unlike Blazor-ApexCharts, which hands its series and options to apexcharts.js in the browser
    /// through JavaScript interop, this stub builds the SVG itself in BuildRenderTree, so only what
    /// it draws here shows. The XAxisType parameter is taken but never read, while the real chart
    /// uses it to lay out the x axis.
    /// </summary>
    public class ApexChart<TItem> : ComponentBase where TItem : class
    {
        private static readonly string[] DefaultColors = ["#008FFB", "#00E396", "#FEB019", "#FF4560"];
        private const double Width = 600;
        private readonly List<ApexPointSeries<TItem>> _series = [];

        [Parameter] public string Title { get; set; }
        [Parameter] public ApexChartOptions<TItem> Options { get; set; } = new();
        [Parameter] public XAxisType? XAxisType { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        public Task RenderAsync() => InvokeAsync(StateHasChanged);

        internal void AddSeries(ApexPointSeries<TItem> series)
        {
            _series.Add(series);
            InvokeAsync(StateHasChanged);
        }

        internal void RemoveSeries(ApexPointSeries<TItem> series) => _series.Remove(series);

        private string ColorOf(int index) =>
            Options?.Colors?.ElementAtOrDefault(index) ?? DefaultColors[index % DefaultColors.Length];

        private static string N(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        private static double? AsNumber(object x) => x switch
        {
            null => null,
            DateTimeOffset d => d.ToUnixTimeMilliseconds(),
            DateTime d => new DateTimeOffset(d).ToUnixTimeMilliseconds(),
            IConvertible c when x is not string => c.ToDouble(CultureInfo.InvariantCulture),
            _ => null
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var height = Options?.Chart?.Height ?? 300;
            var drawn = _series.Select(s => (Series: s, Points: s.GetPoints().Where(p => p.Y.HasValue).ToList())).ToList();

            builder.OpenComponent<CascadingValue<ApexChart<TItem>>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();

            builder.OpenElement(4, "svg");
            builder.AddAttribute(5, "class", "apex-chart");
            builder.AddAttribute(6, "viewBox", $"0 0 {N(Width)} {N(height)}");
            builder.AddAttribute(7, "width", "100%");
            builder.AddAttribute(8, "height", N(height));
            var foreColor = Options?.Title?.Style?.Color ?? "currentColor";
            if (!string.IsNullOrEmpty(Title))
                Text(builder, 9, 20, 20, Title, foreColor, "start");

            if (drawn.All(d => d.Points.Count == 0))
                Text(builder, 10, Width / 2, height / 2, Options?.NoData?.Text ?? "No data", Options?.NoData?.Style?.Color ?? foreColor, "middle");
            else if (drawn.Any(d => d.Series.SeriesType == SeriesType.RadialBar))
                RenderRadialBar(builder, drawn.First(d => d.Series.SeriesType == SeriesType.RadialBar).Points[0], height);
            else
                RenderLines(builder, drawn, height);
            builder.CloseElement();
        }

        private void RenderLines(RenderTreeBuilder builder, List<(ApexPointSeries<TItem> Series, List<ListPoint<TItem>> Points)> drawn, double height)
        {
            double left = 50, right = Width - 10, top = 30, bottom = height - 40;
            var all = drawn.SelectMany(d => d.Points.Select((p, i) => (X: AsNumber(p.X) ?? i, Y: (double)p.Y.Value))).ToList();
            double minX = all.Min(p => p.X), maxX = all.Max(p => p.X), minY = Math.Min(0, all.Min(p => p.Y)), maxY = all.Max(p => p.Y);
            double Sx(double x) => maxX == minX ? (left + right) / 2 : left + (x - minX) / (maxX - minX) * (right - left);
            double Sy(double y) => maxY == minY ? (top + bottom) / 2 : bottom - (y - minY) / (maxY - minY) * (bottom - top);

            for (var s = 0; s < drawn.Count; s++)
            {
                var (series, points) = drawn[s];
                var coordinates = points.Select((p, i) => $"{N(Sx(AsNumber(p.X) ?? i))},{N(Sy((double)p.Y.Value))}").ToList();
                builder.OpenRegion(20 + s);
                if (series.SeriesType == SeriesType.Area && coordinates.Count > 0)
                {
                    builder.OpenElement(0, "polygon");
                    builder.AddAttribute(1, "points", string.Join(" ", coordinates.Prepend($"{coordinates[0].Split(',')[0]},{N(bottom)}")
                        .Append($"{coordinates[^1].Split(',')[0]},{N(bottom)}")));
                    builder.AddAttribute(2, "fill", ColorOf(s));
                    builder.AddAttribute(3, "fill-opacity", "0.2");
                    builder.CloseElement();
                }
                builder.OpenElement(4, "polyline");
                builder.AddAttribute(5, "points", string.Join(" ", coordinates));
                builder.AddAttribute(6, "fill", "none");
                builder.AddAttribute(7, "stroke", ColorOf(s));
                builder.AddAttribute(8, "stroke-width", N(Options?.Stroke?.Width ?? 2));
                builder.CloseElement();
                Text(builder, 9, left + s * 120, height - 10, series.Name, ColorOf(s), "start");
                builder.CloseRegion();
            }
        }

        /// <summary>
        /// Only the first radial bar series, and only its first point, is drawn, and any line or
        /// area series beside it is dropped. ApexCharts instead draws one ring for each radial bar
        /// series.
        /// </summary>
        private void RenderRadialBar(RenderTreeBuilder builder, ListPoint<TItem> point, double height)
        {
            var radialBar = Options?.PlotOptions?.RadialBar;
            double start = radialBar?.StartAngle ?? 0, end = radialBar?.EndAngle ?? 360;
            var value = Math.Clamp((double)point.Y.Value, 0, 100);
            double cx = Width / 2, cy = height / 2, r = height / 2 - 20;
            string Arc(double from, double to)
            {
                (double X, double Y) At(double a) => (cx + r * Math.Sin(a * Math.PI / 180), cy - r * Math.Cos(a * Math.PI / 180));
                var (x1, y1) = At(from);
                var (x2, y2) = At(to);
                return $"M {N(x1)} {N(y1)} A {N(r)} {N(r)} 0 {(to - from > 180 ? 1 : 0)} 1 {N(x2)} {N(y2)}";
            }
            builder.OpenElement(30, "path");
            builder.AddAttribute(31, "d", Arc(start, end));
            builder.AddAttribute(32, "fill", "none");
            builder.AddAttribute(33, "stroke", "#8886");
            builder.AddAttribute(34, "stroke-width", "14");
            builder.CloseElement();
            builder.OpenElement(35, "path");
            builder.AddAttribute(36, "d", Arc(start, start + (end - start) * value / 100));
            builder.AddAttribute(37, "fill", "none");
            builder.AddAttribute(38, "stroke", ColorOf(0));
            builder.AddAttribute(39, "stroke-width", "14");
            builder.CloseElement();
            Text(builder, 40, cx, cy - 10, point.X?.ToString(), radialBar?.DataLabels?.Name?.Color ?? "currentColor", "middle");
            Text(builder, 41, cx, cy + 16, $"{N(value)}%", radialBar?.DataLabels?.Value?.Color ?? "currentColor", "middle");
        }

        private static void Text(RenderTreeBuilder builder, int sequence, double x, double y, string text, string color, string anchor)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "text");
            builder.AddAttribute(1, "x", N(x));
            builder.AddAttribute(2, "y", N(y));
            builder.AddAttribute(3, "fill", color);
            builder.AddAttribute(4, "text-anchor", anchor);
            builder.AddContent(5, text);
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
