/*
 * Signs the user in with e-mail and password, and the authenticator's code when the account has
 * one, then goes to the page kept as the return URL, or home.
 */
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Account.Pages.Login;

public partial class Login
{
    [Inject]
    private IAuthenticationService AuthenticationService { get; set; } = null!;

    [Inject]
    private IReturnUrlProvider ReturnUrlProvider { get; set; } = null!;

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Has no [Inject], so it must hold an instance before a failed sign-in writes the server's
    /// field errors into it.
    /// </summary>
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    private LoginCommand LoginCommand { get; } = new();

    /// <summary>
    /// Stays false until a successful answer says the account needs a second factor. While it is
    /// true, submit returns without navigating, so the user stays on the page and the next submit
    /// posts the same LoginCommand again.
    /// </summary>
    private bool RequiresTwoFactor { get; set; }

    private async Task SubmitAsync()
    {
        var response = await AuthenticationService.Login(LoginCommand);
        // A failure returns early. RequiresTwoFactor keeps its previous value and no navigation
        // happens.
        if (!response.IsSuccessStatusCode)
        {
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            return;
        }

        RequiresTwoFactor = response.Payload.RequiresTwoFactor;
        if (RequiresTwoFactor)
            return;

        // The stored return URL is read and then removed, so it serves this one sign-in only. A
        // null or empty value falls back to the root "/".
        var returnUrl = await ReturnUrlProvider.GetReturnUrl();
        await ReturnUrlProvider.RemoveReturnUrl();
        NavigationManager.NavigateTo(string.IsNullOrEmpty(returnUrl) ? "/" : returnUrl);
    }
}
