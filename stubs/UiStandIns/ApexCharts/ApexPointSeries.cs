/*
 * Stand-in for Blazor-ApexCharts' point series (the package is not served here): the points of one
 * series, which it hands to its chart. It draws nothing itself.
 */
using Microsoft.AspNetCore.Components;

namespace ApexCharts
{
    public class ListPoint<TItem>
    {
        public object X { get; set; }
        public decimal? Y { get; set; }
        public IEnumerable<TItem> Items { get; set; }
    }

    public class ApexPointSeries<TItem> : ComponentBase, IDisposable where TItem : class
    {
        [CascadingParameter] private ApexChart<TItem> Chart { get; set; }

        [Parameter] public IEnumerable<TItem> Items { get; set; }
        [Parameter] public string Name { get; set; }
        [Parameter] public SeriesType SeriesType { get; set; } = SeriesType.Line;
        [Parameter] public bool ShowDataLabels { get; set; }
        [Parameter] public Func<TItem, object> XValue { get; set; }
        [Parameter] public Func<TItem, decimal?> YValue { get; set; }
        [Parameter] public Func<IEnumerable<TItem>, decimal?> YAggregate { get; set; }
        [Parameter] public Func<ListPoint<TItem>, object> OrderBy { get; set; }
        [Parameter] public Func<ListPoint<TItem>, object> OrderByDescending { get; set; }

        protected override void OnInitialized() => Chart.AddSeries(this);

        /// <summary>
        /// One point per item, or per distinct X when the series aggregates its items.
        /// </summary>
        public List<ListPoint<TItem>> GetPoints()
        {
            var items = Items ?? [];
            var points = YAggregate != null
                ? items.GroupBy(XValue).Select(g => new ListPoint<TItem> { X = g.Key, Y = YAggregate(g), Items = g })
                : items.Select(i => new ListPoint<TItem> { X = XValue(i), Y = YValue?.Invoke(i), Items = [i] });
            if (OrderBy != null)
                points = points.OrderBy(OrderBy);
            if (OrderByDescending != null)
                points = points.OrderByDescending(OrderByDescending);
            return points.ToList();
        }

        public void Dispose() => Chart.RemoveSeries(this);
    }
}
