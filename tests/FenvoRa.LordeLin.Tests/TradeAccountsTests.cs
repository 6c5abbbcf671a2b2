/*
 * Trade accounts: the admin's list with its live balance and equity, delete, the add page (new and
 * existing accounts through its four lookups), the edit page, configuring an account from a plan,
 * the socket debug page.
 */
using Bunit;
using FenvoRa.Api.Controllers;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Pages.Admin.TradeAccounts;
using FenvoRa.LordeLin.Pages.Plans;
using FenvoRa.LordeLin.Pages.Settings;
using FenvoRa.LordeLin.Theme;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// Exercises the admin trade-account pages under bunit against a shared store. Each test seeds its
/// own user, broker server and two-stage plan through Seed, adds an account through SeedAccount
/// where it needs one, then drives the page through clicks and lookup dialogs. It then checks the
/// store, the rendered rows or the navigation URI. Pick and PickAll open the lookups by the index
/// of their plus button, so the order user, broker, plan, stage matters. PostDeal posts a deal to
/// the API, and the test then checks that the list page or the socket debug page shows it.
/// </summary>
public class TradeAccountsTests : BrokerAndPlanTestContext
{
    /// <summary>
    /// Upper bound for each retried assertion here; rendering, navigation and hub pushes happen
    /// asynchronously, so checks poll until this elapses.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    /// <summary>
    /// A user, an MT4 broker server and a plan of two stages on it (100k and 200k), all of this test.
    /// </summary>
    private sealed record Fixture(User User, BrokerServer Broker, CreateOrEditPlanDto Plan, List<CreateOrEditPlanStageDto> Stages);

    private Fixture Seed()
    {
        // "ta" plus the first ten hex digits of a new GUID, twelve characters in all, so the
        // email, plan and program names differ between tests and a search matches only this test's
        // rows.
        var tag = $"ta{Guid.NewGuid():N}"[..12];
        var broker = SeedServer(Unique("Srv"));
        return InStore(store =>
        {
            var user = store.AddUser($"{tag}@example.com", null, tag, "Holder", "Trader");
            var plan = new CreateOrEditPlanDto { Id = Guid.NewGuid(), PlanName = $"Plan {tag}", SKU = "S", ProgramName = $"Prog {tag}" };
            store.Plans.Add(plan);
            // The index becomes the stage number: Phase 1 is stage 0 with 100000 and Phase 2 is
            // stage 1 with 200000. Both stages default to this fixture's broker, and the three
            // fractions are the rules the configure test reads.
            var stages = new[] { ("Phase 1", 100000d), ("Phase 2", 200000d) }.Select((s, i) => new CreateOrEditPlanStageDto
            {
                Id = Guid.NewGuid(), PlanId = plan.Id, stage = i, StageName = s.Item1, BrokerType = 1, InitialBalance = s.Item2,
                DefaultBrokerId = broker.Id, MaxDrawdown = 0.1, DailyDrawdown = 0.05, ProfitTarget = 0.08
            }).ToList();
            store.PlanStages.AddRange(stages);
            return new Fixture(user, broker, plan, stages);
        });
    }

    /// <summary>
    /// Places the account on the fixture's broker, plan and first stage with 1000 as its last
    /// argument; the list test expects 749.50 after a deal of -250.5, so the deal is applied to
    /// that 1000.
    /// </summary>
    private TradeAccount SeedAccount(Fixture f, long number, User user = null) =>
        InStore(store => store.AddTradeAccount((user ?? f.User).Id, f.Broker.Id, f.Plan.Id, f.Stages[0].Id, "T", number, 1000));

    /// <summary>
    /// Blocks on the API call so the synchronous tests can post deals inline; callers either check
    /// IsSuccessStatusCode or ignore the response.
    /// </summary>
    private Models.ApiResponseWrapper<System.Text.Json.JsonElement> PostDeal(TradeAccount account, decimal profit) =>
        Services.GetRequiredService<IHttpService>().Post<PostDealInput, System.Text.Json.JsonElement>("TradeAccounts/PostDeal",
            new PostDealInput { TradeAccountId = account.Id, Profit = profit }).GetAwaiter().GetResult();

    /// <summary>
    /// Opens the lookup behind the page's n-th plus button and picks the row holding the text,
    /// searching for it first where the lookup has a search box.
    /// </summary>
    private void Pick<T>(IRenderedComponent<T> page, int button, string text, bool search = true) where T : IComponent
    {
        // The selector matches plus buttons laid out in card content or in a grid, so one helper
        // serves every page here; the index counts matched buttons in document order.
        page.FindAll(".mud-card-content button.mud-icon-button, .mud-grid button.mud-icon-button")[button].Click();
        if (search)
            Search(Dialogs, text);
        else
            Dialogs.WaitForAssertion(() => Assert.NotEmpty(Dialogs.FindAll("tbody tr")), Wait);
        Click(Dialogs, "tbody tr", text);
        // Waiting for the dialog to close makes sure the pick has reached the page before the next
        // button is pressed.
        Dialogs.WaitForAssertion(() => Assert.Empty(Dialogs.FindAll(".mud-dialog")), Wait);
    }

    private void PickAll(IRenderedComponent<AddTradeAccount> page, Fixture f, string stage)
    {
        Pick(page, 0, f.User.Email);
        Pick(page, 1, f.Broker.Title);
        Pick(page, 2, f.Plan.PlanName);
        // The stage lookup has no search box, so it is the only pick made without searching.
        Pick(page, 3, stage, search: false);
    }

    private List<TradeAccount> AccountsOf(User user) => InStore(s => s.TradeAccounts.Where(a => a.UserId == user.Id).ToList());

    [Fact]
    public void The_list_finds_an_account_shows_deals_live_and_opens_view_edit_and_add()
    {
        var f = Seed();
        var account = SeedAccount(f, 910001);
        var page = RenderPage<TradeAccounts>();
        Search(page, f.User.Email);
        // The page's hub calls are awaited before posting, so the deal posted next can reach the
        // row.
        AwaitHubCalls();

        Assert.True(PostDeal(account, -250.5m).IsSuccessStatusCode);
        // 1000 - 250.50 = 749.50, shown in the row once the deal is pushed to the page.
        page.WaitForAssertion(() => Assert.Contains("749.50", page.Find("tbody tr").TextContent), Wait);

        // Row buttons by index: 0 opens the view, 1 the edit page, 2 the delete confirmation.
        page.FindAll("tbody tr button")[0].Click();
        page.WaitForAssertion(() => Assert.EndsWith($"/normevex/{account.Id}", Navigation.Uri), Wait);
        page.FindAll("tbody tr button")[1].Click();
        page.WaitForAssertion(() => Assert.EndsWith($"/admin/editTradeAccount/{account.Id}", Navigation.Uri), Wait);
        page.Find("button.mud-fab").Click();
        page.WaitForAssertion(() => Assert.EndsWith("/admin/addTradeAccount", Navigation.Uri), Wait);
    }

    [Fact]
    public void Delete_asks_and_removes_the_account()
    {
        var f = Seed();
        var account = SeedAccount(f, 910002);
        var page = RenderPage<TradeAccounts>();
        Search(page, f.User.Email);
        page.FindAll("tbody tr button")[2].Click();

        Dialogs.WaitForElement(".mud-dialog");
        Click(Dialogs, ".mud-dialog button", "Delete");

        // Nothing is removed until the dialog's Delete is pressed.
        page.WaitForAssertion(() => Assert.False(InStore(s => s.TradeAccounts.Contains(account))), Wait);
    }

    [Fact]
    public void Add_page_creates_a_new_account_in_the_chosen_stage_with_a_custom_initial_balance()
    {
        var f = Seed();
        var page = RenderPage<AddTradeAccount>();
        Pick(page, 0, f.User.Email);
        Pick(page, 1, f.Broker.Title);
        Pick(page, 2, f.Plan.PlanName);
        // The stage lookup is opened here without Pick so that its table can be checked before a
        // row is chosen.
        page.FindAll(".mud-card-content button.mud-icon-button")[3].Click();
        Dialogs.WaitForAssertion(() => Assert.Equal(2, Dialogs.FindAll("tbody tr").Count), Wait);
        // Header texts and the rows' data-label attributes are checked separately, each exactly as
        // the dialog renders it.
        Assert.Equal(new[] { "Stage Name", "Initial Balnace", "Is Funded?", "Terminal Type" }, Dialogs.FindAll("th").Select(h => h.TextContent.Trim()));
        // Phase 2 shows its 200000 balance, is not funded, and shows terminal type 1, which
        // matches the seeded BrokerType.
        Assert.Equal(new[] { "Phase 2", "200000", "False", "1" }, Dialogs.FindAll("tbody tr")[1].QuerySelectorAll("td").Select(c => c.TextContent.Trim()));
        Assert.Equal(new[] { "Stage Name", "Initial Balance", "Is Funded?", "Terminal Type" }, Dialogs.FindAll("tbody tr")[1].QuerySelectorAll("td").Select(c => c.GetAttribute("data-label")));
        Click(Dialogs, "tbody tr", "Phase 2");
        page.WaitForAssertion(() => Assert.Equal("Phase 2", page.FindAll("input.mud-input-slot")[3].GetAttribute("value")), Wait);

        // The fifth input is the title; turning the switch on adds a sixth input for a custom
        // initial balance.
        Fill(page.FindAll("input.mud-input-slot")[4], "Mine");
        page.Find(".mud-switch input").Change(true);
        page.WaitForAssertion(() => Assert.Equal(6, page.FindAll("input.mud-input-slot").Count), Wait);
        Fill(page.FindAll("input.mud-input-slot")[5], "25000");
        page.Find("form").Submit();

        page.WaitForAssertion(() => Assert.Single(AccountsOf(f.User)), Wait);
        var created = AccountsOf(f.User)[0];
        // Balance and equity both take the custom 25000 instead of the stage's 200000.
        Assert.Equal((f.Broker.Id, f.Plan.Id, f.Stages[1].Id, "Mine", 25000m, 25000m), (created.BrokerId, created.PlanId, created.PlanStageId, created.Title, created.Balance, created.Equity));
        page.WaitForAssertion(() => Assert.EndsWith("/admin/accounts", Navigation.Uri), Wait);
    }

    [Fact]
    public void Add_page_shows_the_stand_ins_validation_and_then_adds_an_existing_account_with_its_number()
    {
        var f = Seed();
        var page = RenderPage<AddTradeAccount>();
        // The second radio switches the page to an existing account, which brings in the Account
        // Number field.
        page.FindAll(".mud-radio input")[1].Click();
        page.WaitForAssertion(() => Assert.Contains("Account Number", page.Markup), Wait);
        Fill(page.FindAll("input.mud-input-slot")[5], "4455667");
        page.Find("form").Submit();
        // Submitting with nothing picked lists the validation errors in the expand panel.
        page.WaitForAssertion(() => Assert.Contains("User is required.", page.Find(".mud-expand-panel").TextContent), Wait);

        PickAll(page, f, "Phase 1");
        page.Find("form").Submit();

        page.WaitForAssertion(() => Assert.Single(AccountsOf(f.User)), Wait);
        var created = AccountsOf(f.User)[0];
        // The typed number is kept, and with no custom balance the balance comes from Phase 1:
        // 100000.
        Assert.Equal((4455667L, 100000m), (created.Number, created.Balance));
    }

    [Fact]
    public void Edit_page_changes_user_broker_and_number_after_confirming()
    {
        var f = Seed();
        var other = Seed();
        var account = SeedAccount(f, 910003);
        // The edit page is given a "Pallete" cascading value; here it is the dark palette.
        var page = RenderPage<EditTradeAccount>(p => p.Add(x => x.TradeAccountId, account.Id.ToString())
            .AddCascadingValue("Pallete", (INormevexPallete)new DarkTTTPalette()));
        // The account's current user in the first box shows the page has loaded it.
        page.WaitForAssertion(() => Assert.Equal(f.User.Email, page.FindAll("input.mud-input-slot")[0].GetAttribute("value")), Wait);

        Pick(page, 0, other.User.Email);
        Pick(page, 1, other.Broker.Title);
        Fill(page.FindAll("input.mud-input-slot")[2], "910004");
        page.Find("form").Submit();
        // Submitting asks for confirmation first; the account changes only after Save.
        Dialogs.WaitForElement(".mud-dialog");
        Click(Dialogs, ".mud-dialog button", "Save");

        // The seeded account object itself is read, so the saved changes must land on that
        // instance in the store.
        page.WaitForAssertion(() => Assert.Equal((other.User.Id, other.Broker.Id, 910004L), InStore(_ => (account.UserId, account.BrokerId, account.Number))), Wait);
    }

    [Fact]
    public void Configure_page_shows_the_first_stages_rules_once_and_creates_the_account_for_the_user()
    {
        var f = Seed();
        var page = RenderPage<PlanConfigPage>();
        page.WaitForAssertion(() => Click(page, "button", f.Plan.ProgramName), Wait);
        // "$100k" stands for Phase 1's 100000 balance.
        page.WaitForAssertion(() => Click(page, "button", "$100k"), Wait);
        page.WaitForAssertion(() => Assert.Contains("Overall Drawdown", page.Markup), Wait);
        // Each rule text holds a percentage and then the rule's name; slicing after the first '%'
        // leaves the name. Exactly three names show that the rules of only one stage are shown.
        Assert.Equal(new[] { "Overall Drawdown", "Daily Loss Limit", "Profit Target" },
            page.FindAll(".mud-typography-body2").Select(t => t.TextContent[(t.TextContent.IndexOf('%') + 1)..].Trim()));
        // C0 formats the size as currency with no decimals in the current culture.
        Assert.Contains($"Account Size {100000d:C0}", page.Markup);

        Pick(page, 0, f.User.Email);
        Click(page, "button", "Choose");

        page.WaitForAssertion(() => Assert.Single(AccountsOf(f.User)), Wait);
        // The new account gets the first stage, that stage's default broker and its balance.
        Assert.Equal((f.Stages[0].Id, f.Broker.Id, 100000m), (AccountsOf(f.User)[0].PlanStageId, AccountsOf(f.User)[0].BrokerId, AccountsOf(f.User)[0].Balance));
        page.WaitForAssertion(() => Assert.EndsWith("/admin/accounts", Navigation.Uri), Wait);
    }

    [Fact]
    public async Task Socket_debug_page_shows_an_accounts_deals_until_stopped()
    {
        var f = Seed();
        var account = SeedAccount(f, 910005);
        var page = RenderPage<SocketDebug>();
        page.Find("#accountNumber").Change(account.Number.ToString());

        // Signed out, the hub refuses the stream, and the page stays ready to start it.
        var tokens = new Dictionary<string, string>(Storage.Items);
        // With the stored items removed the page is signed out; the copy lets them be put back
        // afterwards.
        Storage.Items.Clear();
        await page.FindAll("button").First(b => b.TextContent.Contains("Start Stream")).ClickAsync(new());
        Assert.Contains("Start Stream", page.Markup);
        // Restoring the items lets the next Start Stream be accepted.
        foreach (var item in tokens)
            Storage.Items[item.Key] = item.Value;

        Click(page, "button", "Start Stream");

        // The subscription is made in the background: deals are posted until one is shown. The
        // page renders from the hub's thread, which the browser allows and bunit does not, so the
        // test renders it again itself.
        for (var i = 1; !page.Markup.Contains("\"ticket\":"); i++)
        {
            // At most ten posts half a second apart, about five seconds, before the test fails.
            Assert.True(i <= 10, "no deal arrived");
            PostDeal(account, 5);
            Thread.Sleep(500);
            page.Render(_ => { });
        }
        // Each deal is shown as JSON that carries the account number.
        Assert.Contains("\"account\":910005", page.Find(".terminal-style div").TextContent);

        Click(page, "button", "Stop Stream");
        // Lines shown at stop time; a deal posted after stopping must not add one.
        var shown = page.FindAll(".terminal-style div").Count;
        // The pause lets the stop take effect before the deal is posted.
        Thread.Sleep(500);
        PostDeal(account, 5);
        Thread.Sleep(1000);
        page.Render(_ => { });
        Assert.Equal(shown, page.FindAll(".terminal-style div").Count);
    }
}
