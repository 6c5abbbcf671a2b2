/*
 * Trade accounts: the admin's list (paged, sorted, searched), create (new, or existing with its
 * number), read to edit, update and delete; a signed-in user's own accounts for drop-downs; an
 * account's balance and equity chart. PostDeal stands in for the broker's trading server: it
 * records a deal on an account and pushes the account's new figures to the pages subscribed to it.
 */
using System.Text.Json;
using FenvoRa.Api.Data;
using FenvoRa.Api.Hubs;
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.CreateTradeAccount;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.UpdateTradeAccount;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccountForEdit;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccounts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Controllers
{
    [Authorize]
    public class TradeAccountsController(Store store, IHubContext<DashboardHub> hub) : ApiControllerBase(store)
    {
        private bool IsAdmin => User.IsInRole("Admin");

        [HttpPost, Authorize(Roles = "Admin")]
        public IActionResult GetTradeAccounts([FromBody] GetTradeAccountsQuery query) => Ok(new GetTradeAccountsResponse
        {
            // The list's Broker column shows the broker server's name.
            TradeAccounts = SortedPage.Of(Store.TradeAccounts.Select(Store.ToItem), query.SearchText,
                a => [a.UserName, a.BrokerServerName, a.Number.ToString(), a.Type.ToString(), a.Status.ToString()],
                query.SortBy?.Replace("Broker ", "BrokerServerName "), query.PageNumber, query.RowsPerPage)
        });

        [HttpPost, Authorize(Roles = "Admin")]
        public IActionResult GetTradeAccount([FromBody] GetTradeAccountForEditQuery query)
        {
            var account = Store.FindTradeAccount(query.Id);
            if (account == null)
                return NotFound("Trade account");
            var item = Store.ToItem(account);
            return Ok(new GetTradeAccountForEditResponse
            {
                Id = item.Id, UserId = account.UserId.ToString(), UserName = item.UserName, BrokerId = account.BrokerId.ToString(),
                BrokerServerName = item.BrokerServerName, Number = account.Number, Balance = account.Balance, Equity = account.Equity,
                Status = account.Status, ConcurrencyStamp = account.ConcurrencyStamp
            });
        }

        /// <summary>
        /// Without a stage, the account goes into the plan's first stage; without a broker server,
        /// onto the stage's default one. A new account gets the next free number on its server.
        /// </summary>
        [HttpPost, Authorize(Roles = "Admin")]
        public IActionResult CreateTradeAccount([FromBody] CreateTradeAccountCommand command)
        {
            var user = Store.FindUser(command.UserId.ToString());
            var plan = Store.FindPlan(command.PlanId.ToString());
            var stages = Store.StagesOf(plan?.Id ?? Guid.Empty);
            var stage = command.PlanStageId == Guid.Empty ? stages.FirstOrDefault() : stages.FirstOrDefault(s => s.Id == command.PlanStageId);
            var brokerId = command.BrokerId != Guid.Empty ? command.BrokerId : stage?.DefaultBrokerId ?? Guid.Empty;
            var broker = Store.BrokerServers.FirstOrDefault(b => b.Id == brokerId);
            var invalid = Invalid(
                ("UserId", "User is required.", user == null),
                ("BrokerId", "Broker server is required.", broker == null),
                ("PlanId", "Plan is required.", plan == null),
                ("PlanStageId", "Plan stage must be a stage of the plan.", plan != null && stage == null),
                ("Number", "Account number is required for an existing account.", !command.CreateNew && command.Number <= 0),
                ("Number", "Account number is already used on this broker server.", !command.CreateNew && broker != null && NumberUsed(broker.Id, command.Number, null)),
                ("InitialBalance", "Initial balance cannot be negative.", command.InitialBalance < 0));
            if (invalid != null)
                return invalid;

            var number = command.CreateNew ? Store.NextAccountNumber(broker.Id) : command.Number;
            var initialBalance = command.InitialBalance > 0 ? command.InitialBalance : (decimal)stage.InitialBalance;
            Store.AddTradeAccount(user.Id, broker.Id, plan.Id, stage.Id, command.Title?.Trim(), number, initialBalance);
            return Ok(new CreateTradeAccountResponse { SuccessMessage = $"Trade account {number} created successfully." });
        }

        [HttpPut, Authorize(Roles = "Admin")]
        public IActionResult UpdateTradeAccount([FromBody] UpdateTradeAccountCommand command)
        {
            var account = Store.FindTradeAccount(command.Id);
            if (account == null)
                return NotFound("Trade account");
            if (command.ConcurrencyStamp != account.ConcurrencyStamp)
                return Error(409, "The trade account was changed meanwhile.", "Reload it and make your changes again.");
            var user = Store.FindUser(command.UserId ?? string.Empty);
            var broker = Store.FindBrokerServer(command.BrokerId);
            var invalid = Invalid(
                ("UserId", "User is required.", user == null),
                ("BrokerId", "Broker server is required.", broker == null),
                ("Number", "Account number must be greater than 0.", command.Number <= 0),
                ("Number", "Account number is already used on this broker server.", broker != null && NumberUsed(broker.Id, command.Number, account)));
            if (invalid != null)
                return invalid;

            account.UserId = user.Id;
            account.BrokerId = broker.Id;
            account.Number = command.Number;
            account.ConcurrencyStamp = Guid.NewGuid().ToString();
            Push(account, null);
            return Ok("Trade account updated successfully.");
        }

        [HttpDelete, Authorize(Roles = "Admin")]
        public IActionResult DeleteTradeAccount(string id)
        {
            var account = Store.FindTradeAccount(id);
            if (account == null)
                return NotFound("Trade account");
            Store.TradeAccounts.Remove(account);
            return Ok("Trade account deleted successfully.");
        }

        /// <summary>
        /// The signed-in user's own accounts, to ask for a withdrawal from; every account for an
        /// admin, whose withdrawals page filters every trader's requests by them.
        /// </summary>
        [HttpGet]
        public IActionResult GetWithdrawalableAccounts() =>
            Ok(Store.TradeAccounts.Where(a => IsAdmin || a.UserId == CurrentUser?.Id).Select(Store.ToDropDown).ToList());

        /// <summary>
        /// The signed-in user's own accounts; every account when an admin asks for all.
        /// </summary>
        [HttpGet]
        public IActionResult GetTradeAccountsDropDown(bool includeAll) =>
            Ok(Store.TradeAccounts.Where(a => (includeAll && IsAdmin) || a.UserId == CurrentUser?.Id).Select(Store.ToDropDown).ToList());

        /// <summary>
        /// The account's balance and equity after each deal, from its opening on; for its owner
        /// and for an admin.
        /// </summary>
        [HttpGet]
        public IActionResult ChartData(string id)
        {
            var account = Store.FindTradeAccount(id);
            if (account == null || (!IsAdmin && account.UserId != CurrentUser?.Id))
                return NotFound("Trade account");
            return Ok(account.ChartPoints);
        }

        /// <summary>
        /// Stands in for the broker's trading server: records a closed deal with its profit (a
        /// loss when negative) on the account given by id, or by number (and broker server when
        /// the number is used on several), and pushes the account's new figures.
        /// </summary>
        [HttpPost, Authorize(Roles = "Admin")]
        public IActionResult PostDeal([FromBody] PostDealInput input)
        {
            var accounts = Store.TradeAccounts.Where(a => input.TradeAccountId != null
                ? a.Id == input.TradeAccountId
                : a.Number == input.Number && (input.BrokerId == null || a.BrokerId == input.BrokerId)).ToList();
            if (accounts.Count == 0)
                return NotFound("Trade account");
            if (accounts.Count > 1)
                return Error(400, "Several trade accounts have this number.", "Give the tradeAccountId or the brokerId too.");

            var account = accounts[0];
            var deal = Store.RecordDeal(account, input.Profit);
            Push(account, deal);
            return Ok(new { tradeAccountId = account.Id, account.Number, deal.Ticket, deal.Profit, account.Balance, account.Equity });
        }

        private bool NumberUsed(Guid brokerId, long number, TradeAccount except) =>
            Store.TradeAccounts.Any(a => a != except && a.BrokerId == brokerId && a.Number == number);

        /// <summary>
        /// Pushes the account's row to its subscribers; after a deal also its balance and equity,
        /// and the deal and the profit to the trade event subscribers of its number or of all.
        /// </summary>
        private void Push(TradeAccount account, TradeDeal deal)
        {
            var subscribers = hub.Clients.Group(DashboardHub.TradeAccountGroup(account.Id));
            _ = subscribers.SendAsync("ReceiveAccountEvent", Store.ToItem(account));
            if (deal == null)
                return;
            _ = subscribers.SendAsync("ReceiveEquityEvent", new EquityUpdateDto
            {
                accountNumber = account.Number, BrokerId = account.BrokerId, Balance = account.Balance, Equity = account.Equity
            });
            PushTradeSocket(account, "OnDealUpdate", new { account = account.Number, ticket = deal.Ticket, time = deal.Time, profit = deal.Profit, balance = deal.Balance, equity = deal.Equity });
            PushTradeSocket(account, "OnProfitUpdate", new { account = account.Number, profit = account.Equity - account.InitialBalance, balance = account.Balance, equity = account.Equity });
        }

        private void PushTradeSocket(TradeAccount account, string type, object message) =>
            _ = hub.Clients.Groups(DashboardHub.TradeSocketGroup(type, account.Number.ToString()), DashboardHub.TradeSocketGroup(type, "0"))
                .SendAsync("ReceiveTradeSocketNotification", type, JsonSerializer.Serialize(message));
    }

    /// <summary>
    /// A deal posted to the stand-in: the account (its id, or its number and, where needed, its
    /// broker server) and the deal's profit.
    /// </summary>
    public class PostDealInput
    {
        public Guid? TradeAccountId { get; set; }
        public long? Number { get; set; }
        public Guid? BrokerId { get; set; }
        public decimal Profit { get; set; }
    }
}
