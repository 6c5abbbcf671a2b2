/*
 * One row of the admin dashboard's active and violated account lists: the account, its trader,
 * plan and stage, its figures and, once violated, when.
 */
namespace FenvoRa.Application.Shared.Performance
{
    public class PerformanceListDto
    {
        public Guid TradeAccountId { get; set; }
        public string UserName { get; set; }
        public long AccountNumber { get; set; }
        public string PlanName { get; set; }
        public int StageNumber { get; set; }
        public double InitialBalance { get; set; }
        public decimal Equity { get; set; }
        public bool IsFunded { get; set; }
        public DateTime LastViolation { get; set; }
    }
}
