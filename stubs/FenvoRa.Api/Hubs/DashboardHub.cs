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
    }
}
