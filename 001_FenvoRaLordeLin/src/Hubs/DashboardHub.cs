/*
 * Keeps one SignalR connection to the dashboard hub for the current subdomain and culture. Every
 * public method first resolves the URL, token and refresh services from a new scope, disposing the
 * one before. A connection
 * is built and started only when none exists or the last one is disconnected. Its token callback
 * uses the stored access token and falls back to a refresh. Events report initialization, start
 * and close, and closing disposes the connection so the next call builds a new one.
 */
using FenvoRa.LordeLin.Extensions;
using FenvoRa.LordeLin.Contracts.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;
using FenvoRa.LordeLin.Contracts.Services;
using System.Globalization;

namespace FenvoRa.LordeLin.Hubs
{
    public class DashboardHub : IDashboardHub
    {
        #region Constructor

        public DashboardHub(NavigationManager navigationManager, IServiceScopeFactory scopeFactory)
        {
            NavigationManager = navigationManager;
            ScopeFactory = scopeFactory;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Null until the first start; replaced by a new object on every restart.
        /// </summary>
        private HubConnection _hubConnection;
        private bool IsHubConnectionClosed = true;
        public event EventHandler<HubConnection> Connected;
        public event EventHandler<HubConnection> ConnectionInitialized;
        public event EventHandler<HubConnection> ConnectionClosed;
        private NavigationManager NavigationManager { get; }
        private IUrlProvider UrlProvider { get; set; }
        private IAccessTokenProvider AccessTokenProvider { get; set; }
        private IServiceScopeFactory ScopeFactory { get; }

        private IRefreshTokenService _refreshTokenService;
        private IServiceScope _serviceScope;
        #endregion

        #region Public methods

        /// <summary>
        /// Overwrites all three service fields on each call, so the token callback, which reads
        /// them when it runs, uses the services from the most recent call; the scope of the
        /// previous call is disposed.
        /// </summary>
        public void SetScopedServices()
        {
            IServiceScope serviceScope = ScopeFactory.CreateScope();
            _serviceScope?.Dispose();
            _serviceScope = serviceScope;
            UrlProvider = serviceScope.ServiceProvider.GetRequiredService<IUrlProvider>();
            AccessTokenProvider = serviceScope.ServiceProvider.GetRequiredService<IAccessTokenProvider>();
            _refreshTokenService = serviceScope.ServiceProvider.GetRequiredService<IRefreshTokenService>();
        }

        public async Task<HubConnection> HubConnection()
        {
            SetScopedServices();
            // A live or connecting connection is reused; only null or Disconnected leads to a
            // start.
            if (_hubConnection == null || _hubConnection.State == HubConnectionState.Disconnected)
            {
                await StartConnectionAsync();
            }

            return _hubConnection;
        }

        public async Task StartConnectionAsync()
        {
            SetScopedServices();
            if (_hubConnection == null || _hubConnection.State == HubConnectionState.Disconnected)
            {
                // Raised before the builder runs, so handlers get the previous connection or null,
                // not the new one.
                ConnectionInitialized?.Invoke(this, _hubConnection);
                // Subdomain and culture are fixed into the URL at build time, so a later culture
                // change takes effect only on a new connection.
                var subDomain = NavigationManager.GetSubDomain();

                _hubConnection = new HubConnectionBuilder()
                     .WithUrl($"{UrlProvider.BaseHubApiUrl}/Hubs/DashboardHub?Bp-Tenant={subDomain}&Accept-Language={CultureInfo.CurrentCulture}", options =>
                     {
                         // Runs on each connect attempt; a null stored token triggers one refresh,
                         // whose result is returned even when it is also null.
                         options.AccessTokenProvider = async () =>
                         {
                             var accessToken = await AccessTokenProvider.TryGetAccessToken();
                             if (accessToken == null)
                             {
                                 accessToken = await _refreshTokenService.TryRefreshToken();
                             }
                             return accessToken;
                         };

                     })
                      .AddMessagePackProtocol()
                      .Build();

                try
                {
                    // If the start throws, the exception reaches the caller, Connected does not
                    // fire and no Closed handler is attached.
                    await _hubConnection.StartAsync();

                    if (_hubConnection.State == HubConnectionState.Connected)
                    {
                        IsHubConnectionClosed = false;
                    }

                    // Fires after any start that did not throw, even when the state is not
                    // Connected.
                    Connected?.Invoke(this, _hubConnection);
                    _hubConnection.Closed += OnHubConnectionClosed;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        public async Task StopConnectionAsync()
        {
            SetScopedServices();
            // Only a Connected connection is stopped; connecting or reconnecting ones are left
            // untouched.
            if (_hubConnection != null && _hubConnection.State == HubConnectionState.Connected)
            {
                try
                {
                    // Closed is left to this method, so the connection is disposed and reported once.
                    _hubConnection.Closed -= OnHubConnectionClosed;
                    await _hubConnection.StopAsync();
                }
                finally
                {
                    // Runs even when StopAsync throws, so disposal and ConnectionClosed still
                    // happen before the error propagates.
                    await _hubConnection.DisposeAsync();
                    ConnectionClosed?.Invoke(this, _hubConnection);
                }
            }
        }

        /// <summary>
        /// SignalR calls this on close with the closing exception or null; the field keeps the
        /// disposed connection, and its Disconnected state makes the next HubConnection call start
        /// a new one.
        /// </summary>
        protected async Task OnHubConnectionClosed(Exception arg)
        {
            await _hubConnection.DisposeAsync();

            ConnectionClosed?.Invoke(this, _hubConnection);
        }
        #endregion
    }
}
