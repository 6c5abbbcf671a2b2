/*
 * Backs a MudBlazor dialog that creates a broker server. The radio selection string is mapped to
 * the command's platform type, and submit sends the command through the injected client. On
 * success the dialog closes with an Ok(true) result; on failure the errors go to a snackbar and
 * the dialog closes without one.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.CreateBrokerServer;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.BrokerServers;

public partial class CreateBrokerServerDialog
{
    private CreateBrokerServerCommand createCommand { get; set; } = new();

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = null!;

    [Inject] private IBrokerServersClient BrokerServersClient { get; set; } = null!;
    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; } = null!;

    private string brokerType { get; set; }

    /// <summary>
    /// Re-maps brokerType to the command's type before sending; any value other than "MT4" or
    /// "MT5", including null, becomes the enum's default.
    /// </summary>
    private async Task SubmitForm()
    {
        // brokerType already set by MudRadioGroup binding
        createCommand.Type = brokerType == "MT4" ? TradingPlatformType.MT4 : brokerType == "MT5" ? TradingPlatformType.MT5 : default(TradingPlatformType);

        ApiResponseWrapper<CreateBrokerServerResponse> response = await BrokerServersClient.CreateBrokerServer(createCommand);

        if (response.IsSuccessStatusCode)
        {
            // Ok(true) lets the caller tell a created server from a cancelled or failed dialog.
            MudDialog.Close(DialogResult.Ok(true));
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            MudDialog.Close();
        }
    }

    /// <summary>
    /// Stores the raw selection and updates the command at once, so the type is set even before
    /// submit.
    /// </summary>
    private async Task onTypeValueChanged(string value)
    {
        brokerType = value;
        createCommand.Type = value == "MT4" ? TradingPlatformType.MT4 : value == "MT5" ? TradingPlatformType.MT5 : default(TradingPlatformType);
        await Task.CompletedTask;
    }
}
