/*
 * Renders a page inside the account layout with a heading and a sentence built from localized
 * resource strings. The sentence holds an inline link whose click handler sends the user to the
 * login route. The render tree is written by hand with fixed sequence numbers, so each node keeps
 * the same identity across renders for Blazor's diffing.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Account;

[Route("/account/ResetPasswordConfirmation")]
[Layout(typeof(AccountLayout))]
public class ResetPasswordConfirmation : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    void RedirectToLogin()
    {
        // The relative path is resolved against the app's base URI, not the current page's
        // address.
        NavigationManager.NavigateTo("account/login");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, nameof(MudText.Typo), Typo.h4);
        builder.AddAttribute(2, nameof(MudText.GutterBottom), true);
        builder.AddAttribute(3, nameof(MudText.ChildContent), (RenderFragment)(title =>
        {
            title.AddContent(4, Resource.Reset_Password_Confirmation);
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(5, "\n");

        builder.OpenComponent<MudText>(6);
        builder.AddAttribute(7, nameof(MudText.Typo), Typo.body2);
        builder.AddAttribute(8, nameof(MudText.Style), "text-align:justify");
        builder.AddAttribute(9, nameof(MudText.ChildContent), (RenderFragment)(message =>
        {
            message.AddContent(10, Resource.Your_password_has_been_reset);
            // The period and spaces are separate content pieces between resource strings, so the
            // resources themselves carry no joining punctuation.
            message.AddContent(11, ". ");
            message.AddContent(12, Resource.Please_click);
            message.AddContent(13, " ");

            message.OpenComponent<MudLink>(14);
            // This href stops the anchor from navigating by itself, so only the OnClick callback
            // moves the user.
            message.AddAttribute(15, nameof(MudLink.Href), "javascript:void(0)");
            // Passing this as the receiver lets Blazor re-render this component after the handler
            // runs.
            message.AddAttribute(16, nameof(MudLink.OnClick), EventCallback.Factory.Create<MouseEventArgs>(this, RedirectToLogin));
            message.AddAttribute(17, nameof(MudLink.ChildContent), (RenderFragment)(link =>
            {
                link.AddContent(18, Resource.here);
            }));
            message.CloseComponent();

            message.AddContent(19, " ");
            message.AddContent(20, Resource.to_login);
        }));
        builder.CloseComponent();
    }
}
