/*
 * Dashboards: the admin's overview counts for a program and a date range, the active, violated and
 * advancement lists with approving a request, a trader's home listing their accounts, and an
 * account's page with its figures and chart; and the rules they rest on: the drawdown and profit
 * target checks of each deal, the counts for a date range and program, approving and disapproving.
 */
using Bunit;
using FenvoRa.Api.Controllers;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Performance;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Shared.Dashboard.Cards;
using FenvoRa.LordeLin.Shared.Dashboard.Tabs;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Xunit;
using static FenvoRa.LordeLin.Models.Enums;
using IndexPage = FenvoRa.LordeLin.Pages.Index;
using NormevexPage = FenvoRa.LordeLin.Pages.Normevex.Normevex;

namespace FenvoRa.LordeLin.Tests;

public class DashboardsTests : AppTestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    private IRenderedComponent<MudPopoverProvider> Popovers { get; set; }

    /// <summary>
    /// The home page's role check runs with the app's own authorization in place of bunit's
    /// placeholder, which has to be set before any service is used.
    /// </summary>
    public DashboardsTests()
    {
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
        list.WaitForAssertion(() => Assert.Empty(list.FindAll(".mud-table-loading-progress")), Wait);
        list.Find(".mud-table-toolbar input").Input(text);
        list.WaitForAssertion(() => Assert.Contains(text, Assert.Single(list.FindAll("tbody tr")).TextContent), Wait);
    }

    /// <summary>
    /// A trader, a broker server and a plan of this test, of its own program, with two 100k stages
    /// of the given rules.
    /// </summary>
    private sealed record Fixture(User User, BrokerServer Broker, CreateOrEditPlanDto Plan, List<CreateOrEditPlanStageDto> Stages);

    private Fixture Seed(User user = null, double maxDrawdown = 0.1, double dailyDrawdown = 0.05, double target = 0.08, bool trailing = false)
    {
        var tag = $"db{Guid.NewGuid():N}"[..12];
        return InStore(store =>
        {
            var broker = new BrokerServer { Title = tag, Type = BrokerType.MT4, Status = BrokerServerStatus.Connected };
            store.BrokerServers.Add(broker);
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

    private TradeAccount Account(Fixture f, long number = 1, int stage = 0) =>
        InStore(store => store.AddTradeAccount(f.User.Id, f.Broker.Id, f.Plan.Id, f.Stages[stage].Id, "T", number, 100000));

    private void Deal(TradeAccount account, decimal profit, DateTimeOffset? time = null) => InStore(store => store.RecordDeal(account, profit, time));

    private void PostDeal(TradeAccount account, decimal profit) =>
        Assert.True(Services.GetRequiredService<IHttpService>().Post<PostDealInput, System.Text.Json.JsonElement>("TradeAccounts/PostDeal",
            new PostDealInput { TradeAccountId = account.Id, Profit = profit }).GetAwaiter().GetResult().IsSuccessStatusCode);

    private List<AdvancementRequest> RequestsOf(TradeAccount account) =>
        InStore(store => store.AdvancementRequests.Where(r => r.TradeAccountId == account.Id).ToList());

    private async Task<HubConnection> ConnectAdminHub()
    {
        var token = GetStored("AccessToken");
        var hub = new HubConnectionBuilder()
            .WithUrl(StandIn.BaseUrl + "/Hubs/AdminHub", o => o.AccessTokenProvider = () => Task.FromResult(token)).Build();
        await hub.StartAsync();
        return hub;
    }

    private async Task<IRenderedComponent<T>> OpenTab<T>(IRenderedComponent<IndexPage> page, string tab) where T : IComponent
    {
        page.WaitForAssertion(() => Assert.Contains(page.FindAll(".mud-tab"), t => t.TextContent.Contains(tab)), Wait);
        await page.InvokeAsync(() => page.FindAll(".mud-tab").First(t => t.TextContent.Contains(tab)).Click());
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindComponents<T>()), Wait);
        return page.FindComponent<T>();
    }

    private async Task Choose(IRenderedComponent<AccountsOverviewCard> card, int select, string item)
    {
        await card.InvokeAsync(() => card.FindAll("div.mud-input-control.mud-select")[select].Click());
        Popovers.WaitForAssertion(() => Assert.Contains(Popovers.FindAll(".mud-popover-open .mud-list-item"), i => i.TextContent.Trim() == item), Wait);
        await Popovers.InvokeAsync(() => Popovers.FindAll(".mud-popover-open .mud-list-item").First(i => i.TextContent.Trim() == item).Click());
    }

    private static string Counts(int active, int added, int passed, int failed) => $"Total Active: {active} New: {added} Passed: {passed} Failed: {failed}";

    [Fact]
    public async Task Admin_overview_counts_follow_the_program_and_the_date_range()
    {
        var f = Seed();
        var older = Account(f, 1);
        InStore(_ => older.CreatedOn = DateTimeOffset.UtcNow.AddDays(-3));
        PostDeal(Account(f, 2), -10001);
        Account(Seed(), 3);

        var page = RenderPage<IndexPage>();
        page.WaitForAssertion(() => Assert.Contains("Total Active", page.FindComponent<AccountsOverviewCard>().Markup), Wait);
        var card = page.FindComponent<AccountsOverviewCard>();
        string Shown() => string.Join(" ", card.FindAll(".mud-list-item").Select(i => i.TextContent.Trim()));

        await Choose(card, 0, f.Plan.ProgramName);
        card.WaitForAssertion(() => Assert.Equal(Counts(1, 2, 0, 1), Shown()), Wait);
        await Choose(card, 1, "Today");
        card.WaitForAssertion(() => Assert.Equal(Counts(1, 1, 0, 1), Shown()), Wait);
    }

    [Fact]
    public async Task Admin_lists_show_active_violated_and_advancement_and_approving_moves_the_account_on()
    {
        var f = Seed();
        var winner = Account(f, 11);
        var loser = Account(f, 12);
        PostDeal(winner, 8000);
        PostDeal(loser, -10001);
        var page = RenderPage<IndexPage>();

        var active = await OpenTab<ActiveAccounts>(page, "Active Accounts");
        Search(active, f.User.Email);
        Assert.Contains("11", active.Find("tbody tr").TextContent);
        await active.InvokeAsync(() => active.Find("tbody tr button").Click());
        Assert.EndsWith($"/normevex/{winner.Id}", Navigation.Uri);

        var violated = await OpenTab<ViolatedAccounts>(page, "Violated Accounts");
        Search(violated, f.User.Email);
        var violatedOn = InStore(s => s.Violations.Single(v => v.TradeAccountId == loser.Id).Time.UtcDateTime);
        Assert.Contains(violatedOn.ToString("ddMMMyy hh:mm"), violated.Find("tbody tr").TextContent);

        var requests = await OpenTab<AdvancementRequests>(page, "Advancement Requests");
        Search(requests, f.User.Email);
        Assert.Contains("Phase 1", requests.Find("tbody tr").TextContent);
        await requests.InvokeAsync(() => requests.Find("tbody tr button").Click());
        requests.WaitForAssertion(() => Assert.Equal(f.Stages[1].Id, InStore(_ => winner.PlanStageId)), Wait);
    }

    [Fact]
    public void A_traders_home_lists_their_own_accounts_each_linking_to_its_dashboard()
    {
        var f = Seed(SignInAsNewTrader());
        Account(f, 21);
        var second = Account(f, 22);
        Account(Seed(), 23);

        var page = RenderPage<IndexPage>();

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

        RenderProviders();
        void Check()
        {
            var page = Render<NormevexPage>(p => p.Add(x => x.TradeAccountGuid, account.Id));
            page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("svg.apex-chart polyline").Count), Wait);
            Assert.Equal(new[] { 101500d, 101500d, 1500d }.Select(v => v.ToString("C")), page.FindAll(".mud-paper h5").Select(h => h.TextContent));
            Assert.All(page.FindAll("svg.apex-chart polyline"), line => Assert.Equal(3, line.GetAttribute("points").Split(' ').Length));
            Assert.Contains("31 T", page.Markup);
        }
        Check();
        var refused = Render<NormevexPage>(p => p.Add(x => x.TradeAccountGuid, others.Id));
        refused.WaitForAssertion(() => Assert.Contains("The trade account was not found.", refused.Markup), Wait);

        SignInAsAdmin();
        Check();
    }

    [Fact]
    public void Equity_below_the_max_or_the_daily_drawdown_limit_violates_the_account_at_the_deals_time()
    {
        // The maximum drawdown from the stage's starting balance: 90,000 holds, below it violates.
        var account = Account(Seed(dailyDrawdown: 0));
        Deal(account, -10000);
        Assert.Equal(TradeAccountStatus.Active, InStore(_ => account.Status));
        var time = DateTimeOffset.UtcNow;
        Deal(account, -1, time);
        Assert.Equal(TradeAccountStatus.Violated, InStore(_ => account.Status));
        Assert.Equal(time, InStore(s => s.Violations.Single(v => v.TradeAccountId == account.Id).Time));
        Deal(account, 20000);
        Assert.Empty(RequestsOf(account));

        // The daily drawdown from the balance the day started at (110,000): 104,500 holds.
        var daily = Account(Seed(maxDrawdown: 0));
        Deal(daily, 10000, DateTimeOffset.UtcNow.AddDays(-1));
        Deal(daily, -5500);
        Assert.Equal(TradeAccountStatus.Active, InStore(_ => daily.Status));
        Deal(daily, -1);
        Assert.Equal(TradeAccountStatus.Violated, InStore(_ => daily.Status));

        // A trailing drawdown from the highest balance (120,000): 108,000 holds.
        var trailing = Account(Seed(dailyDrawdown: 0, target: 0, trailing: true));
        Deal(trailing, 20000);
        Deal(trailing, -12000);
        Assert.Equal(TradeAccountStatus.Active, InStore(_ => trailing.Status));
        Deal(trailing, -1);
        Assert.Equal(TradeAccountStatus.Violated, InStore(_ => trailing.Status));
    }

    [Fact]
    public void Reaching_the_profit_target_opens_one_request_and_none_in_the_plans_last_stage()
    {
        var f = Seed();
        var account = Account(f);
        Deal(account, 7999);
        Assert.Empty(RequestsOf(account));
        var time = DateTimeOffset.UtcNow;
        Deal(account, 1, time);
        var request = Assert.Single(RequestsOf(account));
        Assert.Equal((AdvancementStatus.Open, f.Stages[0].Id, time), (request.Status, request.PlanStageId, request.RequestedOn));
        Deal(account, -100);
        Deal(account, 200);
        Assert.Single(RequestsOf(account));

        var last = Account(f, 2, stage: 1);
        Deal(last, 9000);
        Assert.Empty(RequestsOf(last));
    }

    [Fact]
    public async Task The_overview_counts_a_programs_accounts_opened_active_passed_and_failed_in_the_date_range()
    {
        var f = Seed();
        var older = Account(f, 1);
        InStore(_ => older.CreatedOn = DateTimeOffset.UtcNow.AddDays(-10));
        Deal(older, 8000);
        Deal(Account(f, 2), -10001);
        Account(Seed(), 3);
        await using var hub = await ConnectAdminHub();
        Assert.Equal("Trade account 1 moved to Phase 2.", await hub.InvokeAsync<string>("ApproveAdvancement", RequestsOf(older)[0].Id));

        async Task<string> Overview(int fromDays, int toDays)
        {
            var counts = await hub.InvokeAsync<PerformanceSummaryDto>("GetAccountsOverview",
                DateTime.UtcNow.AddDays(fromDays), DateTime.UtcNow.AddDays(toDays), f.Plan.ProgramName);
            return Counts(counts.totalActive, counts.newAccounts, counts.passed, counts.failed);
        }
        Assert.Equal(Counts(1, 2, 1, 1), await Overview(-20, 1));
        Assert.Equal(Counts(1, 1, 1, 1), await Overview(-1, 1));
        Assert.Equal(Counts(1, 1, 0, 0), await Overview(-20, -5));
        Assert.Contains(f.Plan.ProgramName, await hub.InvokeAsync<List<string>>("GetPrograms"));
    }

    [Fact]
    public async Task Approving_moves_the_account_to_the_next_stage_from_its_balance_and_disapproving_keeps_the_reason()
    {
        var f = Seed(dailyDrawdown: 0);
        var approved = Account(f, 1);
        var refused = Account(f, 2);
        Deal(approved, 8000);
        Deal(refused, 9000);
        await using var hub = await ConnectAdminHub();
        async Task<List<string>> Open() => (await hub.InvokeAsync<PagedResultDto<AdvancementRequestDto>>("GetAdvRequests", 0, 10, 1, 10, true, f.User.Email, "AccountNumber"))
            .Items.Select(r => $"{r.AccountNumber} {r.CurrentStage}").ToList();
        Assert.Equal(new[] { "1 Phase 1", "2 Phase 1" }, await Open());

        var id = RequestsOf(approved)[0].Id;
        Assert.Equal("Trade account 1 moved to Phase 2.", await hub.InvokeAsync<string>("ApproveAdvancement", id));
        Assert.Equal(f.Stages[1].Id, InStore(_ => approved.PlanStageId));
        Assert.Equal("The advancement request was not found or is already closed.", await hub.InvokeAsync<string>("DisapproveAdvancement", id, "Late"));
        await hub.InvokeAsync<string>("DisapproveAdvancement", RequestsOf(refused)[0].Id, "Disapproved");
        var closed = RequestsOf(refused)[0];
        Assert.Equal((AdvancementStatus.Disapproved, "Disapproved"), InStore(_ => (closed.Status, closed.Reason)));
        Assert.Empty(await Open());

        // The next stage measures its 10% drawdown from 108,000: 97,200.
        Deal(approved, -10800);
        Assert.Equal(TradeAccountStatus.Active, InStore(_ => approved.Status));
        Deal(approved, -1);
        Assert.Equal(TradeAccountStatus.Violated, InStore(_ => approved.Status));
    }

    [Fact]
    public async Task The_account_lists_page_by_skip_search_and_sort_and_refuse_a_trader()
    {
        var f = Seed();
        foreach (var number in new[] { 2L, 3, 1 })
            Account(f, number);
        Deal(Account(f, 4), -10001);
        await using var hub = await ConnectAdminHub();
        async Task<string> Page(int skip, string sorting, PerformanceState state)
        {
            var page = await hub.InvokeAsync<PagedResultDto<PerformanceListDto>>("GetPerformances", skip, 2, skip / 2, 2, f.User.Email, sorting, state);
            return $"{page.TotalRows}: {string.Join(" ", page.Items.Select(r => r.AccountNumber))}";
        }
        Assert.Equal("3: 3 2", await Page(0, "DESC AccountNumber", PerformanceState.Active));
        Assert.Equal("3: 3", await Page(2, "ASC AccountNumber", PerformanceState.Active));
        Assert.Equal("1: 4", await Page(0, "ASC ViolatedDate", PerformanceState.Violated));

        SignInAsNewTrader();
        await using var trader = await ConnectAdminHub();
        await Assert.ThrowsAsync<HubException>(() => trader.InvokeAsync<List<string>>("GetPrograms"));
    }
}
