/*
 * Draws an area chart of a trade account's balance and equity over time using ApexCharts inside a
 * Blazor component. On initialization it builds the chart options, including a variant for narrow
 * screens, then fetches the account's equity history through the trade accounts client and turns
 * each returned point into an AccountBalance row. Once loading ends, the empty-chart message
 * changes from a loading note to a no-data note and a re-render is requested. Series colors come
 * from a cascaded palette each time parameters are set.
 */
using ApexCharts;

using FenvoRa.LordeLin.Contracts.Consumers;

using Microsoft.AspNetCore.Components;

using Flurl.Http;
// ApexCharts' names, not the globally imported MudBlazor ones of the same name.
using Align = ApexCharts.Align;
using ChartType = ApexCharts.ChartType;
using Color = ApexCharts.Color;
using FenvoRa.LordeLin.Models;
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Theme;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Contracts.Services;

namespace FenvoRa.LordeLin.Shared.StatCharts
{
    public partial class BalanceEquityChart
    {
        /// <summary>
        /// Null until a chart instance is assigned to it; RenderChart checks for that before
        /// drawing.
        /// </summary>
        ApexChart<AccountBalance> chart;

        //Parameters
        [Parameter] public TradeAccountDto TradeAccount { get; set; }

        //Injected properties and members
        [Inject] public ITradeAccountsClient tradeClient { get; set; }
        /// <summary>
        /// Matched only by the exact name "Pallete"; when no ancestor supplies a value it stays
        /// null and OnParametersSetAsync leaves the series colors unset.
        /// </summary>
        [CascadingParameter(Name = "Pallete")] public INormevexPallete CurrentPallete { get; set; }

        [Inject] IDashboardHub dashboardHub { get; set; }

        //Local state
        private ApexChartOptions<AccountBalance> _options { get; set; } = new();
        /// <summary>
        /// Filled by appending in OnInitializedAsync; nothing in this class clears it.
        /// </summary>
        private List<AccountBalance> accountBalances = [];
        private string title = "Account Balance";
        protected List<(DateTimeOffset, double, double)> chartData = [];

        /// <summary>
        /// Builds the options, loads the account's points, then switches the empty-chart text and
        /// asks for a redraw; the options must exist before the data arrives so the chart can show
        /// "Loading..." meanwhile.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Because chartLoading is true at this point, the NoData text below starts as
            // "Loading...". It is a local, so clearing it later does not update the text, which is
            // why NoData.Text is written directly after loading.
            bool chartLoading = true;

            // Set on the initial options object first because the initializer below reads
            // _options.Tooltip.X while _options still refers to this old instance. The new object
            // is only assigned after the initializer finishes, so the "dd MMM" format carries
            // over: a point on the 5th of March shows as "05 Mar".
            _options.Tooltip = new Tooltip
            {
                X = new TooltipX
                {
                    Format = "dd MMM"
                },
            };


            // Replaces the whole options object, so nothing set on the old one survives unless it
            // is copied explicitly, as the tooltip X format is.
            _options = new ApexChartOptions<AccountBalance>()
            {
                NoData = new() {
                    Text = chartLoading ? "Loading..." : "No Data present in the graph!",
                    Align = ApexCharts.Align.Center,
                    VerticalAlign = VerticalAlign.Middle,
                    OffsetX = 0.0,
                    OffsetY = 0.0,
                    Style = new NoDataStyle { Color = "#ffffff", FontSize = "14px",FontFamily="Plus Jakarta Sans" }
                },
                Chart = new Chart { 
                    Type=ChartType.Area,   //ApexCharts
                    ForeColor = "#ffffff" ,
                    Toolbar = new Toolbar { Show = false },
                    
                },
                Title = new Title { 
                    Style = new TitleStyle { Color = "#ffffff", FontWeight = 600,FontFamily="Plus Jakarta Sans", },
                    Margin = 2,
                },
                Xaxis = new XAxis
                {
                    Labels = new XAxisLabels
                    {
                        Style = new AxisLabelStyle
                        {
                            Colors = new Color("#ffffff"),
                            FontFamily = "Plus Jakarta Sans",
                        }
                    }
                },
                Yaxis = new()
                {
                    new YAxis {
                        Labels = new YAxisLabels{ Style = new AxisLabelStyle{ Colors = new Color("#ffffff"), FontFamily = "Plus Jakarta Sans", } },
                        AxisBorder = new AxisBorder{ Show = false },
                        AxisTicks = new AxisTicks { Show = false }
                    }
                },
                Grid = new Grid
                {
                    Yaxis = new GridYAxis
                    {
                        Lines = new Lines
                        {
                            Show = false,
                        }
                    }
                },
                Tooltip = new Tooltip { Theme = Mode.Light, X = _options.Tooltip.X },
                DataLabels = new DataLabels { Enabled = false },
                Responsive = new List<Responsive>
                {
                    new Responsive
                    {
                        // ApexCharts uses these options instead of the main ones on screens up to
                        // 450 pixels wide. They draw a straight one-pixel line instead of the
                        // two-pixel stepline, use 8px axis fonts, make the x axis a datetime axis
                        // with about five ticks, show axis borders, and use a slightly fainter
                        // gradient.
                        Breakpoint = 450,
                        Options = new ApexChartOptions<AccountBalance>(){
                            Chart = new Chart { 
                                Type=ChartType.Area,   //ApexCharts
                                ForeColor = "#ffffff" ,
                                Toolbar = new Toolbar { Show = false }
                            },
                            Legend = new Legend
                            {
                                Position = LegendPosition.Bottom,
                                HorizontalAlign = Align.Right,
                                OnItemHover = new LegendOnItemHover { HighlightDataSeries = true },
                                FontFamily = "Plus Jakarta Sans",
                                FontWeight = 400,
                                FontSize = "10px"
                            },
                            Xaxis = new XAxis
                            {
                                Type = ApexCharts.XAxisType.Datetime,
                                Labels = new XAxisLabels
                                {
                                    Style = new AxisLabelStyle
                                    {
                                        Colors = new Color("#ffffff"),
                                        FontFamily = "Plus Jakarta Sans",
                                        FontSize="8px"
                                    }
                                },
                                TickAmount = 5,
                                AxisBorder = new AxisBorder { Show = true },
                                AxisTicks = new AxisTicks { Show = true }
                            },
                            Yaxis = new()
                            {
                                new YAxis {
                                    Labels = new YAxisLabels{ Style = new AxisLabelStyle{ Colors = new Color("#ffffff"), FontFamily = "Plus Jakarta Sans", FontSize="8px" } },
                                    AxisBorder = new AxisBorder{ Show = true },
                                    AxisTicks = new AxisTicks { Show = false }
                                }
                            },
                            Grid = new Grid
                            {
                                Yaxis = new GridYAxis
                                {
                                    Lines = new Lines{ Show = false, }
                                }
                            },
                            Tooltip = new Tooltip { Theme = Mode.Light },
                            DataLabels = new DataLabels { Enabled = false },
                            Stroke = new Stroke { Curve = ApexCharts.Curve.Straight, LineCap = LineCap.Round, Width = 1 },
                            Fill = new Fill
                            {
                                Type = FillType.Gradient,
                                Gradient = new FillGradient
                                {
                                    Type = GradientType.Vertical,
                                    ShadeIntensity = 0.3,
                                    OpacityFrom = 0.010,
                                    OpacityTo = 0.080,
                                    Stops = [0, 100],
                                    InverseColors = true,
                                }
                            },
                        }
                    }
                },
                Fill = new Fill
                {
                    Type = FillType.Gradient,
                    Gradient = new FillGradient
                    {
                        Type = GradientType.Vertical,
                        ShadeIntensity = 0.3,
                        OpacityFrom = 0.010,
                        OpacityTo = 0.090,
                        Stops = [0, 100],
                        InverseColors = true,
                    }
                },
                Stroke = new Stroke { Curve = ApexCharts.Curve.Stepline, LineCap = LineCap.Round, Width = 2 },
                Legend = new Legend
                {
                    Position = LegendPosition.Bottom,
                    HorizontalAlign = ApexCharts.Align.Right,
                    OnItemHover = new LegendOnItemHover { HighlightDataSeries = true },
                    FontFamily = "Plus Jakarta Sans",
                    FontWeight = 400,
                }
            };

            // Reads TradeAccount.Id, so the TradeAccount parameter must be set before the
            // component initializes.
            var response = await tradeClient.GetEquityChartData(TradeAccount.Id);

            // On a failed status no rows are added, so the chart stays empty and shows the no-data
            // message.
            if (response.IsSuccessStatusCode)
            {
                foreach (var item in response.Payload)
                {
                    // Each payload point becomes one row. For example, a point with time t,
                    // balance 1000 and equity 980 becomes Date t, Balance 1000, Equity 980.
                    accountBalances.Add(new AccountBalance { Date = item.time, Balance = item.balance, Equity = item.equity });
                }
            }

            chartLoading = false;
            // Written once loading ends, so the empty-chart text reads the no-data message whether
            // the request failed or succeeded with no points.
            _options.NoData.Text = "No Data present in the graph!";

            // Redraws the chart, if one is assigned, with the loaded rows and the current options.
            RenderChart();

            // Queues a re-render on the renderer's dispatcher so the markup picks up the loaded
            // rows and the new NoData text.
            InvokeAsync(() => { StateHasChanged(); });
            base.OnInitialized();
        }

        /// <summary>
        /// Blazor runs this only after OnInitializedAsync's task completes, so the colors land on
        /// the rebuilt options object and not on the one that method discards. It runs again on
        /// every later parameter update.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (CurrentPallete != null)
            {
                // The balance color comes first and the equity color second. ApexCharts gives
                // colors to series by position, so this order must match the order in which the
                // two series are declared.
                _options.Colors = new List<string>
                {
                    CurrentPallete.BalanceGraphColor.ToString(),
                    CurrentPallete.EquityGraphColor.ToString()
                };
            }
            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// The null-conditional skips drawing while no chart is assigned.
        /// </summary>
        Task RenderChart() => chart?.RenderAsync();

        /// <summary>
        /// One plotted point: its timestamp goes on the x axis, and its balance and equity values
        /// feed the two series.
        /// </summary>
        public class AccountBalance()
        {
            public DateTimeOffset Date { get; set; }
            public double Balance { get; set; }
            public double Equity { get; set; }
        }
        
    }
    
}
