/*
 * Renders the page shown after a password-reset request, inside AccountLayout: a heading and a
 * justified paragraph asking the user to check their e-mail, both from localized resources. The
 * page can be reached either at the plain route or with a flag and a code in the path. The router
 * binds those two segments to DisplayConfirmPasswordLink and Code.
 */
namespace FenvoRa.LordeLin.Pages.Account;

[Microsoft.AspNetCore.Components.Layout(typeof(FenvoRa.LordeLin.Shared.AccountLayout))]
[Microsoft.AspNetCore.Components.Route("/account/ForgotPasswordConfirmation")]
[Microsoft.AspNetCore.Components.Route("/account/ForgotPasswordConfirmation/{DisplayConfirmPasswordLink:bool}/{code}")]
public class ForgotPasswordConfirmation : Microsoft.AspNetCore.Components.ComponentBase
{
    [global::Microsoft.AspNetCore.Components.ParameterAttribute()]
    public string Code { get; set; }

    [global::Microsoft.AspNetCore.Components.ParameterAttribute()]
    public bool DisplayConfirmPasswordLink { get; set; }

    [global::Microsoft.AspNetCore.Components.InjectAttribute()] private global::Microsoft.AspNetCore.Components.NavigationManager NavigationManager { get; set; }

    void ResetPassword()
    {
        // Under the plain route Code stays null, and interpolating null yields an empty string, so
        // the URL ends in "code=".
        NavigationManager.NavigateTo($"account/resetPassword?code={Code}");
    }
    #pragma warning disable 1998
    protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudText>(0);
        __builder.AddComponentParameter(1, "Typo", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h4));
        __builder.AddComponentParameter(2, "GutterBottom", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
        __builder.AddAttribute(3, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(4, global::FenvoRa.AppResources.Resource.Forgot_password_confirmation);
        }
        ));
        __builder.CloseComponent();
        // This is only whitespace markup between the heading and the paragraph.
        __builder.AddMarkupContent(5, "\n\n    ");
        __builder.OpenComponent<global::MudBlazor.MudText>(6);
        __builder.AddComponentParameter(7, "Typo", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.body2));
        __builder.AddComponentParameter(8, "Style", "text-align:justify");
        __builder.AddAttribute(9, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(10, global::FenvoRa.AppResources.Resource.Please_check_your_email_to_reset_your_password);
        }
        ));
        __builder.CloseComponent();
    }
    #pragma warning restore 1998
}
