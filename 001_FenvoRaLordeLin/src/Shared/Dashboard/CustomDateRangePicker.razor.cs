/*
 * Turns a named preset such as "Today" or "Last Month" into a concrete DateRange and reports it to
 * the parent through DateRangeChanged, while a custom range picked directly is passed on
 * unchanged. On init the DefaultDateRange preset is applied, so the parent receives a range before
 * the user picks anything.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dashboard;

public partial class CustomDateRangePicker
{
    [Parameter]
    public DateRange DateRange { get; set; } = new DateRange(DateTime.MinValue, DateTime.Now);

    [Parameter]
    public EventCallback<DateRange> DateRangeChanged { get; set; }

    [Parameter]
    public string DefaultDateRange { get; set; } = "All Time";

    private string selectedDateRange { get; set; } = "All Time";

    protected override async Task OnInitializedAsync()
    {
        await HandleDateRangeChanged(DefaultDateRange);
    }

    private async Task HandleDateRangeChanged(string dateRange)
    {
        selectedDateRange = dateRange;

        switch (dateRange)
        {
            case "All Time":
                DateRange = new DateRange(DateTime.MinValue, DateTime.Now);
                break;
            case "Today":
                DateRange = new DateRange(DateTime.Today, DateTime.Today.AddDays(1));
                break;
            case "This Week":
                // DayOfWeek counts from Sunday as 0, so the week runs from Sunday midnight to the
                // next Sunday midnight. On a Wednesday, for example, the start goes back 3 days.
                DateRange = new DateRange(DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek), DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek).AddDays(7));
                break;
            case "This Month":
                // The end is the month's last day plus one, which is midnight on the first of the
                // next month.
                DateRange = new DateRange(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month)).AddDays(1));
                break;
            case "Yesterday":
                DateRange = new DateRange(DateTime.Today.AddDays(-1), DateTime.Today);
                break;
            case "Last Week":
                DateRange = new DateRange(DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek).AddDays(-7), DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek));
                break;
            case "Last Month":
                DateRange = new DateRange(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1), new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
                break;
            default:
                // Any other string keeps the current range and only raises a start before year
                // 2000, such as DateTime.MinValue, to 1 January 2000.
                var startDate = DateRange.Start.Value;
                if (startDate.Year < 2000)
                {
                    startDate = new DateTime(2000, 1, 1);
                }
                var endDate = DateRange.End.Value;
                DateRange = new DateRange(startDate, endDate);
                break;
        }

        await DateRangeChanged.InvokeAsync(DateRange);
    }

    private async Task HandleCustomDateRangeChanged(DateRange dateRange)
    {
        DateRange = dateRange;
        await DateRangeChanged.InvokeAsync(dateRange);
    }
}
