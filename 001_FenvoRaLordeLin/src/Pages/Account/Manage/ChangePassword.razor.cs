/*
 * The password tab of a user who has a password: the current one and the new one, typed twice.
 * The form is emptied once the backend accepts the change.
 */
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangePassword;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class ChangePassword
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IManageClient ManageClient { get; set; } = null!;

    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    private ChangePasswordCommand ChangePasswordCommand { get; set; } = new();

    private async Task SubmitChangePassword()
    {
        var response = await ManageClient.ChangePassword(ChangePasswordCommand);
        if (response.IsSuccessStatusCode)
        {
            ChangePasswordCommand = new();
            Snackbar.Add(response.Payload, Severity.Success);
        }
        else
        {
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
