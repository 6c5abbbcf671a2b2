/*
 * The trade accounts. Each belongs to a user, a broker server, a plan and one of its stages, and
 * starts at its initial balance. The stand-in has no trading server: a deal posted on an account
 * (RecordDeal, the one place balance and equity change) is a closed trade whose profit or loss
 * moves both, and leaves a point on the account's balance and equity chart.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.TradeAccounts;
using static FenvoRa.LordeLin.Models.Enums;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<TradeAccount> TradeAccounts { get; } = [];

        private long _lastAccountNumber = 700000;

        public TradeAccount FindTradeAccount(string id) => TradeAccounts.FirstOrDefault(a => a.Id.ToString() == id);

        /// <summary>
        /// The next account number not yet used on the broker server, for a new account.
        /// </summary>
        public long NextAccountNumber(Guid brokerId)
        {
            do _lastAccountNumber++;
            while (TradeAccounts.Any(a => a.BrokerId == brokerId && a.Number == _lastAccountNumber));
            return _lastAccountNumber;
        }

        public TradeAccount AddTradeAccount(Guid userId, Guid brokerId, Guid planId, Guid planStageId, string title, long number, decimal initialBalance)
        {
            var account = new TradeAccount
            {
                UserId = userId, BrokerId = brokerId, PlanId = planId, PlanStageId = planStageId, Title = title,
                Number = number, InitialBalance = initialBalance, Balance = initialBalance, Equity = initialBalance
            };
            account.ChartPoints.Add(new ChartDataPointDto { time = account.CreatedOn, balance = (double)account.Balance, equity = (double)account.Equity });
            TradeAccounts.Add(account);
            return account;
        }

        /// <summary>
        /// Records a closed deal: its profit (a loss when negative) is added to the balance, the
        /// equity follows the balance, and the new figures become the chart's next point.
        /// </summary>
        public TradeDeal RecordDeal(TradeAccount account, decimal profit, DateTimeOffset? time = null)
        {
            account.Balance += profit;
            account.Equity = account.Balance;
            var deal = new TradeDeal
            {
                Ticket = account.Deals.Count + 1, Time = time ?? DateTimeOffset.UtcNow, Profit = profit,
                Balance = account.Balance, Equity = account.Equity
            };
            account.Deals.Add(deal);
            account.ChartPoints.Add(new ChartDataPointDto { time = deal.Time, balance = (double)deal.Balance, equity = (double)deal.Equity });
            CheckStageRules(account, deal);
            return deal;
        }

        public TradeAccountItemDto ToItem(TradeAccount account)
        {
            var broker = BrokerServers.FirstOrDefault(b => b.Id == account.BrokerId);
            return new TradeAccountItemDto
            {
                Id = account.Id.ToString(), UserId = account.UserId, UserName = FindUser(account.UserId.ToString())?.UserName,
                BrokerId = account.BrokerId, BrokerServerName = broker?.Title, Number = account.Number,
                Equity = account.Equity, Balance = account.Balance, Type = broker?.Type ?? default, Status = account.Status,
                CreatedOn = account.CreatedOn.UtcDateTime
            };
        }

        public DropDownDTO ToDropDown(TradeAccount account) => new() { GuidId = account.Id, Text = $"{account.Number} {account.Title}".Trim() };
    }

    public class TradeAccount
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid UserId { get; set; }
        public Guid BrokerId { get; set; }
        public Guid PlanId { get; set; }
        public Guid PlanStageId { get; set; }
        public string Title { get; set; }
        public long Number { get; set; }
        public decimal InitialBalance { get; set; }
        public decimal Balance { get; set; }
        public decimal Equity { get; set; }
        public TradeAccountStatus Status { get; set; }
        public DateTimeOffset CreatedOn { get; set; } = DateTimeOffset.UtcNow;
        public string ConcurrencyStamp { get; set; } = Guid.NewGuid().ToString();
        public List<TradeDeal> Deals { get; } = [];
        public List<ChartDataPointDto> ChartPoints { get; } = [];
    }

    public class TradeDeal
    {
        public int Ticket { get; set; }
        public DateTimeOffset Time { get; set; }
        public decimal Profit { get; set; }

        /// <summary>
        /// The account's balance and equity once the deal is recorded.
        /// </summary>
        public decimal Balance { get; set; }
        public decimal Equity { get; set; }
    }
}
