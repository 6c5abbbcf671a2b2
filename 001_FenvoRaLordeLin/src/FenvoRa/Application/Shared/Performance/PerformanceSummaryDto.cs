/*
 * The admin dashboard's accounts overview for a program and a date range: the active accounts,
 * and the accounts opened, passed and failed in the range.
 */
namespace FenvoRa.Application.Shared.Performance
{
    public class PerformanceSummaryDto
    {
        public int totalActive { get; set; }
        public int newAccounts { get; set; }
        public int passed { get; set; }
        public int failed { get; set; }
    }
}
