/*
 * Registers a new user; the server mails a confirmation link, and the user goes to the login page.
 */
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Register;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Account.Pages.Register;

public partial class Register
{
    [Inject]
    private IAccountsClient AccountsClient { get; set; } = null!;

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Has no [Inject], so it must hold an instance before a failed submit passes field errors to
    /// it.
    /// </summary>
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    /// <summary>
    /// The form edits this single command, and every submit posts it as it stands.
    /// </summary>
    private RegisterCommand RegisterCommand { get; } = new();

    private async Task SubmitAsync()
    {
        var response = await AccountsClient.Register(RegisterCommand);
        if (response.IsSuccessStatusCode)
        {
            // On success the payload is the server's message text. It is shown as a success
            // snackbar before the page leaves.
            Snackbar.Add(response.Payload, Severity.Success);
            // The path has no leading slash, so NavigationManager resolves it against the app's
            // base URI.
            NavigationManager.NavigateTo("account/login");
        }
        else
        {
            // On failure the field errors go onto the form first, then the same response is shown
            // as a snackbar.
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
