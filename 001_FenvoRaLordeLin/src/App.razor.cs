/*
 * Defines the application's root component, which builds its render tree in code rather than in
 * markup. A Router finds routable pages in the assembly that contains Program. A matched route
 * goes through AuthorizeRouteView: it shows a loading chip while authorization runs, the _401
 * component when access is denied, and otherwise the page inside MainLayout. An unmatched route
 * renders _404 inside MainLayout with a not-found page title. Injected services are set before
 * OnInitializedAsync runs, and NavigationManager is read during rendering to build the return
 * path.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin
{
    public class App : ComponentBase
    {
        [Inject] public IJSRuntime JSRuntime { get; set; }
        [Inject] public IConfiguration Configuration { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        protected override async Task OnInitializedAsync()
        {
            var healthApiUrl = Configuration["HealthCheckApiUrl"];
        }

        /// <summary>
        /// The integer passed to each builder call is a sequence number tied to that call's place
        /// in the code. The diffing step compares these numbers between renders, so each must stay
        /// a fixed literal and never be computed or reused for a different element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(0);
            builder.AddAttribute(1, "AppAssembly", typeof(Program).Assembly);
            builder.AddAttribute(2, "PreferExactMatches", true);
            builder.AddAttribute(3, "Found", (RenderFragment<RouteData>)(routeData => found =>
            {
                found.OpenComponent<AuthorizeRouteView>(4);
                found.AddAttribute(5, "RouteData", routeData);
                found.AddAttribute(6, "DefaultLayout", typeof(MainLayout));
                found.AddAttribute(7, "Authorizing", (RenderFragment)(authorizing =>
                {
                    authorizing.OpenComponent<MudChip<string>>(8);
                    authorizing.AddAttribute(9, "ChildContent", (RenderFragment)(chip =>
                    {
                        chip.AddContent(10, Resource.Authorizing);
                        chip.AddContent(11, "...");
                    }));
                    authorizing.CloseComponent();
                    authorizing.OpenComponent<PageLoader>(12);
                    authorizing.CloseComponent();
                }));
                found.AddAttribute(13, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized =>
                {
                    notAuthorized.OpenComponent<_401>(14);
                    notAuthorized.AddAttribute(15, "RedirectToLoginIfUserNotAuthenticated", true);
                    notAuthorized.AddAttribute(16, "RedirectToLoginIfUserNotAuthorized", true);
                    notAuthorized.AddAttribute(17, "ReturnUrl", NavigationManager.ToBaseRelativePath(NavigationManager.Uri));
                    notAuthorized.CloseComponent();
                }));
                found.CloseComponent();
            }));
            builder.AddAttribute(18, "NotFound", (RenderFragment)(notFound =>
            {
                // The NotFound branch does not pass through AuthorizeRouteView, so this wrapper
                // supplies a cascading authentication state to the layout and the _404 component
                // below it.
                notFound.OpenComponent<CascadingAuthenticationState>(19);
                notFound.AddAttribute(20, "ChildContent", (RenderFragment)(state =>
                {
                    state.OpenComponent<PageTitle>(21);
                    state.AddAttribute(22, "ChildContent", (RenderFragment)(title => title.AddContent(23, Resource.PageNotFound)));
                    state.CloseComponent();
                    state.OpenComponent<LayoutView>(24);
                    state.AddAttribute(25, "Layout", typeof(MainLayout));
                    state.AddAttribute(26, "ChildContent", (RenderFragment)(layout =>
                    {
                        layout.OpenComponent<_404>(27);
                        layout.CloseComponent();
                    }));
                    state.CloseComponent();
                }));
                notFound.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
