/*
 * Renders the page at /account/EmailConfirmed inside AccountLayout. It first sends the user id and
 * code of the mailed link to the server; once the server confirms, it shows a heading with the localized
 * confirmation text, then a justified paragraph that thanks the user and embeds a "here" link. The
 * link's href does nothing, so clicking it reaches the sign-in page only through the OnClick
 * callback, which calls RedirectToLogin.
 */
namespace FenvoRa.LordeLin.Pages.Account;

[Microsoft.AspNetCore.Components.Layout(typeof(FenvoRa.LordeLin.Shared.AccountLayout))]
[Microsoft.AspNetCore.Components.Route("/account/EmailConfirmed")]
public class EmailConfirmed : Microsoft.AspNetCore.Components.ComponentBase
{
    [global::Microsoft.AspNetCore.Components.ParameterAttribute()]
    public string ReturnUrl { get; set; }

    [global::Microsoft.AspNetCore.Components.InjectAttribute()] private global::Microsoft.AspNetCore.Components.NavigationManager NavigationManager { get; set; }

    [global::Microsoft.AspNetCore.Components.SupplyParameterFromQuery]
    public string UserId { get; set; }

    [global::Microsoft.AspNetCore.Components.SupplyParameterFromQuery]
    public string Code { get; set; }

    [global::Microsoft.AspNetCore.Components.InjectAttribute()] private global::FenvoRa.LordeLin.Contracts.Consumers.IAccountsClient AccountsClient { get; set; }

    [global::Microsoft.AspNetCore.Components.InjectAttribute()] private global::FenvoRa.LordeLin.Providers.SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    /// <summary>
    /// Set once the server accepted the link's code; the text shows only then.
    /// </summary>
    private bool Confirmed { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var response = await AccountsClient.ConfirmEmail(new global::FenvoRa.LordeLin.Features.Identity.Account.Commands.ConfirmEmail.ConfirmEmailCommand { UserId = UserId, Code = Code });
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
    #pragma warning disable 1998
    /// <summary>
    /// Each Open call is closed by a matching Close. The fixed sequence numbers let the renderer
    /// match nodes between renders.
    /// </summary>
    protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (!Confirmed)
            return;
        __builder.OpenComponent<global::MudBlazor.MudText>(0);
        __builder.AddComponentParameter(1, "Typo", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h4));
        __builder.AddComponentParameter(2, "GutterBottom", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
        // ChildContent is a RenderFragment, so the resource text renders inside the MudText
        // heading, not after it.
        __builder.AddAttribute(3, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(4, global::FenvoRa.AppResources.Resource.Email_Confirmed);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(5, "\n");
        __builder.OpenComponent<global::MudBlazor.MudText>(6);
        __builder.AddComponentParameter(7, "Typo", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.body2));
        __builder.AddComponentParameter(8, "Style", "text-align:justify");
        __builder.AddAttribute(9, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(10, global::FenvoRa.AppResources.Resource.Thank_you_for_confirming_your_email);
            // Each AddContent emits its own text node with no separator, so these single spaces
            // keep the localized words apart; without them the paragraph would read like
            // "Clickhere".
            __builder2.AddContent(11, " ");
            __builder2.AddContent(12, global::FenvoRa.AppResources.Resource.Click);
            __builder2.AddContent(13, " ");
            __builder2.OpenComponent<global::MudBlazor.MudLink>(14);
            // This href stops the anchor from navigating the browser, so only the OnClick handler
            // acts.
            __builder2.AddComponentParameter(15, "Href", "javascript:void(0)");
            // The callback is created with this component as receiver, so ComponentBase re-renders
            // the page after RedirectToLogin runs.
            __builder2.AddComponentParameter(16, "OnClick", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new global::System.Action(() => RedirectToLogin()))));
            __builder2.AddAttribute(17, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(18, global::FenvoRa.AppResources.Resource.here);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddContent(19, " ");
            __builder2.AddContent(20, global::FenvoRa.AppResources.Resource.to_login);
        }
        ));
        __builder.CloseComponent();
    }
    #pragma warning restore 1998
}
