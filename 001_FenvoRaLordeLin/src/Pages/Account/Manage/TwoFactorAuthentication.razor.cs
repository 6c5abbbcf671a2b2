/*
 * The Two Factor Authentication tab. While two-step sign-in is off it shows the authenticator key
 * and enables it with a code from the app, then shows the recovery codes (RecoveryCodesDialog).
 * While it is on, it opens ResetAuthenticatorDialog or DisableTwoFactorAuthenticationDialog; after
 * either one succeeds the tab loads its state again.
 */
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.EnableAuthenticator;
using FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetTwoFactorAuthentication;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class TwoFactorAuthentication
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IManageClient ManageClient { get; set; } = null!;

    /// <summary>
    /// Places the server's validation errors from EnableAuthenticator on the enable form's fields.
    /// </summary>
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    /// <summary>
    /// Null until the first load answers. Each successful load replaces it, and that is what
    /// switches the tab between its enabled and disabled states.
    /// </summary>
    private TwoFactorAuthenticationInfo TwoFactorAuthenticationInfo { get; set; }

    private EnableAuthenticatorCommand EnableAuthenticatorCommand { get; set; } = new();

    /// <summary>
    /// The first load. The enable path and both dialog paths end by loading again, so the tab
    /// follows the backend's state after a change.
    /// </summary>
    protected override async Task OnInitializedAsync() => await LoadTwoFactorAuthentication();

    private async Task LoadTwoFactorAuthentication()
    {
        var response = await ManageClient.GetTwoFactorAuthentication();
        if (response.IsSuccessStatusCode)
            TwoFactorAuthenticationInfo = response.Payload;
        else
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
    }

    private async Task EnableAuthenticator()
    {
        var response = await ManageClient.EnableAuthenticator(EnableAuthenticatorCommand);
        if (response.IsSuccessStatusCode)
        {
            // The form is reset before the dialog opens, so the used code does not stay in the
            // field.
            EnableAuthenticatorCommand = new();
            Snackbar.Add(response.Payload.StatusMessage, Severity.Success);
            // Waits only for the dialog to open, not for it to close, and then loads the state
            // again behind it.
            await DialogService.ShowAsync<RecoveryCodesDialog>(null,
                new DialogParameters<RecoveryCodesDialog> { { x => x.RecoveryCodes, response.Payload.RecoveryCodes } });
            await LoadTwoFactorAuthentication();
        }
        else
        {
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }

    private async Task ResetAuthenticator()
    {
        var dialog = await DialogService.ShowAsync<ResetAuthenticatorDialog>();
        // Loads again only when the dialog was not canceled. A canceled dialog changed nothing, so
        // the state shown stays.
        if (!(await dialog.Result).Canceled)
            await LoadTwoFactorAuthentication();
    }

    private async Task Disable2Fa()
    {
        var dialog = await DialogService.ShowAsync<DisableTwoFactorAuthenticationDialog>();
        if (!(await dialog.Result).Canceled)
            await LoadTwoFactorAuthentication();
    }
}
