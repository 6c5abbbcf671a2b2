/*
 * Live trade-account events. A connection subscribes to the accounts it shows (an admin to any,
 * anyone else to their own; each list it loads adds its accounts) and receives ReceiveAccountEvent
 * with an account's row and ReceiveEquityEvent with its balance and equity when they change, until
 * it unsubscribes from them all. The socket debug page subscribes to one type of trade event
 * ("OnDealUpdate", "OnPositionUpdate", "OnProfitUpdate") of one account number, or of every
 * account with "0", and receives ReceiveTradeSocketNotification(type, message).
 */
using FenvoRa.Api.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Hubs
{
    public partial class DashboardHub
    {
        public static string TradeAccountGroup(Guid id) => $"trade-account-{id}";

        public static string TradeSocketGroup(string type, string accountNumber) => $"trade-socket-{type}-{accountNumber}";

        public async Task SubscribeTradeAccountEvents(List<string> accountIds)
        {
            var store = Context.GetHttpContext().RequestServices.GetRequiredService<Store>();
            var isAdmin = Context.User.IsInRole("Admin");
            var userId = Context.User.FindFirst("Sub")?.Value;
            List<Guid> allowed;
            await store.Gate.WaitAsync();
            try
            {
                allowed = (accountIds ?? []).Select(store.FindTradeAccount)
                    .Where(a => a != null && (isAdmin || a.UserId.ToString() == userId)).Select(a => a.Id).ToList();
            }
            finally
            {
                store.Gate.Release();
            }

            if (!Context.Items.TryGetValue("tradeAccounts", out var items))
                Context.Items["tradeAccounts"] = items = new HashSet<Guid>();
            var subscribed = (HashSet<Guid>)items;
            foreach (var id in allowed)
                if (subscribed.Add(id))
                    await Groups.AddToGroupAsync(Context.ConnectionId, TradeAccountGroup(id));
        }

        public async Task UnsubscribeTradeAccountEvents()
        {
            if (Context.Items.Remove("tradeAccounts", out var subscribed))
                foreach (var id in (HashSet<Guid>)subscribed)
                    await Groups.RemoveFromGroupAsync(Context.ConnectionId, TradeAccountGroup(id));
        }

        [Authorize(Roles = "Admin")]
        public async Task SubscribeTradeSocketEvents(string type, string accountNumber)
        {
            if (!Context.Items.TryGetValue("tradeSockets", out var items))
                Context.Items["tradeSockets"] = items = new HashSet<string>();
            var group = TradeSocketGroup(type, string.IsNullOrWhiteSpace(accountNumber) ? "0" : accountNumber.Trim());
            if (((HashSet<string>)items).Add(group))
                await Groups.AddToGroupAsync(Context.ConnectionId, group);
        }

        public async Task UnsubscribeTradeSocketEvents()
        {
            if (Context.Items.Remove("tradeSockets", out var subscribed))
                foreach (var group in (HashSet<string>)subscribed)
                    await Groups.RemoveFromGroupAsync(Context.ConnectionId, group);
        }
    }
}
