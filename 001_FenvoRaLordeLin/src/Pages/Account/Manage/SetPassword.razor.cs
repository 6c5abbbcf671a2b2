/*
 * The password tab of a user who has none (claim HasPassword "false"): a first password, typed
 * twice. Once it is set the tokens are renewed, so the HasPassword claim turns true and the
 * account page shows Change Password instead.
 */
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.SetPassword;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class SetPassword
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IManageClient ManageClient { get; set; } = null!;

    [Inject]
    private IRefreshTokenService RefreshTokenService { get; set; } = null!;

    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    private SetPasswordCommand SetPasswordCommand { get; set; } = new();

    private async Task SubmitSetPassword()
    {
        var response = await ManageClient.SetPassword(SetPasswordCommand);
        if (response.IsSuccessStatusCode)
        {
            Snackbar.Add(response.Payload, Severity.Success);
            await RefreshTokenService.TryRefreshToken();
        }
        else
        {
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
