/*
 * Renders the page at /account/EmailConfirmed inside AccountLayout. It first sends the user id and
 * code of the mailed link to the server; once the server confirms, it shows a heading with the localized
 * confirmation text, then a justified paragraph that thanks the user and embeds a "here" link. The
 * link's href does nothing, so clicking it reaches the sign-in page only through the OnClick
 * callback, which calls RedirectToLogin.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ConfirmEmail;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Account;

[Layout(typeof(AccountLayout))]
[Route("/account/EmailConfirmed")]
public class EmailConfirmed : ComponentBase
{
    [Parameter]
    public string ReturnUrl { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    [SupplyParameterFromQuery]
    public string UserId { get; set; }

    [SupplyParameterFromQuery]
    public string Code { get; set; }

    [Inject] private IAccountsClient AccountsClient { get; set; }

    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    /// <summary>
    /// Set once the server accepted the link's code; the text shows only then.
    /// </summary>
    private bool Confirmed { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var response = await AccountsClient.ConfirmEmail(new ConfirmEmailCommand { UserId = UserId, Code = Code });
        if (response.IsSuccessStatusCode)
            Confirmed = true;
        else
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
    }

    void RedirectToLogin()
    {
        // The path has no leading slash, so NavigationManager resolves it against the app's base
        // URI, not the current page's address.
        NavigationManager.NavigateTo($"account/login");
    }
    /// <summary>
    /// Each Open call is closed by a matching Close. The fixed sequence numbers let the renderer
    /// match nodes between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Confirmed)
            return;
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h4);
        builder.AddComponentParameter(2, "GutterBottom", true);
        // ChildContent is a RenderFragment, so the resource text renders inside the MudText
        // heading, not after it.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)((title) => {
            title.AddContent(4, Resource.Email_Confirmed);
        }
        ));
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\n");
        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Typo", Typo.body2);
        builder.AddComponentParameter(8, "Style", "text-align:justify");
        builder.AddAttribute(9, "ChildContent", (RenderFragment)((text) => {
            text.AddContent(10, Resource.Thank_you_for_confirming_your_email);
            // Each AddContent emits its own text node with no separator, so these single spaces
            // keep the localized words apart; without them the paragraph would read like
            // "Clickhere".
            text.AddContent(11, " ");
            text.AddContent(12, Resource.Click);
            text.AddContent(13, " ");
            text.OpenComponent<MudLink>(14);
            // This href stops the anchor from navigating the browser, so only the OnClick handler
            // acts.
            text.AddComponentParameter(15, "Href", "javascript:void(0)");
            // The callback is created with this component as receiver, so ComponentBase re-renders
            // the page after RedirectToLogin runs.
            text.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RedirectToLogin));
            text.AddAttribute(17, "ChildContent", (RenderFragment)((link) => {
                link.AddContent(18, Resource.here);
            }
            ));
            text.CloseComponent();
            text.AddContent(19, " ");
            text.AddContent(20, Resource.to_login);
        }
        ));
        builder.CloseComponent();
    }
}
