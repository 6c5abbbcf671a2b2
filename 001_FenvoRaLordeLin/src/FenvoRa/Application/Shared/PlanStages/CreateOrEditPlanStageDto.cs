/*
 * One stage of a plan: its place in the plan's order, the broker it opens accounts on and the
 * trading rules that apply while an account is in it.
 */
namespace FenvoRa.Application.Shared.PlanStages
{
    public class CreateOrEditPlanStageDto
    {
        public Guid Id { get; set; }
        public Guid PlanId { get; set; }
        public string StageName { get; set; }

        /// <summary>
        /// The stage's place in its plan, from 0.
        /// </summary>
        public int stage { get; set; }

        /// <summary>
        /// The drop zone the reorder dialog shows the stage in.
        /// </summary>
        public string Selector { get; set; }

        /// <summary>
        /// 1 = MT4, 2 = MT5, 0 = none chosen.
        /// </summary>
        public int BrokerType { get; set; }
        public Guid? DefaultBrokerId { get; set; }
        public string BrokerGroup { get; set; }

        public double InitialBalance { get; set; }
        public int leverage { get; set; }

        /// <summary>
        /// 0 none, 1 balance - initial balance, 2 greater of equity/balance - initial balance,
        /// 3 greater of equity/balance, 4 trailing equity.
        /// </summary>
        public int DailyDrawdownType { get; set; }

        /// <summary>
        /// The drawdowns, target and split are fractions (0.1 is 10%).
        /// </summary>
        public double DailyDrawdown { get; set; }
        public bool TrailingMaxDrawdown { get; set; }
        public double MaxDrawdown { get; set; }
        public double ProfitTarget { get; set; }
        public double ProfitSplit { get; set; }
        public int MinDays { get; set; }
        public bool IsMinDaysCalendar { get; set; }
        public int MaxDays { get; set; }
        public bool IsMaxDaysCalendar { get; set; }
        public bool KycRequired { get; set; }
        public bool HedgingAllowed { get; set; }
        public bool StopLossRequired { get; set; }
        public bool DisableOnViolation { get; set; }
        public bool DisableOnProfitTarget { get; set; }
        public bool IsFunded { get; set; }
    }
}
