using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public class ResetAuthenticatorDialog : ComponentBase
{
    private const string SettingsIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm7-7H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-1.75 9c0 .23-.02.46-.05.68l1.48 1.16c.13.11.17.3.08.45l-1.4 2.42c-.09.15-.27.21-.43.15l-1.74-.7c-.36.28-.76.51-1.18.69l-.26 1.85c-.03.17-.18.3-.35.3h-2.8c-.17 0-.32-.13-.35-.29l-.26-1.85c-.43-.18-.82-.41-1.18-.69l-1.74.7c-.16.06-.34 0-.43-.15l-1.4-2.42c-.09-.15-.05-.34.08-.45l1.48-1.16c-.03-.23-.05-.46-.05-.69 0-.23.02-.46.05-.68l-1.48-1.16c-.13-.11-.17-.3-.08-.45l1.4-2.42c.09-.15.27-.21.43-.15l1.74.7c.36-.28.76-.51 1.18-.69l.26-1.85c.03-.17.18-.3.35-.3h2.8c.17 0 .32.13.35.29l.26 1.85c.43.18.82.41 1.18.69l1.74-.7c.16-.06.34 0 .43.15l1.4 2.42c.09.15.05.34-.08.45l-1.48 1.16c.03.23.05.46.05.69z\"/>";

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

        if (!responseWrapper.IsSuccessStatusCode)
        {
            SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);
        }
    }

    private async Task ResetAuthenticatorApp()
    {
        var responseWrapper = await ManageClient.ResetAuthenticator();

        if (responseWrapper.IsSuccessStatusCode)
        {
            await AuthenticationService.ReAuthenticate(responseWrapper.Payload.AuthResponse);

            MudDialog.Close(DialogResult.Ok("success"));

            Snackbar.Add(responseWrapper.Payload.StatusMessage, Severity.Success);
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);

            if (responseWrapper.ApiErrorResponse?.Status == 401)
            {
                MudDialog.Cancel();
            }
        }
    }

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
