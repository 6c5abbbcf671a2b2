/*
 * Dashboards: the admin's overview counts for a program and a date range, the active, violated and
 * advancement lists with approving a request, a trader's home listing their accounts, and an
 * account's page with its figures and chart.
 */
using Bunit;
using FenvoRa.Api.Controllers;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Shared.Dashboard.Cards;
using FenvoRa.LordeLin.Shared.Dashboard.Tabs;
using FenvoRa.LordeLin.Shared.StatCharts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Xunit;
using IndexPage = FenvoRa.LordeLin.Pages.Index;
using NormevexPage = FenvoRa.LordeLin.Pages.Normevex.Normevex;

namespace FenvoRa.LordeLin.Tests;

public class DashboardsTests : AppTestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    /// <summary>
    /// Kept because the select lists of the overview card open in the popover provider, not inside
    /// the card.
    /// </summary>
    private IRenderedComponent<MudPopoverProvider> Popovers { get; set; }

    /// <summary>
    /// The home page's role check runs with the app's own authorization in place of bunit's
    /// placeholder, which has to be set before any service is used.
    /// </summary>
    public DashboardsTests()
    {
        // Both must be registered before SignInAsAdmin below resolves a service; once any service
        // has been resolved, bunit's collection takes no more registrations.
        Services.AddSingleton<IAuthorizationPolicyProvider, DefaultAuthorizationPolicyProvider>();
        Services.AddSingleton<IAuthorizationService, DefaultAuthorizationService>();
        SignInAsAdmin();
    }

    private T InStore<T>(Func<Store, T> change)
    {
        StandIn.Store.Gate.Wait();
        try { return change(StandIn.Store); }
        finally { StandIn.Store.Gate.Release(); }
    }

    private void RenderProviders()
    {
        Popovers = Render<MudPopoverProvider>();
        Render<MudDialogProvider>();
        Render<MudSnackbarProvider>();
    }

    private IRenderedComponent<T> RenderPage<T>(Action<ComponentParameterCollectionBuilder<T>> parameters = null) where T : IComponent
    {
        RenderProviders();
        return Render(parameters ?? (_ => { }));
    }

    /// <summary>
    /// Once the list has loaded, types into its search box and waits for the one row that matches.
    /// </summary>
    private static void Search<T>(IRenderedComponent<T> list, string text) where T : IComponent
    {
        // Typing before the first load finishes would let that load replace the filtered rows.
        list.WaitForAssertion(() => Assert.Empty(list.FindAll(".mud-table-loading-progress")), Wait);
        list.Find(".mud-table-toolbar input").Input(text);
        // Single makes the wait last until the filter leaves exactly one row, not merely one that
        // matches.
        list.WaitForAssertion(() => Assert.Contains(text, Assert.Single(list.FindAll("tbody tr")).TextContent), Wait);
    }

    /// <summary>
    /// A trader, a broker server and a plan of this test, of its own program, with two 100k stages
    /// of the given rules.
    /// </summary>
    private sealed record Fixture(User User, BrokerServer Broker, CreateOrEditPlanDto Plan, List<CreateOrEditPlanStageDto> Stages);

    /// <summary>
    /// The defaults give a 100000 balance a 10000 maximum drawdown, a 5000 daily drawdown and an
    /// 8000 profit target. The tests below post deals just past or exactly on these figures.
    /// </summary>
    private Fixture Seed(User user = null, double maxDrawdown = 0.1, double dailyDrawdown = 0.05, double target = 0.08, bool trailing = false)
    {
        // "db" plus 10 hex digits, used as the broker title, the user's name and email, and the
        // plan and program names, so each test's program can be told apart from every other.
        var tag = $"db{Guid.NewGuid():N}"[..12];
        return InStore(store =>
        {
            var broker = new BrokerServer { Title = tag, Type = BrokerType.MT4, Status = BrokerServerStatus.Connected };
            store.BrokerServers.Add(broker);
            // When no user is given, a new Trader is made with a null password; such a user only
            // owns data and is never signed in.
            user ??= store.AddUser($"{tag}@example.com", null, tag, "Holder", "Trader");
            var plan = new CreateOrEditPlanDto { Id = Guid.NewGuid(), PlanName = $"Plan {tag}", SKU = "S", ProgramName = $"Prog {tag}" };
            store.Plans.Add(plan);
            var stages = new[] { "Phase 1", "Phase 2" }.Select((name, i) => new CreateOrEditPlanStageDto
            {
                Id = Guid.NewGuid(), PlanId = plan.Id, stage = i, StageName = name, BrokerType = 1, InitialBalance = 100000, DefaultBrokerId = broker.Id,
                MaxDrawdown = maxDrawdown, DailyDrawdown = dailyDrawdown, TrailingMaxDrawdown = trailing, ProfitTarget = target
            }).ToList();
            store.PlanStages.AddRange(stages);
            return new Fixture(user, broker, plan, stages);
        });
    }

    /// <summary>
    /// Opens an account in the chosen stage, 0 for Phase 1 and 1 for Phase 2, with the given
    /// account number shown on the pages, such as "21 T".
    /// </summary>
    private TradeAccount Account(Fixture f, long number = 1, int stage = 0) =>
        InStore(store => store.AddTradeAccount(f.User.Id, f.Broker.Id, f.Plan.Id, f.Stages[stage].Id, "T", number, 100000));

    private void Deal(TradeAccount account, decimal profit, DateTimeOffset? time = null) => InStore(store => store.RecordDeal(account, profit, time));

    private void PostDeal(TradeAccount account, decimal profit) =>
        Assert.True(Services.GetRequiredService<IHttpService>().Post<PostDealInput, System.Text.Json.JsonElement>("TradeAccounts/PostDeal",
            new PostDealInput { TradeAccountId = account.Id, Profit = profit }).GetAwaiter().GetResult().IsSuccessStatusCode);

    private async Task<IRenderedComponent<T>> OpenTab<T>(IRenderedComponent<IndexPage> page, string tab) where T : IComponent
    {
        page.WaitForAssertion(() => Assert.Contains(page.FindAll(".mud-tab"), t => t.TextContent.Contains(tab)), Wait);
        // The tab is clicked on the renderer's dispatcher because switching tabs renders the new
        // panel.
        await page.InvokeAsync(() => page.FindAll(".mud-tab").First(t => t.TextContent.Contains(tab)).Click());
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindComponents<T>()), Wait);
        return page.FindComponent<T>();
    }

    private async Task Choose(IRenderedComponent<AccountsOverviewCard> card, int select, string item)
    {
        // Index 0 is the program select and 1 is the date-range select; their items then appear in
        // the open popover, matched by exact trimmed text.
        await card.InvokeAsync(() => card.FindAll("div.mud-input-control.mud-select")[select].Click());
        Popovers.WaitForAssertion(() => Assert.Contains(Popovers.FindAll(".mud-popover-open .mud-list-item"), i => i.TextContent.Trim() == item), Wait);
        await Popovers.InvokeAsync(() => Popovers.FindAll(".mud-popover-open .mud-list-item").First(i => i.TextContent.Trim() == item).Click());
    }

    /// <summary>
    /// Matches Shown, which joins the card's list items with spaces, such as "Total Active: 1 New:
    /// 2 Passed: 0 Failed: 1".
    /// </summary>
    private static string Counts(int active, int added, int passed, int failed) => $"Total Active: {active} New: {added} Passed: {passed} Failed: {failed}";

    [Fact]
    public async Task Admin_overview_counts_follow_the_program_and_the_date_range()
    {
        var f = Seed();
        var older = Account(f, 1);
        // Moved three days back so that it falls outside "Today" while staying inside the default
        // range.
        InStore(_ => older.CreatedOn = DateTimeOffset.UtcNow.AddDays(-3));
        // A loss of 10001 exceeds the 10000 maximum drawdown of a 100000 account at the default
        // 0.1, so this account counts as failed.
        PostDeal(Account(f, 2), -10001);
        // An account in another program, which must drop out of the counts once this program is
        // chosen.
        Account(Seed(), 3);

        var page = RenderPage<IndexPage>();
        page.WaitForAssertion(() => Assert.Contains("Total Active", page.FindComponent<AccountsOverviewCard>().Markup), Wait);
        var card = page.FindComponent<AccountsOverviewCard>();
        string Shown() => string.Join(" ", card.FindAll(".mud-list-item").Select(i => i.TextContent.Trim()));

        await Choose(card, 0, f.Plan.ProgramName);
        // With this program chosen: one active (the older account), two new (both of this
        // program), none passed, one failed.
        card.WaitForAssertion(() => Assert.Equal(Counts(1, 2, 0, 1), Shown()), Wait);
        await Choose(card, 1, "Today");
        // "Today" leaves out the account created three days ago, so New falls to 1 while Active
        // and Failed stay the same.
        card.WaitForAssertion(() => Assert.Equal(Counts(1, 1, 0, 1), Shown()), Wait);
    }

    [Fact]
    public async Task Admin_lists_show_active_violated_and_advancement_and_approving_moves_the_account_on()
    {
        var f = Seed();
        var winner = Account(f, 11);
        var loser = Account(f, 12);
        // 8000 is exactly the default 0.08 target of 100000, which makes this account an
        // advancement request; the loser's 10001 loss breaks the 10000 drawdown.
        PostDeal(winner, 8000);
        PostDeal(loser, -10001);
        var page = RenderPage<IndexPage>();

        var active = await OpenTab<ActiveAccounts>(page, "Active Accounts");
        Search(active, f.User.Email);
        Assert.Contains("11", active.Find("tbody tr").TextContent);
        await active.InvokeAsync(() => active.Find("tbody tr button").Click());
        // The row's button navigates to the winner's dashboard.
        Assert.EndsWith($"/normevex/{winner.Id}", Navigation.Uri);

        var violated = await OpenTab<ViolatedAccounts>(page, "Violated Accounts");
        Search(violated, f.User.Email);
        // Read from the store in UTC and formatted as the list shows it, with a 12-hour clock.
        var violatedOn = InStore(s => s.Violations.Single(v => v.TradeAccountId == loser.Id).Time.UtcDateTime);
        Assert.Contains(violatedOn.ToString("ddMMMyy hh:mm"), violated.Find("tbody tr").TextContent);

        var requests = await OpenTab<AdvancementRequests>(page, "Advancement Requests");
        Search(requests, f.User.Email);
        Assert.Contains("Phase 1", requests.Find("tbody tr").TextContent);
        await requests.InvokeAsync(() => requests.Find("tbody tr button").Click());
        // Approving moves the account from stage 0 to Phase 2; the stage id is read from the same
        // object under the gate.
        requests.WaitForAssertion(() => Assert.Equal(f.Stages[1].Id, InStore(_ => winner.PlanStageId)), Wait);
    }

    [Fact]
    public void A_traders_home_lists_their_own_accounts_each_linking_to_its_dashboard()
    {
        // Signs in as a new trader before seeding, so that the fixture's accounts belong to the
        // signed-in user.
        var f = Seed(SignInAsNewTrader());
        Account(f, 21);
        var second = Account(f, 22);
        // Belongs to another fixture's trader and must not appear on this trader's home.
        Account(Seed(), 23);

        var page = RenderPage<IndexPage>();

        // Exactly these two items, in this order, so the other trader's account 23 is shown
        // nowhere.
        page.WaitForAssertion(() => Assert.Equal(new[] { "21 T", "22 T" }, page.FindAll(".mud-list-item").Select(i => i.TextContent.Trim())), Wait);
        Assert.Equal($"/normevex/{second.Id}", page.FindAll(".mud-list-item")[1].GetAttribute("href"));
    }

    [Fact]
    public void An_accounts_page_shows_its_figures_and_draws_balance_and_equity_from_its_deals_for_its_trader_and_an_admin()
    {
        var f = Seed(SignInAsNewTrader());
        var account = Account(f, 31);
        Deal(account, 2000);
        Deal(account, -500);
        var others = Account(Seed(), 32);

        // Providers are rendered once, while Check renders a new page each time, picking up
        // whoever is signed in at that point.
        RenderProviders();
        void Check()
        {
            var page = Render<NormevexPage>(p => p.Add(x => x.TradeAccountGuid, account.Id));
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("svg.apex-chart polyline").Count), Wait);
            // 100000 + 2000 − 500 gives 101500 for the first two figures and 1500 for the third;
            // both sides format with "C" in the same culture.
            Assert.Equal(new[] { 101500d, 101500d, 1500d }.Select(v => v.ToString("C")), page.FindAll(".mud-paper h5").Select(h => h.TextContent));
            // Each of the two lines is expected to have three points for the two deals recorded.
            Assert.All(page.FindAll("svg.apex-chart polyline"), line => Assert.Equal(3, line.GetAttribute("points").Split(' ').Length));
            Assert.Contains("31 T", page.Markup);
        }
        Check();
        // A trader asking for another trader's account gets the not-found message, not its
        // figures.
        var refused = Render<NormevexPage>(p => p.Add(x => x.TradeAccountGuid, others.Id));
        refused.WaitForAssertion(() => Assert.Contains("The trade account was not found.", refused.Markup), Wait);
        // A chart whose data cannot be had says so once its request is answered.
        var blank = Render<BalanceEquityChart>(p => p.Add(x => x.TradeAccount, new TradeAccountDto { Id = others.Id }));
        blank.WaitForAssertion(() => Assert.Contains("No Data present in the graph!", blank.Find("svg.apex-chart").TextContent), Wait);

        // The admin's tokens replace the trader's in storage, so the second Check shows that an
        // admin sees the same account.
        SignInAsAdmin();
        Check();
    }
}
