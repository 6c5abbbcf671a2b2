/*
 * Edit form for a plan stage. On init it loads the broker server options, turns the stage's
 * numeric broker type into an "MT4"/"MT5" label and preselects the server whose GuidId matches
 * DefaultBrokerId. Submitting needs a selected server, copies its GuidId into the DTO and sends
 * the update. Failed calls show their API errors through the snackbar provider.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.PlanStages;

public partial class EditPlanStage : ComponentBase
{
    public bool _loading = true;
    [Parameter]
    public CreateOrEditPlanStageDto EditStageDto { get; set; }
    List<DropDownDTO> BrokerServers;

    [Inject]
    private IPlanStageClient PlanStageClient { get; set; }

    [Inject]
    private ISnackbar snackbar { get; set; }
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }
    private DropDownDTO selectedBrokerServer;
    private string brokerType { get; set; }
    protected override async Task OnInitializedAsync()
    {
        var response = await PlanStageClient.GetBrokerServers();
        if (response.IsSuccessStatusCode)
        {
            BrokerServers = response.Payload;
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }

        // Any broker type value other than MT4 or MT5 leaves the label null, so no type appears
        // selected.
        this.brokerType = EditStageDto.BrokerType == (int)BrokerType.MT4 ? "MT4"
                            : EditStageDto.BrokerType == (int)BrokerType.MT5 ? "MT5"
                            : null;
        // If loading failed, BrokerServers is still null, so the null-conditional leaves nothing
        // selected and SubmitForm will refuse to submit.
        this.selectedBrokerServer = this.BrokerServers?.FirstOrDefault(x => x.GuidId == EditStageDto.DefaultBrokerId);
        _loading = false;
    }

    private async Task SubmitForm()
    {
        if (this.selectedBrokerServer == null)
        {
            snackbar.Add("Please select a default broker server", Severity.Error);
            return;
        }

        // The selected server's GuidId goes into the DTO only here, just before the update call.
        EditStageDto.DefaultBrokerId = selectedBrokerServer.GuidId;
        var result = await PlanStageClient.UpdatePlanStage(EditStageDto);

        if (!result.IsSuccessStatusCode)
        {
            SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
        }
    }

    private async Task<IEnumerable<DropDownDTO>> SearchBrokerServer(string value, CancellationToken cancellationToken)
    {
        await Task.Delay(5);
        // Null or empty search text returns the full list, which is null if loading failed.
        if (string.IsNullOrEmpty(value))
            return this.BrokerServers;
        // Case-insensitive substring match, so "lon" matches "London-02".
        return this.BrokerServers?.Where(x => x.Text.Contains(value, StringComparison.InvariantCultureIgnoreCase));
    }

    private async Task onTypeValueChanged(string value)
    {
        brokerType = value;
        // Any label other than "MT4" or "MT5" stores 0.
        EditStageDto.BrokerType = value == "MT4" ? (int)BrokerType.MT4
                                               : value == "MT5" ? (int)BrokerType.MT5
                                               : 0;   //< Fallback
        await Task.CompletedTask;
    }
}
