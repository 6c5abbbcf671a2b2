/*
 * Keeps sample payout amounts per plan for a dashboard card and filters them by a date range. Each
 * filter call replaces the filtered list with a new one and then asks for a re-render.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dashboard.Cards
{
    public partial class PayoutCard
    {
        private string selectedProgram;
        private string AllPrograms = "All Programs";
        private DateRange _dateRange = new DateRange(DateTime.Now.Date, DateTime.Now.AddDays(5).Date);

        public class PayoutsOverviewStats
        {
            public string Plan { get; set; }
            public int Amount { get; set; }
            public DateTime Date { get; set; }
        }

        private List<PayoutsOverviewStats> payoutOverview = new List<PayoutsOverviewStats> {
        new PayoutsOverviewStats { Plan = "50k", Amount = 1500, Date = new DateTime(2022, 1, 1) },
        new PayoutsOverviewStats { Plan = "50k", Amount = 1000, Date = new DateTime(2022, 1, 2) },
        new PayoutsOverviewStats { Plan = "100k", Amount = 2000, Date = new DateTime(2022, 1, 3) },
    };

        private List<PayoutsOverviewStats> filteredPayoutOverview;

        private void FilterPayoutOverview()
        {
            // Follows the same rule as the pass-rate card: inclusive, date-only bounds, and an
            // unset bound sets no limit. For example, a range ending Jan 1 keeps only the 1500
            // payout.
            filteredPayoutOverview = payoutOverview
                .Where(stat => (!_dateRange.Start.HasValue || stat.Date.Date >= _dateRange.Start.Value.Date) && (!_dateRange.End.HasValue || stat.Date.Date <= _dateRange.End.Value.Date))
                .ToList();

            // Re-renders the card so it shows the replaced list.
            StateHasChanged();
        }
    }
}
