/*
 * A Blazor layout component that builds its markup in code and keeps a connection to a dashboard
 * hub open while the user is signed in. OnInitializedAsync reads the culture's text direction and
 * selects the dark palette. It subscribes to breadcrumb, overlay and authentication events, then
 * SetupHub attaches hub handlers that turn server messages into snackbars and starts or stops the
 * connection. BuildRenderTree nests the providers, app bars, drawer and main content, and cascades
 * the active palette to the routed page in Body. Dispose sets a flag that the lambda handlers
 * check, and it detaches the authentication handler.
 */
using FenvoRa.Application.Shared;
using FenvoRa.LordeLin.Contracts.Managers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared.Updates;
using FenvoRa.LordeLin.Theme;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;

using FenvoRa.Application.Shared.Notices;
using FenvoRa.LordeLin.Helpers;
using Microsoft.Extensions.Configuration;
using System.Web;
using MudBlazor.Extensions;
using Microsoft.AspNetCore.Components.Rendering;

namespace FenvoRa.LordeLin.Shared
{
    /// <summary>
    /// Implements IDisposable so that Dispose runs when this layout is replaced. The handlers it
    /// attached to app-wide services then stop acting.
    /// </summary>
    public class MainLayout : LayoutComponentBase, IDisposable
    {
        [Inject]
        protected IJSRuntime JSRuntime { get; set; }

        [Inject]
        protected IConfiguration Configuration { get; set; }

        [Inject]
        protected IDashboardHub DashboardHub { get; set; }

        [Inject]
        AuthStateProvider AuthStateProvider { get; set; }


        [Inject]
        protected NavigationManager NavigationManager { get; set; }



        /// <summary>
        /// Cascaded to every page under the name "Pallete". It starts as the dark palette and is
        /// swapped only by DarkModeToggle.
        /// </summary>
        public INormevexPallete CurrentPallete { get; set; }

        /// <summary>
        /// Read once from CultureInfo.CurrentCulture at initialization. It drives the RTL provider
        /// and the snackbar corner.
        /// </summary>
        protected bool IsRightToLeft { get; set; }

        [Inject]
        protected IBreadcrumbService BreadcrumbService { get; set; }


        [Inject]
        protected IAppStateManager AppStateManager { get; set; }


        [Inject]
        protected ISnackbar Snackbar { get; set; }


        /// <summary>
        /// Attaches the event subscriptions before awaiting SetupHub. Blazor renders once when the
        /// await yields, so the layout can appear before the hub has been started.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            // Lets a later sign-in or sign-out start or stop the hub without reloading the layout.
            // Dispose removes this handler.
            AuthStateProvider.AuthenticationStateChanged += OnAuthenticationStateChanged;

            IsRightToLeft = currentCulture.TextInfo.IsRightToLeft;

            // The direct cast throws InvalidCastException if the theme's palette type does not
            // implement INormevexPallete.
            CurrentPallete = (INormevexPallete)DefaultTheme.PaletteDark;

            // RenderMainContent reads BreadcrumbItems on each render, so a change needs
            // StateHasChanged to reach the breadcrumb bar.
            BreadcrumbService.BreadcrumbChanged += (object sender, EventArgs args) =>
            {
                if (_disposed)
                    return;

                StateHasChanged();
            };
            // OverlayVisible feeds both AppOverlay and GlobalSpinner, so an overlay change
            // re-renders the layout.
            AppStateManager.LoaderOverlayChanged += (object sender, EventArgs args) =>
            {
                if (_disposed)
                    return;
                StateHasChanged();
            };


            // Snackbar Settings
            Snackbar.Configuration.PositionClass = !IsRightToLeft ? Defaults.Classes.Position.BottomRight : Defaults.Classes.Position.BottomLeft;

            await SetupHub();

        }

        /// <summary>
        /// Attaches every hub handler before calling StartConnectionAsync, so events raised while
        /// the connection starts already have listeners. If the user is not signed in, the hub is
        /// stopped instead.
        /// </summary>
        protected async Task SetupHub()
        {

            var auth = await AuthStateProvider.GetAuthenticationStateAsync();

            DashboardHub.ConnectionInitialized += (object sender, HubConnection connection) =>
            {
                if (_disposed)
                    return;

                Snackbar.Add("Initializing Trade Services", Severity.Info);
            };

            // Runs on each Connected event. It fetches the live HubConnection and registers three
            // client methods, "error", "SnackBar" and "SnackBarWithSeverity", each of which shows
            // a snackbar.
            DashboardHub.Connected += async (object sender, HubConnection connection) =>
            {
                if (_disposed)
                    return;

                Snackbar.Add("Tradeservices Initialized", Severity.Info);


                HubConnection hubconnection = await DashboardHub.HubConnection();

                hubconnection.On<ExceptionNotice>("error", (ExceptionNotice e) =>
                {

                    // Compares the exception's full type name as a string. Unauthorized errors are
                    // dropped, and every other error shows its name and message at Error severity.
                    if(e.ExceptionName != "System.UnauthorizedAccessException")
                        Snackbar.Add("Error: " + e.ExceptionName + " " + e.ExceptionMessage, Severity.Error);

                });

                hubconnection.On<string>("SnackBar", (string message) =>
                {

                    Snackbar.Add(message, Severity.Info);

                });


                // The server chooses the severity. For example, sending ("Saved",
                // Severity.Success) shows a success snackbar.
                hubconnection.On<string, Severity>("SnackBarWithSeverity", (string message, Severity severity) =>
                {

                    Snackbar.Add(message, severity);

                });

            };

            DashboardHub.ConnectionClosed += (object sender, HubConnection connection) =>
            {
                if (_disposed)
                    return;

                Snackbar.Add("Tradeservice connection lost", Severity.Warning);

            };




            // Only connect to SignalR if authenticated
            if (auth.User.Identity.IsAuthenticated)
                await DashboardHub.StartConnectionAsync();
            else
                await DashboardHub.StopConnectionAsync();



        }




        /// <summary>
        /// Set when the layout is replaced by another; the services it listened to are app-wide,
        /// so its handlers stop acting and only the layout on screen answers their events.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Sets the flag first so the lambda handlers, which stay subscribed, return early from
        /// then on. Only the named authentication handler can be detached.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
            AuthStateProvider.AuthenticationStateChanged -= OnAuthenticationStateChanged;
        }

        /// <summary>
        /// Awaits the state task that came with the event. A signed-in user starts the hub
        /// connection, and any other state stops it.
        /// </summary>
        private async void OnAuthenticationStateChanged(Task<AuthenticationState> task)
        {

            if ((await task).User.Identity.IsAuthenticated)
                await DashboardHub.StartConnectionAsync();
            else
                await DashboardHub.StopConnectionAsync();

        }




        /// <summary>
        /// Starts open. The drawer's OpenChanged callback and the menu button both write it.
        /// </summary>
        protected bool DrawerOpen { get; set; } = true;


        protected void DrawerToggle()
        {
            DrawerOpen = !DrawerOpen;
        }


        /// <summary>
        /// Starts as true to match the dark palette chosen in OnInitializedAsync.
        /// </summary>
        protected bool IsDarkMode { get; set; } = true;

        public PelveRelMudTheme DefaultTheme { get; set; } = new PelveRelMudTheme();


        /// <summary>
        /// Flips the mode and swaps CurrentPallete to match. The theme provider's IsDarkModeChanged
        /// callback sets IsDarkMode only.
        /// </summary>
        protected void DarkModeToggle()
        {
            IsDarkMode = !IsDarkMode;
            if(IsDarkMode)
                CurrentPallete = (INormevexPallete)DefaultTheme.PaletteDark;
            else
                CurrentPallete = (INormevexPallete)DefaultTheme.PaletteLight;


        }


        /// <summary>
        /// The RTL provider wraps everything, so IsRightToLeft applies to the whole shell. Sequence
        /// numbers are per-method identifiers used by Blazor's diffing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudRTLProvider>(0);
            builder.AddAttribute(1, "RightToLeft", IsRightToLeft);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderShell);
            builder.CloseComponent();
        }


        /// <summary>
        /// Renders the theme, snackbar, popover and dialog providers and the overlay as siblings
        /// ahead of MudLayout. Components in the layout depend on these providers.
        /// </summary>
        private void RenderShell(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudThemeProvider>(0);
            builder.AddAttribute(1, "Theme", DefaultTheme);
            builder.AddAttribute(2, "IsDarkMode", IsDarkMode);
            // Two-way binding: when the theme provider reports a mode change, it is written back
            // to IsDarkMode.
            builder.AddAttribute(3, "IsDarkModeChanged", EventCallback.Factory.Create<bool>(this, value => { IsDarkMode = value; }));
            builder.CloseComponent();

            builder.OpenComponent<MudSnackbarProvider>(4);
            builder.CloseComponent();

            builder.OpenComponent<MudPopoverProvider>(17);
            builder.CloseComponent();

            builder.OpenComponent<MudDialogProvider>(5);
            builder.AddAttribute(6, "FullWidth", false);
            builder.AddAttribute(7, "MaxWidth", MaxWidth.ExtraExtraLarge);
            builder.AddAttribute(8, "CloseButton", true);
            // Dialogs ignore clicks on the backdrop. They close through the close button or the
            // Escape key.
            builder.AddAttribute(9, "BackdropClick", false);
            builder.AddAttribute(10, "NoHeader", false);
            builder.AddAttribute(11, "Position", DialogPosition.Center);
            builder.AddAttribute(12, "CloseOnEscapeKey", true);
            builder.CloseComponent();

            builder.OpenComponent<AppOverlay>(13);
            // Read on each render. LoaderOverlayChanged triggers that render.
            builder.AddAttribute(14, "OverlayVisible", AppStateManager.OverlayVisible);
            builder.CloseComponent();

            builder.OpenComponent<MudLayout>(15);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)RenderLayout);
            builder.CloseComponent();
        }


        /// <summary>
        /// One AuthorizeView uses ChildContent and the other uses NotAuthorized. A resolved state
        /// therefore shows exactly one of the two app bars around the shared drawer and content.
        /// </summary>
        private void RenderLayout(RenderTreeBuilder builder)
        {
            // App bar for signed-in users
            builder.OpenComponent<AuthorizeView>(0);
            // The authentication context is ignored. The lambda returns the method group as the
            // fragment.
            builder.AddAttribute(1, "ChildContent", (RenderFragment<AuthenticationState>)(context => RenderSignedInAppBar));
            builder.CloseComponent();

            builder.OpenComponent<MudDrawer>(2);
            // A persistent drawer that switches behavior at the large breakpoint.
            builder.AddAttribute(3, "Breakpoint", Breakpoint.Lg);
            builder.AddAttribute(4, "ClipMode", DrawerClipMode.Never);
            builder.AddAttribute(5, "Variant", DrawerVariant.Persistent);
            builder.AddAttribute(6, "Elevation", 0);
            builder.AddAttribute(7, "Class", "rounded-xl components-bg");
            builder.AddAttribute(8, "Open", DrawerOpen);
            // Writes the drawer's own open or close back to DrawerOpen, so the menu button's next
            // toggle starts from the real state.
            builder.AddAttribute(9, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => { DrawerOpen = value; }));
            builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderDrawerContent);
            builder.CloseComponent();

            // App bar for guests
            builder.OpenComponent<AuthorizeView>(11);
            builder.AddAttribute(12, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderGuestAppBar));
            builder.CloseComponent();

            builder.OpenComponent<MudMainContent>(13);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)RenderMainContent);
            builder.CloseComponent();

            // Rendered regardless of sign-in state.
            builder.OpenComponent<UpdateDetector>(15);
            builder.CloseComponent();

            builder.OpenComponent<OfflineDetector>(16);
            builder.CloseComponent();
        }


        private void RenderSignedInAppBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudAppBar>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Dense", true);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(bar =>
            {
                bar.OpenComponent<MudIconButton>(0);
                bar.AddAttribute(1, "Icon", Icons.Material.Filled.Menu);
                bar.AddAttribute(2, "Color", Color.Inherit);
                bar.AddAttribute(3, "Edge", Edge.Start);
                // Blazor re-renders the layout after an EventCallback, so the drawer sees the new
                // DrawerOpen.
                bar.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DrawerToggle));
                bar.CloseComponent();

                bar.OpenComponent<MudSpacer>(5);
                bar.CloseComponent();

                bar.OpenComponent<LoginLinks>(6);
                bar.CloseComponent();
            }));
            builder.CloseComponent();
        }


        /// <summary>
        /// Admins get NavMenu and Traders get TraderMenu. A user with both roles sees both menus,
        /// and a user with neither sees only the header and footer card.
        /// </summary>
        private void RenderDrawerContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDrawerHeader>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderBrand);
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(2);
            builder.AddAttribute(3, "Roles", "Admin");
            builder.AddAttribute(4, "Authorized", (RenderFragment<AuthenticationState>)(context => menu =>
            {
                menu.OpenComponent<NavMenu>(0);
                menu.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(5);
            builder.AddAttribute(6, "Roles", "Trader");
            builder.AddAttribute(7, "Authorized", (RenderFragment<AuthenticationState>)(context => menu =>
            {
                menu.OpenComponent<TraderMenu>(0);
                menu.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<DrawerFooterCard>(8);
            builder.CloseComponent();
        }


        /// <summary>
        /// The logo and title link to the root path and show no underline.
        /// </summary>
        private void RenderBrand(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudLink>(0);
            builder.AddAttribute(1, "Href", "/");
            builder.AddAttribute(2, "Underline", Underline.None);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(link =>
            {
                link.OpenElement(0, "div");
                link.AddAttribute(1, "class", "d-flex align-items-center pa-4");

                link.OpenElement(2, "img");
                link.AddAttribute(3, "height", "26");
                link.AddAttribute(4, "width", "26");
                link.AddAttribute(5, "src", "/brand/ttt_logo-light.svg");
                link.CloseElement();

                link.OpenComponent<MudText>(6);
                link.AddAttribute(7, "Color", Color.Secondary);
                link.AddAttribute(8, "Typo", Typo.button);
                link.AddAttribute(9, "Class", "ml-1 pt-1");
                link.AddAttribute(10, "Style", "font-weight:600");
                link.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Harbor Markets Desk")));
                link.CloseComponent();

                link.CloseElement();
            }));
            builder.CloseComponent();
        }


        /// <summary>
        /// Guests get a non-fixed bar with the logo and login links but no drawer button. AppLogo
        /// receives the current dark mode.
        /// </summary>
        private void RenderGuestAppBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudAppBar>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Fixed", false);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(bar =>
            {
                bar.OpenComponent<AppLogo>(0);
                bar.AddAttribute(1, "IsDarkMode", IsDarkMode);
                bar.CloseComponent();

                bar.OpenComponent<MudSpacer>(2);
                bar.CloseComponent();

                bar.OpenComponent<LoginLinks>(3);
                bar.CloseComponent();
            }));
            builder.CloseComponent();
        }


        /// <summary>
        /// Renders the breadcrumbs, the spinner and then the routed page, with the page wrapped in
        /// the palette cascade.
        /// </summary>
        private void RenderMainContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudToolBar>(0);
            builder.AddAttribute(1, "Gutters", false);
            builder.AddAttribute(2, "Class", "mx-4");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudBreadcrumbs>(0);
                toolbar.AddAttribute(1, "Items", BreadcrumbService.BreadcrumbItems);
                toolbar.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<GlobalSpinner>(4);
            builder.AddAttribute(5, "Visible", AppStateManager.OverlayVisible);
            builder.CloseComponent();

            // Share the active palette with every page
            builder.OpenComponent<CascadingValue<INormevexPallete>>(6);
            builder.AddAttribute(7, "Value", CurrentPallete);
            // Consumers must ask for this value by the name "Pallete", spelled as here.
            builder.AddAttribute(8, "Name", "Pallete");
            // Body is the routed page's content that the router supplies to the layout.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(0, Body)));
            builder.CloseComponent();
        }
    }

}
