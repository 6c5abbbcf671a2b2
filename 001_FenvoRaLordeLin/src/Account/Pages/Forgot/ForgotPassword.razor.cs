/*
 * Asks the server to mail a password-reset link, then shows the forgot-password confirmation.
 */
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ForgotPassword;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Account.Pages.Forgot;

public partial class ForgotPassword
{
    /// <summary>
    /// Resolved by Blazor's dependency injection when the page is created; the null! initialiser
    /// only keeps the compiler quiet until then.
    /// </summary>
    [Inject]
    private IAccountsClient AccountsClient { get; set; } = null!;

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Has no [Inject], so it must already hold an instance before a failed submit reaches it. The
    /// failure branch writes the server's field errors into it.
    /// </summary>
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    /// <summary>
    /// This one command lives as long as the page does. The form edits it and every submit posts
    /// this same object, so a retry after a failure resends whatever the user has changed.
    /// </summary>
    private ForgotPasswordCommand ForgotPasswordCommand { get; } = new();

    private async Task SubmitAsync()
    {
        var response = await AccountsClient.ForgotPassword(ForgotPasswordCommand);
        // Only a success status leaves the page. Any other status keeps the user on the form with
        // the errors shown.
        if (response.IsSuccessStatusCode)
        {
            NavigationManager.NavigateTo("/account/ForgotPasswordConfirmation");
        }
        else
        {
            // Field errors go onto the form first. The same error response then appears again as a
            // snackbar.
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
