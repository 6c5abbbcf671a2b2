/*
 * One point of a trade account's balance and equity chart.
 */
namespace FenvoRa.Application.Shared.TradeAccounts
{
    public class ChartDataPointDto
    {
        public DateTimeOffset time { get; set; }
        public double balance { get; set; }
        public double equity { get; set; }
    }
}
