/*
 * The Danger Zone tab: deletes the signed-in user's account once the user confirms, then signs
 * out and goes to the login page.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared.Dialogs;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class DangerZone
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IManageClient ManageClient { get; set; } = null!;

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Deletes only after the confirmation dialog closes without being canceled. A canceled dialog
    /// returns before the backend is called.
    /// </summary>
    private async Task DeleteAccount()
    {
        var dialog = await DialogService.ShowAsync<GenericDialog>(Resource.Delete_Account, new DialogParameters<GenericDialog>
        {
            { x => x.ContentText, Resource.Are_you_sure_you_want_to_delete_your_account_permanently },
            { x => x.ButtonText, Resource.Yes_delete_it },
            { x => x.Color, Color.Error }
        });
        if ((await dialog.Result).Canceled)
            return;

        var response = await ManageClient.DeleteAccount();
        if (response.IsSuccessStatusCode)
        {
            // The account is gone on the backend at this point. The session is ended with Logout
            // before the app moves to the login page, so that page opens signed out.
            Snackbar.Add(response.Payload, Severity.Success);
            await AuthenticationService.Logout();
            NavigationManager.NavigateTo("/account/login");
        }
        else
        {
            // On failure the user stays signed in and on this tab, and the errors are shown.
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
