/*
 * Broker servers: the admin's list with its live status, the new, edit and delete dialogs, the
 * lookup the trade-account pages open.
 */
using AngleSharp.Dom;
using Bunit;
using FenvoRa.Api.Controllers;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Commands.UpdateBrokerServer;
using FenvoRa.LordeLin.Pages.Admin.BrokerServers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// What the broker and plan tests share: data of their own in the stand-in, and pages rendered
/// with the providers the layout holds, the dialog provider kept to find the dialogs in.
/// </summary>
public abstract class BrokerAndPlanTestContext : AppTestContext
{
    /// <summary>
    /// Set by RenderProviders, so it stays null until a test renders the providers; Dialog and the
    /// lookup test search inside this provider because MudBlazor draws dialogs there and not inside
    /// the page.
    /// </summary>
    protected IRenderedComponent<MudDialogProvider> Dialogs { get; private set; }

    protected IRenderedComponent<MudPopoverProvider> Popovers { get; private set; }

    protected BrokerAndPlanTestContext()
    {
        // Every broker and plan test starts as the admin; SignIn stores the tokens in the
        // in-memory local storage before any page is rendered, so the first render already sees a
        // signed-in user.
        SignInAsAdmin();
    }

    /// <summary>
    /// Keeps the name, a space and the first 8 hex digits of a new GUID. For example, "Live" has 4
    /// letters, so 13 characters are kept: "Live 3f9a0c1b". The name stays readable in the list,
    /// and parallel tests never share a title.
    /// </summary>
    protected static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..(name.Length + 9)];

    protected T InStore<T>(Func<Store, T> change)
    {
        StandIn.Store.Gate.Wait();
        try { return change(StandIn.Store); }
        finally { StandIn.Store.Gate.Release(); }
    }

    /// <summary>
    /// Seeds an MT4 server that is already Connected unless the test says otherwise, with fixed
    /// address and credentials that the edit and new-server tests then change or compare against.
    /// </summary>
    protected BrokerServer SeedServer(string title, BrokerType type = BrokerType.MT4, BrokerServerStatus status = BrokerServerStatus.Connected) => InStore(store =>
    {
        var server = new BrokerServer { Title = title, Type = type, Address = "10.1.1.1:443", Login = "100", Password = "pw", Status = status };
        store.BrokerServers.Add(server);
        return server;
    });

    protected void RenderProviders()
    {
        // Kept so that a test can search for popovers in it; the snackbar provider is rendered
        // only so that messages have somewhere to show.
        Popovers = Render<MudPopoverProvider>();
        Dialogs = Render<MudDialogProvider>();
        Render<MudSnackbarProvider>();
    }

    protected IRenderedComponent<TPage> RenderPage<TPage>(Action<ComponentParameterCollectionBuilder<TPage>> parameters = null) where TPage : IComponent
    {
        RenderProviders();
        return Render(parameters ?? (_ => { }));
    }

    /// <summary>
    /// Re-queried on every use because the dialog re-renders as data arrives. bunit's Find throws
    /// when no dialog is open.
    /// </summary>
    protected IElement Dialog => Dialogs.Find(".mud-dialog");

    /// <summary>
    /// Lists subscribe to live events without waiting; the stand-in takes one connection's calls
    /// in order, so once a later call of the same connection returns, the subscriptions stand.
    /// </summary>
    protected void AwaitHubCalls() => Services.GetRequiredService<IDashboardHub>().HubConnection().GetAwaiter().GetResult()
        .InvokeAsync("UnsubscribeTradeSocketEvents").GetAwaiter().GetResult();

    /// <summary>
    /// Fires the change event, which is the event MudBlazor text fields bind their value on by
    /// default.
    /// </summary>
    protected void Fill(IElement input, string value) => input.Change(value);

    /// <summary>
    /// Clicks the first match whose text contains the given text, ignoring case. First throws when
    /// nothing matches, which fails the test.
    /// </summary>
    protected static void Click<T>(IRenderedComponent<T> within, string selector, string text) where T : IComponent =>
        within.FindAll(selector).First(e => e.TextContent.Contains(text, StringComparison.OrdinalIgnoreCase)).Click();

    /// <summary>
    /// Once the list has loaded, types into its search box and waits until the list shows the one
    /// row that matches.
    /// </summary>
    protected static void Search<T>(IRenderedComponent<T> page, string text) where T : IComponent
    {
        // Waiting for the first load to finish with rows on screen keeps the typed search from
        // being overwritten by that load's answer.
        page.WaitForAssertion(() =>
        {
            Assert.Empty(page.FindAll(".mud-table-loading-progress"));
            Assert.NotEmpty(page.FindAll("tbody tr"));
        }, TimeSpan.FromSeconds(20));
        page.Find(".mud-table-toolbar input").Input(text);
        page.WaitForAssertion(() =>
        {
            Assert.Empty(page.FindAll(".mud-table-loading-progress"));
            // Single fails while more than one row remains, so this waits for the server-side
            // filter, not just for any row that contains the text.
            Assert.Contains(text, Assert.Single(page.FindAll("tbody tr")).TextContent);
        }, TimeSpan.FromSeconds(20));
    }
}

public class BrokersTests : BrokerAndPlanTestContext
{
    [Fact]
    public void The_list_finds_a_server_and_its_status_chip_follows_the_trading_server_live()
    {
        // Seeded as Connecting so that the later change to Connected can only come from a pushed
        // status.
        var server = SeedServer(Unique("Live"), status: BrokerServerStatus.Connecting);
        var page = RenderPage<BrokerManagement>();
        Search(page, server.Title);
        Assert.Contains("Connecting", page.Find("tbody tr").TextContent);
        // Must come before the update: without it the status event could be sent before the page
        // had subscribed, and the page would never change.
        AwaitHubCalls();

        // Another admin edits the server: its link starts again, and once linked the new status
        // is pushed to this page, which does not reload.
        var update = Services.GetRequiredService<IBrokerServersClient>().UpdateBrokerServer(new UpdateBrokerServerCommand
        {
            Id = server.Id.ToString(), Title = server.Title, Address = "10.2.2.2:443", Login = "101", Password = "pw"
        }).GetAwaiter().GetResult();
        Assert.True(update.IsSuccessStatusCode);
        // No reload is triggered here, so Connected can only arrive through the hub subscription.
        page.WaitForAssertion(() => Assert.Contains("Connected", page.Find("tbody tr").TextContent), TimeSpan.FromSeconds(20));
    }

    [Fact]
    public void New_server_dialog_saves_title_platform_address_login_and_password()
    {
        var title = Unique("New");
        var page = RenderPage<BrokerManagement>();
        page.Find("button.mud-fab").Click();
        Dialogs.WaitForElement(".mud-dialog form");

        // The inputs are looked up afresh after each change because every change re-renders the
        // dialog. In order, the slots are title, address, login and password.
        var inputs = Dialog.QuerySelectorAll("input.mud-input-slot");
        Fill(inputs[0], title);
        // The platform is a radio group, not a text slot, so it is clicked through its inner
        // input.
        Dialogs.FindAll(".mud-radio").First(r => r.TextContent.Contains("MT5")).QuerySelector("input")!.Click();
        Fill(Dialog.QuerySelectorAll("input.mud-input-slot")[1], "10.3.3.3:443");
        Fill(Dialog.QuerySelectorAll("input.mud-input-slot")[2], "303");
        Fill(Dialog.QuerySelectorAll("input.mud-input-slot")[3], "secret");
        Dialogs.Find(".mud-dialog form").Submit();

        // Waiting on the store, not on the page, proves the dialog submitted; the Search
        // afterwards checks that the list also shows the new server.
        page.WaitForAssertion(() => Assert.NotNull(InStore(s => s.BrokerServers.FirstOrDefault(b => b.Title == title))), TimeSpan.FromSeconds(20));
        var saved = InStore(s => s.BrokerServers.First(b => b.Title == title));
        Assert.Equal((BrokerType.MT5, "10.3.3.3:443", "303", "secret"), (saved.Type, saved.Address, saved.Login, saved.Password));
        Search(page, title);
    }

    [Fact]
    public void Edit_dialog_loads_the_server_and_saves_its_changes()
    {
        var server = SeedServer(Unique("Edit"), BrokerType.MT5);
        var page = RenderPage<BrokerManagement>();
        Search(page, server.Title);
        // The first button of a row opens the edit dialog; the delete test uses the second.
        page.Find("tbody tr button").Click();

        // Waits until the dialog has loaded the server, shown by its title filling the first
        // input, before editing; an earlier edit would be overwritten by that load.
        Dialogs.WaitForAssertion(() => Assert.Equal(server.Title, Dialogs.Find(".mud-dialog input").GetAttribute("value")), TimeSpan.FromSeconds(20));
        Assert.Contains("MT5", Dialog.TextContent);
        Fill(Dialog.QuerySelectorAll("input.mud-input-slot")[2], "999");
        Dialogs.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Equal("999", InStore(_ => server.Login)), TimeSpan.FromSeconds(20));
    }

    [Fact]
    public void Delete_asks_and_removes_the_server()
    {
        var server = SeedServer(Unique("Gone"));
        var page = RenderPage<BrokerManagement>();
        Search(page, server.Title);
        page.FindAll("tbody tr button")[1].Click();

        Dialogs.WaitForElement(".mud-dialog");
        Click(Dialogs, ".mud-dialog button", "Delete");

        // Contains compares by reference with the seeded object, so the server must be gone from
        // the store, not just hidden from the list.
        page.WaitForAssertion(() => Assert.False(InStore(s => s.BrokerServers.Contains(server))), TimeSpan.FromSeconds(20));
    }

    [Fact]
    public void Lookup_dialog_gives_its_caller_the_chosen_server()
    {
        var server = SeedServer(Unique("Pick"));
        RenderProviders();
        var dialogService = Services.GetRequiredService<IDialogService>();
        IDialogReference reference = null;
        // Not awaited, so that the test can drive the open dialog. The reference is set once
        // ShowAsync returns, which happens before Search finds the rows.
        Dialogs.InvokeAsync(async () => reference = await dialogService.ShowAsync<BrokerServersLookupDialog>("Broker Servers"));

        Search(Dialogs, server.Title);
        Dialogs.Find("tbody tr").Click();

        // Blocks until clicking a row closes the dialog; the row's item comes back as the result
        // data.
        var result = reference.Result.GetAwaiter().GetResult();
        Assert.Equal(server.Id, Assert.IsType<BrokerServerItem>(result.Data).Id);
    }
}
