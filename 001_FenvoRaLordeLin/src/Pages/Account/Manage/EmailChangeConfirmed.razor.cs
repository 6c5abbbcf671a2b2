/*
 * Builds a confirmation page by hand as a render tree, shown in the account layout: a heading,
 * then a paragraph with an inline link in the middle of its sentence. Clicking the link calls
 * RedirectToLogin, which uses the injected NavigationManager to move to the login route inside the
 * running app. The page is the target of the e-mail change link: it first confirms the change
 * with the link's user, address and code, and shows the text once the backend accepts them.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ConfirmEmailChange;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

[Layout(typeof(AccountLayout))]
[Route("/account/manage/EmailChangeConfirmed")]
public class EmailChangeConfirmed : ComponentBase
{
    [Parameter] public string ReturnUrl { get; set; }
    [Inject] private NavigationManager NavigationManager {get; set;}
    [Inject] private IManageClient ManageClient { get; set; }
    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [SupplyParameterFromQuery] public string UserId { get; set; }
    [SupplyParameterFromQuery] public string Email { get; set; }
    [SupplyParameterFromQuery] public string Code { get; set; }

    private bool Confirmed { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var response = await ManageClient.ConfirmEmailChange(new ConfirmEmailChangeCommand { UserId = UserId, Email = Email, Code = Code });
        if (response.IsSuccessStatusCode)
            Confirmed = true;
        else
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
    }

    private void RedirectToLogin()
    {
        // With replace false this page stays in the browser history, and with forceLoad false the
        // app is not reloaded; the relative path is resolved against the app's base URI.
        NavigationManager.NavigateTo("account/login", replace: false, forceLoad: false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Confirmed)
            return;

        // Sequence numbers are fixed literals so Blazor's diffing can match frames between
        // renders, and they must keep increasing within each builder.
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h4);
        builder.AddComponentParameter(2, "GutterBottom", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(title =>
        {
            title.AddContent(4, Resource.Email_Confirmed);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\n");

        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Typo", Typo.body2);
        builder.AddComponentParameter(8, "Style", "text-align:justify");
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
        {
            text.AddContent(10, Resource.Thank_you_for_confirming_your_email);
            text.AddContent(11, " ");
            text.AddContent(12, Resource.Click);
            text.AddContent(13, " ");
            text.OpenComponent<MudLink>(14);
            // This Href stops the anchor from navigating on its own, so only the OnClick callback
            // moves the user.
            text.AddComponentParameter(15, "Href", "javascript:void(0)");
            // Passing this as the receiver makes the component re-render after the handler runs.
            text.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RedirectToLogin));
            text.AddAttribute(17, "ChildContent", (RenderFragment)(link =>
            {
                link.AddContent(18, Resource.here);
            }));
            text.CloseComponent();
            text.AddContent(19, " ");
            text.AddContent(20, Resource.to_login);
            text.AddMarkupContent(21, ".\n");
        }));
        builder.CloseComponent();
    }
}
