/*
 * Sets a new password with the code of the mailed reset link, then shows the reset confirmation.
 */
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ResetPassword;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Account.Pages.Forgot;

public partial class ResetPassword
{
    [Inject]
    private IAccountsClient AccountsClient { get; set; } = null!;

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Filled from the page's query string, so a query value Code=abc sets it to abc. If the query
    /// has no Code, it stays null.
    /// </summary>
    [SupplyParameterFromQuery]
    public string Code { get; set; }

    /// <summary>
    /// Has no [Inject], so it must hold an instance before a failed submit uses it to show the
    /// server's field errors.
    /// </summary>
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    /// <summary>
    /// Posted again on each submit, so changes made after a failure are resent.
    /// </summary>
    private ResetPasswordCommand ResetPasswordCommand { get; } = new();

    private async Task SubmitAsync()
    {
        // The code is copied on every submit rather than when the page loads. The posted command
        // therefore always carries the current query value, and a missing code is sent as null.
        ResetPasswordCommand.Code = Code;
        var response = await AccountsClient.ResetPassword(ResetPasswordCommand);
        // Only success navigates away. Any other status leaves the form open with the errors on it
        // and in a snackbar.
        if (response.IsSuccessStatusCode)
        {
            NavigationManager.NavigateTo("/account/ResetPasswordConfirmation");
        }
        else
        {
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
