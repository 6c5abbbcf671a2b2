/*
 * Broker servers: the admin's list (paged, sorted, searched), create, read to edit, update and
 * delete. Creating or editing a server links it anew to its trading server: it shows Connecting,
 * and a moment later Connected; each change is pushed to the pages subscribed to the server.
 */
using FenvoRa.Api.Data;
using FenvoRa.Api.Hubs;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.CreateBrokerServer;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.UpdateBrokerServer;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServerForEdit;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class BrokerServersController(Store store, IHubContext<DashboardHub> hub) : ApiControllerBase(store)
    {
        /// <summary>
        /// How long the stand-in's trading server takes to accept a link.
        /// </summary>
        public static TimeSpan LinkDelay { get; set; } = TimeSpan.FromSeconds(1.5);

        [HttpPost]
        public IActionResult GetBrokerServers([FromBody] GetBrokerServersQuery query) => Ok(new GetBrokerServersResponse
        {
            BrokerServers = SortedPage.Of(Store.BrokerServers.Select(b => b.ToItem()), query.SearchText,
                b => [b.Title, b.Login, b.Address, b.Type.ToString(), b.Status.ToString()],
                query.SortBy, query.PageNumber, query.RowsPerPage)
        });

        [HttpPost]
        public IActionResult GetBrokerServer([FromBody] GetBrokerServerForEditQuery query)
        {
            var server = Store.FindBrokerServer(query.Id);
            if (server == null)
                return NotFound("Broker server");
            return Ok(new GetBrokerServerForEditResponse
            {
                Title = server.Title, Address = server.Address, Login = server.Login, Password = server.Password,
                Type = (int)server.Type, Status = server.Status
            });
        }

        [HttpPost]
        public IActionResult CreateBrokerServer([FromBody] CreateBrokerServerCommand command)
        {
            var invalid = Invalid(
                ("Title", "Title is required.", string.IsNullOrWhiteSpace(command.Title)),
                ("Type", "Platform type must be MT4 or MT5.", !Enum.IsDefined(command.Type)),
                ("Address", "IP address is required.", string.IsNullOrWhiteSpace(command.Address)),
                ("Login", "Login is required.", string.IsNullOrWhiteSpace(command.Login)),
                ("Password", "Password is required.", string.IsNullOrWhiteSpace(command.Password)));
            if (invalid != null)
                return invalid;

            var server = new BrokerServer
            {
                Title = command.Title.Trim(), Type = (BrokerType)(int)command.Type, Address = command.Address.Trim(),
                Login = command.Login.Trim(), Password = command.Password
            };
            Store.BrokerServers.Add(server);
            Relink(server);
            return Ok(new CreateBrokerServerResponse());
        }

        [HttpPut]
        public IActionResult UpdateBrokerServer([FromBody] UpdateBrokerServerCommand command)
        {
            var server = Store.FindBrokerServer(command.Id);
            if (server == null)
                return NotFound("Broker server");
            var invalid = Invalid(
                ("Title", "Title is required.", string.IsNullOrWhiteSpace(command.Title)),
                ("Address", "IP address is required.", string.IsNullOrWhiteSpace(command.Address)),
                ("Login", "Login is required.", string.IsNullOrWhiteSpace(command.Login)),
                ("Password", "Password is required.", string.IsNullOrWhiteSpace(command.Password)));
            if (invalid != null)
                return invalid;

            server.Title = command.Title.Trim();
            server.Address = command.Address.Trim();
            server.Login = command.Login.Trim();
            server.Password = command.Password;
            Relink(server);
            return Ok("Broker server updated successfully.");
        }

        [HttpDelete]
        public IActionResult DeleteBrokerServer(string id)
        {
            var server = Store.FindBrokerServer(id);
            if (server == null)
                return NotFound("Broker server");
            Store.BrokerServers.Remove(server);
            return Ok("Broker server deleted successfully.");
        }

        /// <summary>
        /// Sets the server Connecting and pushes that; after LinkDelay, unless a newer link or a
        /// delete came first, sets it Connected and pushes that.
        /// </summary>
        private void Relink(BrokerServer server)
        {
            var link = ++server.Link;
            server.Status = BrokerServerStatus.Connecting;
            Push(server);
            var store = Store;
            _ = Task.Run(async () =>
            {
                await Task.Delay(LinkDelay);
                await store.Gate.WaitAsync();
                try
                {
                    if (!store.BrokerServers.Contains(server) || server.Link != link)
                        return;
                    server.Status = BrokerServerStatus.Connected;
                    Push(server);
                }
                finally
                {
                    store.Gate.Release();
                }
            });
        }

        private void Push(BrokerServer server) =>
            _ = hub.Clients.Group(DashboardHub.BrokerGroup(server.Id)).SendAsync("ReceiveBrokerEvent", server.ToItem());
    }
}
