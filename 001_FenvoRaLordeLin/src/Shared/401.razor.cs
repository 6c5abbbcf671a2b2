/*
 * Shown where a page needs rights the user lacks. A guest is sent to the login page, the page
 * asked for being kept as the return URL; a signed-in user is told they are not authorized.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class _401 : ComponentBase
    {
        [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }

        [Inject] private NavigationManager NavigationManager { get; set; }

        [Inject] private IReturnUrlProvider ReturnUrlProvider { get; set; }

        [Parameter] public bool RedirectToLoginIfUserNotAuthenticated { get; set; }

        [Parameter] public bool RedirectToLoginIfUserNotAuthorized { get; set; }

        [Parameter] public string ReturnUrl { get; set; }

        private bool IsAuthenticated { get; set; } = true;

        protected override async Task OnInitializedAsync()
        {
            var state = await AuthenticationState;
            // A null Identity counts as not authenticated.
            IsAuthenticated = state.User.Identity?.IsAuthenticated == true;
            // Only a guest is redirected, and only when RedirectToLoginIfUserNotAuthenticated is
            // set. A signed-in user stays and sees the alert.
            if (!IsAuthenticated && RedirectToLoginIfUserNotAuthenticated)
            {
                // The return URL is saved before navigating so the login page can read it back. A
                // null ReturnUrl is stored as an empty string.
                await ReturnUrlProvider.SetReturnUrl(ReturnUrl ?? string.Empty);
                // This relative path resolves against the app's base address.
                NavigationManager.NavigateTo("account/login");
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A guest sees nothing here, whether or not they were redirected.
            if (!IsAuthenticated)
                return;

            // Sequence numbers 0 to 4 are fixed literals, so the renderer can match these frames
            // across renders.
            builder.OpenComponent<MudAlert>(0);
            builder.AddAttribute(1, "Severity", Severity.Error);
            builder.AddAttribute(2, "Class", "ma-4");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(alert => alert.AddContent(4, Resource.You_are_not_authorized_to_access_this_page)));
            builder.CloseComponent();
        }
    }
}
