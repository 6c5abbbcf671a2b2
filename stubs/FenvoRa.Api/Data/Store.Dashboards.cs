/*
 * The admin dashboard's part of the data: each deal recorded on an account is checked against the
 * rules of the account's stage. Equity below the stage's maximum drawdown limit (from the balance
 * the stage started at, or from the highest balance since when the drawdown trails) or below its
 * daily drawdown limit (from the balance the day started at) violates the account, at the deal's
 * time. Equity reaching the stage's profit target opens an advancement request when the plan has
 * a next stage. Approving a request moves the account to that stage, which starts at the account's
 * balance then; disapproving closes the request with the reason given. The overview, the account lists
 * and the request list are read from these.
 */
using FenvoRa.Application.Shared.Performance;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Models;
using static FenvoRa.LordeLin.Models.Enums;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<AccountViolation> Violations { get; } = [];

        public List<AdvancementRequest> AdvancementRequests { get; } = [];

        public CreateOrEditPlanStageDto StageOf(TradeAccount account) => PlanStages.FirstOrDefault(s => s.Id == account.PlanStageId);

        public CreateOrEditPlanStageDto NextStage(TradeAccount account) =>
            StagesOf(account.PlanId).FirstOrDefault(s => s.stage > (StageOf(account)?.stage ?? int.MaxValue));

        /// <summary>
        /// Checks a deal just recorded on the account against its stage's rules; a violated account
        /// is no longer checked.
        /// </summary>
        public void CheckStageRules(TradeAccount account, TradeDeal deal)
        {
            var stage = StageOf(account);
            if (stage == null || account.Status == TradeAccountStatus.Violated)
                return;

            var advanced = AdvancementRequests.Where(r => r.TradeAccountId == account.Id && r.Status == AdvancementStatus.Approved).MaxBy(r => r.DecidedOn);
            var (stageStart, startBalance) = advanced != null ? (advanced.DecidedOn, advanced.Balance) : (account.CreatedOn, account.InitialBalance);
            var highest = account.Deals.Where(d => d.Time >= stageStart).Select(d => d.Balance).Append(startBalance).Max();
            var maxLimit = (stage.TrailingMaxDrawdown ? highest : startBalance) * (1 - (decimal)stage.MaxDrawdown);
            var dayStart = account.Deals.LastOrDefault(d => d.Time < deal.Time.UtcDateTime.Date)?.Balance ?? account.Deals[0].Balance - account.Deals[0].Profit;
            var dailyLimit = dayStart * (1 - (decimal)stage.DailyDrawdown);
            if ((stage.MaxDrawdown > 0 && deal.Equity < maxLimit) || (stage.DailyDrawdown > 0 && deal.Equity < dailyLimit))
            {
                account.Status = TradeAccountStatus.Violated;
                Violations.Add(new AccountViolation { TradeAccountId = account.Id, Time = deal.Time });
                return;
            }

            var target = startBalance * (1 + (decimal)stage.ProfitTarget);
            var reached = stage.ProfitTarget > 0 && deal.Equity >= target && deal.Equity - deal.Profit < target;
            if (reached && NextStage(account) != null && !AdvancementRequests.Any(r => r.TradeAccountId == account.Id && r.Status == AdvancementStatus.Open))
                AdvancementRequests.Add(new AdvancementRequest { TradeAccountId = account.Id, PlanStageId = stage.Id, RequestedOn = deal.Time });
        }

        /// <summary>
        /// The accounts of the program (of every program when none is given): those active by the
        /// range's end, and those opened, passed (advanced) and failed (violated) within it.
        /// </summary>
        public PerformanceSummaryDto AccountsOverview(DateTime from, DateTime to, string program)
        {
            DateTime start = from.ToUniversalTime(), end = to.ToUniversalTime();
            bool Within(DateTimeOffset time) => time.UtcDateTime >= start && time.UtcDateTime <= end;
            var accounts = TradeAccounts.Where(a => program == null || FindPlan(a.PlanId.ToString())?.ProgramName == program).ToList();
            var ids = accounts.Select(a => a.Id).ToHashSet();
            return new PerformanceSummaryDto
            {
                totalActive = accounts.Count(a => a.Status == TradeAccountStatus.Active && a.CreatedOn.UtcDateTime <= end),
                newAccounts = accounts.Count(a => Within(a.CreatedOn)),
                passed = AdvancementRequests.Count(r => ids.Contains(r.TradeAccountId) && r.Status == AdvancementStatus.Approved && Within(r.DecidedOn)),
                failed = Violations.Count(v => ids.Contains(v.TradeAccountId) && Within(v.Time))
            };
        }

        /// <summary>
        /// The active or the violated accounts, searched by trader, number and plan; sorted as
        /// "ASC Column" or "DESC Column" asks.
        /// </summary>
        public PagedList<PerformanceListDto> Performances(int skip, int take, string filter, string sorting, PerformanceState state)
        {
            var rows = TradeAccounts.Where(a => (a.Status == TradeAccountStatus.Violated) == (state == PerformanceState.Violated)).Select(a =>
            {
                var stage = StageOf(a);
                return new PerformanceListDto
                {
                    TradeAccountId = a.Id, UserName = FindUser(a.UserId.ToString())?.UserName, AccountNumber = a.Number,
                    PlanName = FindPlan(a.PlanId.ToString())?.PlanName, StageNumber = (stage?.stage ?? 0) + 1,
                    InitialBalance = (double)a.InitialBalance, Equity = a.Equity, IsFunded = stage?.IsFunded ?? false,
                    LastViolation = Violations.Where(v => v.TradeAccountId == a.Id).Select(v => v.Time.UtcDateTime).DefaultIfEmpty().Max()
                };
            });
            var sort = (sorting ?? string.Empty).Split(' ', 2);
            var sortBy = sort.Length == 2 ? $"{sort[1].Replace("ViolatedDate", "LastViolation")} {sort[0]}" : null;
            return SortedPage.Of(rows, filter, r => [r.UserName, r.AccountNumber.ToString(), r.PlanName], sortBy, PageOf(skip, take), take);
        }

        /// <summary>
        /// The advancement requests (only the open ones when asked), searched by trader, number,
        /// program and plan; sorted by the named column.
        /// </summary>
        public PagedList<AdvancementRequestDto> AdvancementRequestList(int skip, int take, bool openOnly, string filter, string sortLabel)
        {
            var rows = AdvancementRequests.Where(r => !openOnly || r.Status == AdvancementStatus.Open)
                .Select(r => (Request: r, Account: TradeAccounts.FirstOrDefault(a => a.Id == r.TradeAccountId))).Where(x => x.Account != null)
                .Select(x =>
                {
                    var plan = FindPlan(x.Account.PlanId.ToString());
                    return new AdvancementRequestDto
                    {
                        Id = x.Request.Id, UserName = FindUser(x.Account.UserId.ToString())?.UserName, AccountNumber = x.Account.Number,
                        ProgramName = plan?.ProgramName, PlanName = plan?.PlanName,
                        CurrentStage = PlanStages.FirstOrDefault(s => s.Id == x.Request.PlanStageId)?.StageName,
                        DateOfRequest = x.Request.RequestedOn.UtcDateTime
                    };
                });
            return SortedPage.Of(rows, filter, r => [r.UserName, r.AccountNumber.ToString(), r.ProgramName, r.PlanName], sortLabel, PageOf(skip, take), take);
        }

        /// <summary>
        /// Closes an open request: approved, the account moves to its plan's next stage and starts
        /// it at its present balance; disapproved, the request keeps the reason. Answers what was done.
        /// </summary>
        public string DecideAdvancement(Guid id, bool approve, string reason)
        {
            var request = AdvancementRequests.FirstOrDefault(r => r.Id == id && r.Status == AdvancementStatus.Open);
            var account = TradeAccounts.FirstOrDefault(a => a.Id == request?.TradeAccountId);
            if (account == null)
                return "The advancement request was not found or is already closed.";
            var next = NextStage(account);
            if (approve && next == null)
                return $"Trade account {account.Number} is already in its plan's last stage.";

            request.DecidedOn = DateTimeOffset.UtcNow;
            request.Balance = account.Balance;
            if (!approve)
            {
                request.Status = AdvancementStatus.Disapproved;
                request.Reason = reason;
                return $"The advancement of trade account {account.Number} was disapproved.";
            }
            request.Status = AdvancementStatus.Approved;
            account.PlanStageId = next.Id;
            return $"Trade account {account.Number} moved to {next.StageName}.";
        }

        private static int PageOf(int skip, int take) => take > 0 ? skip / take + 1 : 1;
    }

    public class AccountViolation
    {
        public Guid TradeAccountId { get; set; }
        public DateTimeOffset Time { get; set; }
    }

    public enum AdvancementStatus { Open, Approved, Disapproved }

    public class AdvancementRequest
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid TradeAccountId { get; set; }

        /// <summary>
        /// The stage whose profit target the account reached.
        /// </summary>
        public Guid PlanStageId { get; set; }
        public DateTimeOffset RequestedOn { get; set; }
        public AdvancementStatus Status { get; set; }
        public DateTimeOffset DecidedOn { get; set; }

        /// <summary>
        /// The account's balance when the request was decided: approved, the next stage starts at it.
        /// </summary>
        public decimal Balance { get; set; }
        public string Reason { get; set; }
    }
}
