/*
 * The start: builds the WebAssembly host, registers the app's services and mounts App on #app.
 */
using Blazored.LocalStorage;
using FenvoRa.LordeLin.Features.Tenants.Commands.UpdateTenant;
using FenvoRa.LordeLin.Features.Tenants.Queries.GetTenantForEdit;
using FluentValidation;
using FenvoRa.LordeLin.Consumers;
using FenvoRa.LordeLin.Contracts.Managers;
using FenvoRa.LordeLin.Hubs;
using FenvoRa.LordeLin.Managers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;

namespace FenvoRa.LordeLin
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");

            AddServices(builder.Services, builder.Configuration);

            await builder.Build().RunAsync();
        }

        /// <summary>
        /// Every service the app's components and consumers inject.
        /// </summary>
        public static void AddServices(IServiceCollection services, IConfiguration configuration)
        {
            services.AddMudServices();
            services.AddBlazoredLocalStorage();
            services.AddAuthorizationCore();

            // AuthStateProvider is registered under its own type so that AuthenticationService can
            // call NotifyUserAuthentication and NotifyUserLogout on it.
            services.AddScoped<AuthStateProvider>();
            // The AuthenticationStateProvider abstraction resolves to that same scoped instance.
            // If this were a second plain registration there would be two instances, and a sign-in
            // would never reach the state the components read.
            services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<AuthStateProvider>());
            services.AddScoped<IAccessTokenProvider, AccessTokenProvider>();
            services.AddScoped<IReturnUrlProvider, ReturnUrlProvider>();
            services.AddScoped<IUrlProvider, UrlProvider>();
            services.AddScoped<SnackbarApiExceptionProvider>();

            // The configure action runs whenever the named client is created, and it builds a
            // UrlProvider straight from configuration. BaseApiUrl always ends in "/", so a
            // relative path such as "Account/RefreshToken" adds to the base path instead of
            // replacing its last segment. The setting must be present and absolute, or the Uri
            // constructor throws.
            services.AddHttpClient(HttpClientType.DefaultClient, client => client.BaseAddress = new Uri(new UrlProvider(configuration).BaseApiUrl));
            // HttpService resolves the named client by its HttpClientType.DefaultClient name, so
            // it gets the base address set above.
            services.AddScoped<IHttpService, HttpService>();
            services.AddScoped<IRefreshTokenService, RefreshTokenService>();
            services.AddScoped<IAuthenticationService, AuthenticationService>();
            services.AddScoped<IAccountsClient, AccountsClient>();
            services.AddScoped<IApplicantsClient, ApplicantsClient>();
            services.AddScoped<IUsersClient, UsersClient>();
            services.AddScoped<IKYCSettingsClient, KYCSettingsClient>();
            services.AddScoped<IKycVerificationClient, KycVerificationClient>();
            services.AddScoped<IFileUploadClient, FileUploadClient>();
            services.AddScoped<IBrokerServersClient, BrokerServersClient>();
            services.AddScoped<IPlanClient, PlanClient>();
            services.AddScoped<IPlanStageClient, PlanStageClient>();
            services.AddScoped<ITradeAccountsClient, TradeAccountsClient>();
            services.AddScoped<IManageClient, ManageClient>();
            services.AddScoped<ITenantsClient, TenantsClient>();
            // The validator is registered against the generic IValidator<TenantForEdit> interface,
            // so callers inject it through FluentValidation's interface type.
            services.AddScoped<IValidator<TenantForEdit>, TenantForEditValidator>();

            services.AddScoped<IBreadcrumbService, BreadcrumbService>();
            services.AddScoped<IAppStateManager, AppStateManager>();
            // This is the only singleton among these registrations. In a WebAssembly app the
            // scoped ones also live for the whole page session, because the app runs in a single
            // scope.
            services.AddSingleton<IDashboardHub, DashboardHub>();
            services.AddScoped<IRolesClient, RolesClient>();
            services.AddScoped<IPermissionsClient, PermissionsClient>();
            services.AddScoped<IDashboardClient, DashboardClient>();
            services.AddScoped<INavigationService, NavigationService>();
            services.AddScoped<IWithdrawalRequestClient, WithdrawalRequestClient>();
            services.AddScoped<IAdminClient, AdminClient>();
        }
    }
}
