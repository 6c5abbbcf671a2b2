using FenvoRa.LordeLin.Contracts.Providers;
using FenvoRa.LordeLin.Contracts.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dashboard;

[Route("/admin/dashboard")]
public partial class AdminDashboard
{
    public HubConnection? adminHub { get; set; }
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
    protected bool IsDebug()
    {
#if DEBUG
        return true;
#endif
        return false;
    }
    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new BreadcrumbItem(AppResources.Resource.Home, href: "/"),
            new BreadcrumbItem("Admin Dashboard", href: "#", disabled: true)
        });

        adminHub = new HubConnectionBuilder()
            .WithUrl(UrlProvider.BaseHubApiUrl + "/Hubs/AdminHub", options =>
            {
                options.AccessTokenProvider = () => AccessTokenProvider.TryGetAccessToken();
            })
            .ConfigureLogging(logging => logging.SetMinimumLevel(LogLevel.Debug))
            .Build();
        adminHub.Closed += async (error) =>
        {
            adminHub = null;
            await InvokeAsync(StateHasChanged);
        };
        try
        {
            await adminHub.StartAsync();
            if (adminHub.State != HubConnectionState.Connected)
            {
                await adminHub.DisposeAsync();
                adminHub = null;
            }
        }
        catch (Exception ex)
        {
            SnackBar.Add(ex.Message, Severity.Error);
            await adminHub.DisposeAsync();
            adminHub = null;
        }

        _isLoading = false;

       await InvokeAsync(StateHasChanged);
    }

    public async ValueTask DisposeAsync()
    {
        if (adminHub is not null)
        {
            await adminHub.DisposeAsync();
            adminHub = null;
        }
    }

    [Inject]
    private ISnackbar SnackBar { get; set; }

    [Inject]
    private IUrlProvider UrlProvider { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IAccessTokenProvider AccessTokenProvider { get; set; }

    public bool _isLoading = true;
}
