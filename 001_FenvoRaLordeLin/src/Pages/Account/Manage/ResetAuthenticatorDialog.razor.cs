/*
 * Renders a confirmation dialog that warns the user before their two-factor authenticator key is
 * reset, with Cancel and Reset buttons. On initialization it requests the current user and shows
 * any API errors as snackbars, and the dialog stays open either way. Pressing Reset calls the
 * manage client. On success, the returned authentication response is applied through the
 * authentication service, the dialog closes with an Ok result and the server's status message is
 * shown. On failure, the errors are shown and the dialog is cancelled only for an Unauthorized
 * status, so other failures keep it open for another attempt.
 */
using System.Net;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public class ResetAuthenticatorDialog : ComponentBase
{
    private const string SettingsIcon = Icons.Material.Filled.SettingsApplications;

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IManageClient ManageClient { get; set; }

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; }

    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var responseWrapper = await ManageClient.GetUser();

        // A failed lookup only reports errors; the Reset button stays usable regardless.
        if (!responseWrapper.IsSuccessStatusCode)
        {
            SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);
        }
    }

    /// <summary>
    /// Handler for the Reset button; it is wrapped in an EventCallback, so the component re-renders
    /// once it completes.
    /// </summary>
    private async Task ResetAuthenticatorApp()
    {
        var responseWrapper = await ManageClient.ResetAuthenticator();

        if (responseWrapper.IsSuccessStatusCode)
        {
            // This is awaited before the dialog closes, so the refreshed authentication state is
            // in place before the caller awaiting the dialog result resumes.
            await AuthenticationService.ReAuthenticate(responseWrapper.Payload.AuthResponse);

            // The Ok result carries the string "success", which lets callers tell it apart from
            // the cancelled result that Cancel and the Unauthorized path produce.
            MudDialog.Close(DialogResult.Ok("success"));

            // The message text comes from the server payload rather than from local resources.
            Snackbar.Add(responseWrapper.Payload.StatusMessage, Severity.Success);
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);

            // With the null-conditional, a missing error body compares as not equal to 401, so the
            // dialog stays open. Only a 401 status dismisses it, as cancelled.
            if (responseWrapper.ApiErrorResponse?.Status == (int)HttpStatusCode.Unauthorized)
            {
                MudDialog.Cancel();
            }
        }
    }

    /// <summary>
    /// Cancels the dialog, giving the caller a cancelled result instead of data.
    /// </summary>
    private void Cancel() => MudDialog.Cancel();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<MudText>(2);
            titleBuilder.AddComponentParameter(3, "Typo", Typo.h6);
            titleBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.OpenComponent<MudIcon>(5);
                textBuilder.AddComponentParameter(6, "Icon", SettingsIcon);
                textBuilder.AddComponentParameter(7, "Class", "mr-3 mb-n1");
                textBuilder.CloseComponent();
                textBuilder.AddMarkupContent(8, "\n            ");
                textBuilder.AddContent(9, Resource.Reset_2FA_App);
            }));
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(10, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudAlert>(11);
            contentBuilder.AddComponentParameter(12, "Severity", Severity.Warning);
            contentBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(alertBuilder =>
            {
                alertBuilder.AddContent(14, Resource.If_you_reset_your_authenticator_key_your_authenticator_app_will_not_work_until_you_reconfigure_it);
            }));
            contentBuilder.CloseComponent();
            contentBuilder.AddMarkupContent(15, "\n        ");
            contentBuilder.OpenComponent<MudText>(16);
            contentBuilder.AddComponentParameter(17, "Typo", Typo.body2);
            contentBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.AddContent(19, Resource.This_process_disables_2FA_until_you_verify_your_authenticator_app);
            }));
            contentBuilder.CloseComponent();
            contentBuilder.AddMarkupContent(20, "\n        ");
            contentBuilder.OpenComponent<MudText>(21);
            contentBuilder.AddComponentParameter(22, "Typo", Typo.body2);
            contentBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.AddContent(24, Resource.If_you_do_not_complete_your_authenticator_app_configuration_you_may_lose_access_to_your_account);
            }));
            contentBuilder.CloseComponent();
        }));
        builder.AddAttribute(25, "DialogActions", (RenderFragment)(actionsBuilder =>
        {
            // Both buttons float right. Cancel is emitted first and carries a right margin, so in
            // the layout it sits to the right of Reset, with a gap between them.
            actionsBuilder.OpenComponent<MudButton>(26);
            actionsBuilder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actionsBuilder.AddComponentParameter(28, "Color", Color.Default);
            actionsBuilder.AddComponentParameter(29, "Style", "float:right");
            actionsBuilder.AddComponentParameter(30, "Class", "mr-3");
            actionsBuilder.AddComponentParameter(31, "Variant", Variant.Filled);
            actionsBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(33, Resource.Cancel);
            }));
            actionsBuilder.CloseComponent();
            actionsBuilder.AddMarkupContent(34, "\n        ");
            actionsBuilder.OpenComponent<MudButton>(35);
            actionsBuilder.AddComponentParameter(36, "ButtonType", ButtonType.Submit);
            actionsBuilder.AddComponentParameter(37, "Style", "float:right");
            actionsBuilder.AddComponentParameter(38, "Variant", Variant.Filled);
            actionsBuilder.AddComponentParameter(39, "Color", Color.Error);
            // Reset uses the error color to mark the destructive step. Its click runs
            // ResetAuthenticatorApp; the submit type has no form here to act on.
            actionsBuilder.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetAuthenticatorApp));
            actionsBuilder.AddAttribute(41, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(42, Resource.Reset_Authenticator_App);
            }));
            actionsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
