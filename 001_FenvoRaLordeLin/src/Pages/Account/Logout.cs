/*
 * Signs the current user out as soon as the page initializes, then sends them to the login route.
 * OnInitializedAsync raises the overlay flag on AppStateManager, awaits
 * AuthenticationService.Logout, lowers the flag and navigates away. Blazor renders the component
 * once the first await yields, so BuildRenderTree's message chip and skeleton card stay visible
 * while the logout runs.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Managers;
using FenvoRa.LordeLin.Contracts.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Account
{
    [Route("/account/logout")]
    public class Logout : ComponentBase
    {
        [Inject]
        IAuthenticationService AuthenticationService { get; set; }
        [Inject]
        IAppStateManager AppStateManager { get; set; }
        [Inject]
        IAccountsClient AccountsClient { get; set; }
        [Inject]
        NavigationManager NavigationManager { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The flag is set before the await, so the overlay is already up while the sign-out
            // call is pending.
            AppStateManager.OverlayVisible = true;
            await AuthenticationService.Logout();
            AppStateManager.OverlayVisible = false;
            // With forceLoad false, the move to the login page stays inside the running app. With
            // replace false, a history entry is added, so going back reopens this route and runs
            // the logout again.
            NavigationManager.NavigateTo("/account/login", false, false);
        }

        /// <summary>
        /// The sequence numbers are fixed literals, one per call site, so Blazor's diffing can
        /// match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudChip<string>>(0);
            // Nested content is passed as a RenderFragment lambda. Its builder continues the outer
            // numbering.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(chip =>
            {
                chip.AddContent(2, Resource.Please_wait_while_we_securely_deauthenticate_your_session_and_sign_you_out_from_our_app);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");

            builder.OpenComponent<MudSkeleton>(4);
            builder.AddComponentParameter(5, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(6, "Height", "200px");
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\n");

            // Three placeholder bars at 30%, 80% and 100% width stand in for a title and body
            // text.
            builder.OpenComponent<MudCardContent>(8);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudSkeleton>(10);
                content.AddComponentParameter(11, "Width", "30%");
                content.AddComponentParameter(12, "Height", "42px;");
                content.CloseComponent();
                content.AddMarkupContent(13, "\n    ");
                content.OpenComponent<MudSkeleton>(14);
                content.AddComponentParameter(15, "Width", "80%");
                content.CloseComponent();
                content.AddMarkupContent(16, "\n    ");
                content.OpenComponent<MudSkeleton>(17);
                content.AddComponentParameter(18, "Width", "100%");
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\n");

            // Two button-sized skeletons fill the action row. The ml-2 and ml-3 classes give them
            // left margins.
            builder.OpenComponent<MudCardActions>(20);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudSkeleton>(22);
                actions.AddComponentParameter(23, "Width", "64px");
                actions.AddComponentParameter(24, "Height", "40px");
                actions.AddComponentParameter(25, "Class", "ml-2");
                actions.CloseComponent();
                actions.AddMarkupContent(26, "\n    ");
                actions.OpenComponent<MudSkeleton>(27);
                actions.AddComponentParameter(28, "Width", "105px");
                actions.AddComponentParameter(29, "Height", "40px");
                actions.AddComponentParameter(30, "Class", "ml-3");
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
