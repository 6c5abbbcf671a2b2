/*
 * Renders a confirmation dialog for turning off two-step sign-in and, on confirmation, calls the
 * manage client's Disable2Fa and reacts to the result. BuildRenderTree lays out a title, an
 * informational alert with explanatory text, and two buttons wired to Cancel and
 * DisableAuthenticatorApp. Both handlers act through the cascaded MudDialogInstance, so the
 * component only works when hosted inside a MudBlazor dialog. Success closes the dialog with an Ok
 * result and shows the server's message. Failures go to the exception provider, and only a 401
 * also dismisses the dialog.
 */
using System.Net;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public class DisableTwoFactorAuthenticationDialog : ComponentBase
{
    /// <summary>
    /// SVG path markup, passed unchanged to the Icon parameter of the MudIcon in the title.
    /// </summary>
    private const string SettingsIcon = Icons.Material.Filled.SettingsApplications;

    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private Contracts.Consumers.IManageClient ManageClient { get; set; } = null!;
    
    /// <summary>
    /// Supplied by the enclosing dialog host. Calling Close or Cancel on it is how this component
    /// ends itself, and both handlers assume it is set.
    /// </summary>
    [CascadingParameter] MudDialogInstance MudDialog { get; set; } = null!;
    
    private async Task DisableAuthenticatorApp()
    {
        var disableTwoFactor = await ManageClient.Disable2Fa();
        if (disableTwoFactor.IsSuccessStatusCode)
        {
            // Closing before adding the snackbar still shows the message, because the snackbar
            // service lives outside the dialog. The caller receives an Ok result carrying
            // "success", and the early return keeps the error path from running.
            MudDialog.Close(DialogResult.Ok("success"));
            Snackbar.Add(disableTwoFactor.Payload, Severity.Success);
            return;
        }

        // Errors are always shown. For any status other than 401 the dialog stays open, so the
        // user can retry or cancel.
        SnackbarApiExceptionProvider.ShowErrors(disableTwoFactor.ApiErrorResponse);
        // A property pattern is false when ApiErrorResponse is null, so a failure without an error
        // body leaves the dialog open.
        if (disableTwoFactor.ApiErrorResponse is { Status: (int)HttpStatusCode.Unauthorized })
            MudDialog.Cancel();
    }

    private void Cancel() => MudDialog.Cancel();

    /// <summary>
    /// The sequence numbers are constants that increase in source order, and Blazor's diffing uses
    /// them to match frames between renders. Keep them unique when adding or moving elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(2);
            title.AddAttribute(3, "Typo", Typo.h6);
            title.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudIcon>(5);
                text.AddAttribute(6, "Icon", SettingsIcon);
                text.AddAttribute(7, "Class", "mr-3 mb-n1");
                text.CloseComponent();
                text.AddMarkupContent(8, "\n            ");
                text.AddContent(9, Resource.Disable_Two_Factor_Authentication);
            }));
            title.CloseComponent();
        }));
        builder.AddAttribute(10, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudAlert>(11);
            content.AddAttribute(12, "Severity", Severity.Info);
            content.AddAttribute(13, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(14, Resource.This_action_only_disables_2FA);
            }));
            content.CloseComponent();
            content.AddMarkupContent(15, "\n        ");
            content.OpenComponent<MudText>(16);
            content.AddAttribute(17, "Typo", Typo.body2);
            content.AddAttribute(18, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(19, Resource.Disabling_2FA_does_not_change_the_keys_used_in_authenticator_apps);
                text.AddContent(20, ". ");
                text.AddContent(21, Resource.If_you_wish_to_change_the_key_used_in_an_authenticator_app_you_should);
                text.AddContent(22, " ");
                text.AddContent(23, Resource.reset_your_authenticator_keys);
                text.AddContent(24, ".");
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(25, "DialogActions", (RenderFragment)(actions =>
        {
            // Both buttons float right, so this first one, Cancel, ends up rightmost, with the
            // Disable button to its left. The mr-3 class spaces them apart.
            actions.OpenComponent<MudButton>(26);
            actions.AddAttribute(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(28, "Color", Color.Default);
            actions.AddAttribute(29, "Style", "float:right");
            actions.AddAttribute(30, "Class", "mr-3");
            actions.AddAttribute(31, "Variant", Variant.Filled);
            actions.AddAttribute(32, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(33, Resource.Cancel);
            }));
            actions.CloseComponent();
            actions.AddMarkupContent(34, "\n        ");
            actions.OpenComponent<MudButton>(35);
            actions.AddAttribute(36, "ButtonType", ButtonType.Submit);
            actions.AddAttribute(37, "Style", "float:right");
            actions.AddAttribute(38, "Variant", Variant.Filled);
            actions.AddAttribute(39, "Color", Color.Error);
            // The callback is created with this component as its receiver, so the component
            // re-renders after the awaited server call finishes.
            actions.AddAttribute(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DisableAuthenticatorApp));
            actions.AddAttribute(41, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(42, Resource.Disable_2FA);
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
