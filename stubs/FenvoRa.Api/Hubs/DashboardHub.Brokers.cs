/*
 * The broker server page's live status: a connection subscribes to the servers it shows (each
 * list it loads adds its servers) and receives ReceiveBrokerEvent with a server's row when its
 * status changes, until it unsubscribes from them all.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Hubs
{
    public partial class DashboardHub
    {
        public static string BrokerGroup(Guid id) => $"broker-{id}";

        [Authorize(Roles = "Admin")]
        public async Task SubscribeToBrokerEvents(List<Guid> brokerIds)
        {
            if (!Context.Items.TryGetValue("brokers", out var items))
                Context.Items["brokers"] = items = new HashSet<Guid>();
            var subscribed = (HashSet<Guid>)items;
            foreach (var id in brokerIds ?? [])
                if (subscribed.Add(id))
                    await Groups.AddToGroupAsync(Context.ConnectionId, BrokerGroup(id));
        }

        public async Task UnsubscribeFromBrokerEvents()
        {
            if (Context.Items.Remove("brokers", out var subscribed))
                foreach (var id in (HashSet<Guid>)subscribed)
                    await Groups.RemoveFromGroupAsync(Context.ConnectionId, BrokerGroup(id));
        }
    }
}
