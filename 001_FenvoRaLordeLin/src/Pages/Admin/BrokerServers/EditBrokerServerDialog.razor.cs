/*
 * Loads one broker server's editable fields when an id is given, binds them two-way to the form,
 * and sends them back as an update command after validation passes. BrokerServerForEditVm is the
 * state shared between the load, the markup and SubmitForm. The dialog closes after every submit,
 * but only a successful update carries an Ok result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Extensions;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.UpdateBrokerServer;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServerForEdit;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.BrokerServers;

public partial class EditBrokerServerDialog
{
    [CascadingParameter]
    MudDialogInstance MudDialog { get; set; }

    [Parameter]
    public string BrokerServerId { get; set; }
    [Inject]
    IBrokerServersClient BrokerServersClient { get; set; }
    [Inject]
    SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    
    /// <summary>
    /// Starts as an empty response so the form can bind before the load finishes, or when no load
    /// happens.
    /// </summary>
    GetBrokerServerForEditResponse BrokerServerForEditVm { get; set; } = new GetBrokerServerForEditResponse();
    
    EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        // With a blank id no request is made and the fields stay empty.
        if (!string.IsNullOrWhiteSpace(BrokerServerId))
        {
            var query = new GetBrokerServerForEditQuery()
            {
                Id = BrokerServerId
            };
            var response = await BrokerServersClient.GetBrokerServer(query);
            // A failed load shows no error, and the form keeps the empty model.
            if (response.IsSuccessStatusCode)
            {
                BrokerServerForEditVm = response.Payload;
            }
        }
    }
    async Task SubmitForm()
    {
        // Type and Status are not sent, so only these fields can change.
        var command = new UpdateBrokerServerCommand
        {
            Id = BrokerServerId,
            Title = BrokerServerForEditVm.Title,
            Login = BrokerServerForEditVm.Login,
            Password = BrokerServerForEditVm.Password,
            Address = BrokerServerForEditVm.Address,
        };

        var response = await BrokerServersClient.UpdateBrokerServer(command);
        if (response.IsSuccessStatusCode)
        {
            MudDialog.Close(DialogResult.Ok(true));
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            // Closes with no result after showing the errors, so unsaved edits are dropped.
            MudDialog.Close();
        }
    }
}
