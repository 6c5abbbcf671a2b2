/*
 * The Email tab: asks for a new address. The backend mails a link to it, and the address changes
 * once the link is followed (EmailChangeConfirmed).
 */
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangeEmail;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class ChangeEmail
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IManageClient ManageClient { get; set; } = null!;

    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    private ChangeEmailCommand ChangeEmailCommand { get; set; } = new();

    private async Task SubmitChangeEmail()
    {
        var response = await ManageClient.ChangeEmail(ChangeEmailCommand);
        if (response.IsSuccessStatusCode)
        {
            Snackbar.Add(response.Payload, Severity.Success);
        }
        else
        {
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
