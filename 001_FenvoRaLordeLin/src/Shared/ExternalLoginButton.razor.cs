/*
 * Renders a sign-in link for one external login provider, or nothing when the provider is the
 * enum's default value. BuildRenderTree derives the CSS classes and link text from the provider's
 * lowercased name. GetExternalLoginUrl builds the href and picks the return address by whether the
 * current address has a subdomain. The href is computed again on every render, so both injected
 * services must be available whenever the component renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Providers;
using FenvoRa.LordeLin.Models.Identity;
using FenvoRa.LordeLin.Extensions;

namespace FenvoRa.LordeLin.Shared
{
    public class ExternalLoginButton : ComponentBase
    {
        [Parameter] public ExternalLoginProvider LoginProvider { get; set; }
        [Inject] private IUrlProvider UrlProvider { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The default enum value means no provider was supplied, so the component emits no
            // markup at all.
            if (LoginProvider == default)
                return;

            // A value named Abc becomes "abc", which gives the link the classes "external-login
            // abc-external-login full-width" and the icon the classes "external-login-icon
            // abc-external-login-icon".
            var providerName = LoginProvider.ToString().ToLower();
            var linkClass = "external-login " + providerName + "-external-login full-width";
            var iconClass = "external-login-icon " + providerName + "-external-login-icon";

            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "href", GetExternalLoginUrl());
            builder.AddAttribute(2, "class", linkClass);
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", iconClass);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\n        ");
            builder.AddContent(6, Resource.SignInWith);
            builder.AddContent(7, " ");
            builder.AddContent(8, LoginProvider);
            builder.CloseElement();
        }

        private string GetExternalLoginUrl()
        {
            // An empty or whitespace subdomain sends the user back to the base client address
            // after login. Any other subdomain sends them to the tenant client address instead.
            var redirectUrl = string.IsNullOrWhiteSpace(NavigationManager.GetSubDomain())
                            ? $"{UrlProvider.BaseClientUrl}{UrlProvider.LoginRedirectRelativePath}"
                            : $"{UrlProvider.BaseTenantClientUrl}{UrlProvider.LoginRedirectRelativePath}";

            var providerName = LoginProvider.ToString().ToLower();

            return $"{UrlProvider.BaseApiUrl}account/ExternalLogins/{providerName}-account-login?returnurl={redirectUrl}";
        }
    }
}
