/*
 * Polls a configured health URL and covers the UI with a modal dialog while the server cannot be
 * reached. The first check runs one second after initialization, and a 15-second timer then
 * repeats it. A non-200 response or an exception opens OfflineDialog once; a later 200 closes that
 * dialog and fully reloads the page. The _disposed flag, set by Dispose, stops setup if the
 * component goes away during its awaits.
 */
using Flurl.Http;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;

using MudBlazor;

using System;
using System.Threading.Tasks;
using System.Timers;

namespace FenvoRa.LordeLin.Shared.Updates;

public partial class OfflineDetector : ComponentBase, IDisposable
{
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IDialogService Dialog { get; set; } = null!;
    [Inject] private IConfiguration Configuration { get; set; } = null!;
    private string status = "Checking Server status...";

    private System.Timers.Timer? checkApiHealthTimer;
    private bool _disposed;

    /// <summary>
    /// Non-null only while a dialog opened here is showing, so repeated failures do not stack
    /// dialogs.
    /// </summary>
    private IDialogReference? _offlineDialog;
    /// <summary>
    /// Backdrop clicks, the close button and Escape are all disabled, so only a successful check
    /// can close the offline dialog.
    /// </summary>
    DialogOptions disableBackdropClick = new()
    {
        BackdropClick = false,
        CloseButton = false,
        CloseOnEscapeKey = false,
        BackgroundClass = "background-blur"
    };

    protected override async Task OnInitializedAsync()
    {
        await Task.Delay(1000);
        // Dispose may run during the delay; without this check a timer would be started after
        // disposal and never disposed.
        if (_disposed)
            return;
        await CheckApiHealth();
        if (_disposed)
            return;

        checkApiHealthTimer = new(15000);
        checkApiHealthTimer.Elapsed += async (sender, args) =>
        {
            await CheckApiHealth();
        };
        checkApiHealthTimer.Start();

        base.OnInitialized();
    }

    private async Task CheckApiHealth()
    {
        string? checkApiHealthUrl = Configuration.GetValue<string>("ApiHealth");

        // Without an ApiHealth setting, every check returns at once and no dialog ever appears.
        if (checkApiHealthUrl is null)
            return;

        try
        {
            var response = await checkApiHealthUrl.GetAsync();
            
            if(response.StatusCode == 200)
            {
                status = "API is Working fine";

                if (_offlineDialog is not null)
                {
                    _offlineDialog.Close();
                    _offlineDialog = null;

                    // Reloading the current address from the server restarts the app after
                    // recovery; the return skips re-rendering a page that is being replaced.
                    NavigationManager.NavigateTo(NavigationManager.Uri, forceLoad: true);
                    return;
                }
            }
            else
            {
                if (_offlineDialog is null)
                    _offlineDialog = Dialog.Show<OfflineDialog>("Offline", disableBackdropClick);
            }
        }
        catch (Exception ex)
        {
            status = $"Failed to check API status: {ex.Message}";

            if (_offlineDialog is null)
                _offlineDialog = Dialog.Show<OfflineDialog>("Offline", disableBackdropClick);
        }

        // The timer raises Elapsed on a pool thread, so the render request is sent through
        // InvokeAsync.
        await InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        _disposed = true;
        checkApiHealthTimer?.Dispose();
    }
}
