/*
 * A bunit context holding the services Program registers, pointed at the in-process stand-in,
 * with the browser's local storage kept in memory.
 */
using System.Text.Json;
using Bunit;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using MudBlazor;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

public abstract class AppTestContext : BunitContext, IDisposable
{
    // MudBlazor's services can only be disposed asynchronously.
    void IDisposable.Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();

    protected StandIn StandIn => StandIn.Instance;

    protected BrowserStorage Storage { get; }

    // Tests run in parallel against one stand-in, so an answer may take longer than bunit's 1 s.
    static AppTestContext() => DefaultWaitTimeout = TimeSpan.FromSeconds(20);

    protected AppTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Urls:BaseApiUrl"] = StandIn.BaseUrl + "/api/",
            ["Urls:BaseHubApiUrl"] = StandIn.BaseUrl,
            ["Urls:BaseClientUrl"] = "http://localhost",
            ["ApiHealth"] = StandIn.BaseUrl + "/health",
        }).Build();
        Services.AddSingleton<IConfiguration>(configuration);
        Program.AddServices(Services, configuration);
        Storage = new BrowserStorage(JSInterop.JSRuntime);
        Services.AddSingleton<IJSRuntime>(Storage);
        Services.AddCascadingAuthenticationState();
    }

    /// <summary>
    /// Stores a value in local storage as the app's local-storage service does.
    /// </summary>
    protected void SetStored(string key, string value) => Storage.Items[key] = JsonSerializer.Serialize(value);

    protected string GetStored(string key) =>
        Storage.Items.TryGetValue(key, out var json) ? JsonSerializer.Deserialize<string>(json) : null;

    /// <summary>
    /// Signs in through the stand-in as the program does, storing the tokens it answers with.
    /// </summary>
    protected void SignIn(string email, string password)
    {
        var login = Services.GetRequiredService<IAccountsClient>()
            .Login(new LoginCommand { Email = email, Password = password }).GetAwaiter().GetResult();
        Assert.True(login.IsSuccessStatusCode, login.ApiErrorResponse?.Title);
        SetStored("AccessToken", login.Payload.AuthResponse.AccessToken);
        SetStored("RefreshToken", login.Payload.AuthResponse.RefreshToken);
    }

    protected void SignInAsAdmin() => SignIn("admin@example.com", "Admin123!");

    /// <summary>
    /// Signs in as a trader of this test's own, so tests do not see each other's data.
    /// </summary>
    protected FenvoRa.Api.Data.User SignInAsNewTrader()
    {
        var email = $"trader-{Guid.NewGuid():N}@example.com";
        FenvoRa.Api.Data.User user;
        StandIn.Store.Gate.Wait();
        try { user = StandIn.Store.AddUser(email, "Trader123!", "Test", "Trader", "Trader"); }
        finally { StandIn.Store.Gate.Release(); }
        SignIn(email, "Trader123!");
        return user;
    }

    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    /// <summary>
    /// Renders a component with the popover and dialog providers the layouts hold beside it.
    /// </summary>
    protected IRenderedComponent<TComponent> RenderWithProviders<TComponent>(Action<ComponentParameterCollectionBuilder<TComponent>> parameters = null)
        where TComponent : IComponent
    {
        Render<MudPopoverProvider>();
        Render<MudDialogProvider>();
        Render<MudSnackbarProvider>();
        return Render(parameters ?? (_ => { }));
    }
}
