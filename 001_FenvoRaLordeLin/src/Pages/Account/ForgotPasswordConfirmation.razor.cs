/*
 * Renders the page shown after a password-reset request, inside AccountLayout: a heading and a
 * justified paragraph asking the user to check their e-mail, both from localized resources. The
 * page can be reached either at the plain route or with a flag and a code in the path. The router
 * binds those two segments to DisplayConfirmPasswordLink and Code.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Account;

[Layout(typeof(AccountLayout))]
[Route("/account/ForgotPasswordConfirmation")]
[Route("/account/ForgotPasswordConfirmation/{DisplayConfirmPasswordLink:bool}/{code}")]
public class ForgotPasswordConfirmation : ComponentBase
{
    [Parameter]
    public string Code { get; set; }

    [Parameter]
    public bool DisplayConfirmPasswordLink { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    void ResetPassword()
    {
        // Under the plain route Code stays null, and interpolating null yields an empty string, so
        // the URL ends in "code=".
        NavigationManager.NavigateTo($"account/resetPassword?code={Code}");
    }
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h4);
        builder.AddComponentParameter(2, "GutterBottom", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)((title) => {
            title.AddContent(4, Resource.Forgot_password_confirmation);
        }
        ));
        builder.CloseComponent();
        // This is only whitespace markup between the heading and the paragraph.
        builder.AddMarkupContent(5, "\n\n    ");
        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Typo", Typo.body2);
        builder.AddComponentParameter(8, "Style", "text-align:justify");
        builder.AddAttribute(9, "ChildContent", (RenderFragment)((text) => {
            text.AddContent(10, Resource.Please_check_your_email_to_reset_your_password);
        }
        ));
        builder.CloseComponent();
    }
}
