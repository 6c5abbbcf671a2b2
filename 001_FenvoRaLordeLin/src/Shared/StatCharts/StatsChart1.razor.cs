/*
 * Builds the data and options for a gauge-style ApexCharts radial bar that shows one value, a loss
 * of 80. OnInitialized sets everything once, before the first render, and later renders reuse the
 * same list and option objects. RenderChart asks the chart held in the chart field to draw again.
 */
using ApexCharts;
using ChartType = ApexCharts.ChartType;

namespace FenvoRa.LordeLin.Shared.StatCharts
{
    public partial class StatsChart1
    {
        private ApexCharts.ApexChartOptions<Loss> _options { get; set; } = new();
        private List<Loss> loss = [];
        ApexChart<Loss> chart;

        protected override void OnInitialized()
        {
            // A radial bar reads each value as a percent of its full arc, so Val = 80 fills 80% of
            // the 270° arc set below, which is 216°.
            loss = new List<Loss> { 
                new Loss { Name = "Loss", Val = 80}
            };
            
            // Butt caps end the bar squarely at its value, where round caps would bulge past it.
            _options.Stroke = new Stroke { LineCap = LineCap.Butt  };

            _options.Chart = new Chart
            {
                Height = 280,
                Type = ChartType.RadialBar
            };
            // This is the single series colour; with the gradient fill below it is the start
            // colour, and the bar blends from it to #847A6E.
            _options.Colors = new List<string> { "#605548" };

            // Angles of -135 and 135 give a 270° arc that is open at the bottom. The track uses
            // the same angles so its unfilled part lines up with the bar, and its transparent
            // background leaves that part unseen. The name label is raised 10px so it sits above
            // the value, and both labels are white.
            _options.PlotOptions = new PlotOptions
            {
                RadialBar = new PlotOptionsRadialBar
                {
                    StartAngle=-135,
                    EndAngle = 135,
                    Track=new Track { Background = "transparent" ,StartAngle=-135,
                        EndAngle = 135},
                    DataLabels = new RadialBarDataLabels
                    {
                        Show=true,
                        Name = new RadialBarDataLabelsName
                        {
                            OffsetY=-10,
                            Show=true,
                            Color = "#ffffff",
                            FontSize = "14px",
                            FontFamily = "Plus Jakarta Sans",
                            FontWeight = 600,
                        },
                        Value = new RadialBarDataLabelsValue
                        {
                            Color = "#ffffff",
                            FontSize = "16px",
                            Show = true,
                            FontFamily = "Plus Jakarta Sans",
                            FontWeight = 600
                        }
                    }
                }
            };

            // Stops of 0 and 100 spread the horizontal gradient over the whole length of the bar.
            _options.Fill = new Fill
            {
                Type = FillType.Gradient,
                Gradient = new FillGradient
                {
                    Shade = GradientShade.Dark,
                    Type = GradientType.Horizontal,
                    GradientToColors = ["#847A6E"],
                    Stops = [0, 100]
                }
            };

            base.OnInitialized();
        }

        private async Task RenderChart() => await chart?.RenderAsync();

        /// <summary>
        /// One chart point: a label and a decimal value.
        /// </summary>
        public class Loss
        {
            public string Name { get; set; }
            public decimal Val { get; set; }
        }
    }
}
