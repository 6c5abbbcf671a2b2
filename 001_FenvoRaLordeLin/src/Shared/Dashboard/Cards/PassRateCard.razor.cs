/*
 * Holds sample pass-rate rows for a dashboard card and narrows them to the rows dated inside a
 * chosen range. Initialization shows the full set, and each filter call rebuilds the filtered list
 * from that full set.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dashboard.Cards
{
    public partial class PassRateCard
    {
        private string selectedProgram;
        private string AllPrograms = "All Programs";
        private DateRange _dateRange = new DateRange (DateTime.Now.Date,DateTime.Now.AddDays(5).Date);

        public class PassRateStatistic
        {
            public string Plan { get; set; }
            public int Stage { get; set; }
            public string PassRate { get; set; }
            public DateTime Date { get; set; }
        }

        private List<PassRateStatistic> passRateStatistics = new List<PassRateStatistic> {
        new PassRateStatistic { Plan = "50k", Stage = 1, PassRate = "80%", Date = new DateTime(2022, 1, 1) },
        new PassRateStatistic { Plan = "50k", Stage = 2, PassRate = "90%", Date = new DateTime(2022, 1, 2) },
        new PassRateStatistic { Plan = "100k", Stage = 1, PassRate = "75%", Date = new DateTime(2022, 1, 3) },
    };

        private List<PassRateStatistic> filteredPassRateStatistics;

        protected override Task OnInitializedAsync()
        {
            // Points at the same list as the full set, so every row shows until a filter runs.
            filteredPassRateStatistics = passRateStatistics;
            return base.OnInitializedAsync();
        }

        private void FilterPassRateStatistics()
        {
            // Both bounds are inclusive and compare dates only. An unset Start or End leaves that
            // side open. For example, a range of Jan 2 to Jan 3 keeps the 50k stage 2 row and the
            // 100k row.
            filteredPassRateStatistics = passRateStatistics
                .Where(stat => (!_dateRange.Start.HasValue || stat.Date.Date >= _dateRange.Start.Value.Date) && (!_dateRange.End.HasValue || stat.Date.Date <= _dateRange.End.Value.Date))
                .ToList();

            StateHasChanged();
        }
    }
}
