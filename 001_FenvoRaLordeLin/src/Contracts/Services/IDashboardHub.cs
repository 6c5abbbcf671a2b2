/*
 * The one dashboard hub connection of the app (see Hubs/DashboardHub).
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace FenvoRa.LordeLin.Contracts.Services;

public interface IDashboardHub
{
    event EventHandler<HubConnection> Connected;
    event EventHandler<HubConnection> ConnectionInitialized;
    event EventHandler<HubConnection> ConnectionClosed;

    void SetScopedServices();

    Task<HubConnection> HubConnection();

    Task StartConnectionAsync();

    Task StopConnectionAsync();
}
