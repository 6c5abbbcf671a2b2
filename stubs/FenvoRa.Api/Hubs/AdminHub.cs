/*
 * The admin dashboard's hub (JSON): the overview figures and the performance and advancement
 * lists it asks for.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Hubs
{
    [Authorize]
    public partial class AdminHub : Hub
    {
    }
}
