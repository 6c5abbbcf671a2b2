/*
 * The dashboard hub the client keeps open while signed in (MessagePack). Pages subscribe to the
 * events of an area by joining its group; controllers push to those groups.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Hubs
{
    [Authorize]
    public partial class DashboardHub : Hub
    {
        /// <summary>
        /// Greets the new connection once the client has had a moment to attach its handlers,
        /// which it does only after the connection has started.
        /// </summary>
        public override Task OnConnectedAsync()
        {
            var hubContext = Context.GetHttpContext().RequestServices.GetRequiredService<IHubContext<DashboardHub>>();
            var connectionId = Context.ConnectionId;
            var message = $"Welcome, {Context.User?.FindFirst("FullName")?.Value}";
            _ = Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(_ => hubContext.Clients.Client(connectionId).SendAsync("SnackBar", message));
            return base.OnConnectedAsync();
        }
    }
}
