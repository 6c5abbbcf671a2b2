/*
 * Plans and their stages: the plan list, its new and delete actions, the stage page (stage tabs
 * saved with their default broker, edit plan, add, reorder and delete a stage), the plan tabs page.
 */
using Bunit;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.LordeLin.Pages.Admin.Plans;
using FenvoRa.LordeLin.Pages.Admin.PlanStages;
using MudBlazor;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// Drives the plan list, the stage page and the plan tabs page with bUnit, seeding data straight
/// into the backend's store and then checking both the rendered markup and the store. Each test
/// seeds its own plan under a Unique name, renders a page, acts through the page or the shared
/// dialog and popover providers, and polls with WaitForAssertion because the pages load their data
/// asynchronously. SeedPlan and StoredStages touch the store only through InStore. RenderStages
/// returns only after the first stage form is rendered, so later lookups see the loaded tabs.
/// </summary>
public class PlansTests : BrokerAndPlanTestContext
{
    /// <summary>
    /// Each tuple gives a stage's name, BrokerType, InitialBalance and DefaultBrokerId, and the
    /// plan's SKU is always "SKU"; the plan object that was added is the one returned.
    /// </summary>
    private CreateOrEditPlanDto SeedPlan(string name, string program = "Student", params (string Name, int Type, double Balance, Guid? Broker)[] stages) =>
        InStore(store =>
        {
            var plan = new CreateOrEditPlanDto { Id = Guid.NewGuid(), PlanName = name, SKU = "SKU", ProgramName = program };
            store.Plans.Add(plan);
            // Stage numbers follow argument order from 0, so ("A"), ("B"), ("C") are stored as
            // stages 0, 1 and 2, which the reorder and delete tests read back.
            for (var i = 0; i < stages.Length; i++)
                store.PlanStages.Add(new CreateOrEditPlanStageDto
                {
                    Id = Guid.NewGuid(), PlanId = plan.Id, stage = i, StageName = stages[i].Name, BrokerType = stages[i].Type,
                    InitialBalance = stages[i].Balance, DefaultBrokerId = stages[i].Broker
                });
            // The returned instance is the one kept in the store, so the edit test can read the
            // saved name from it and the delete test can look it up with Contains.
            return plan;
        });

    /// <summary>
    /// Formats each stored stage as "stage:name", for example "0:C", in the order StagesOf returns
    /// them, so one Equal checks both the numbering and the order.
    /// </summary>
    private List<string> StoredStages(Guid planId) => InStore(store => store.StagesOf(planId).Select(s => $"{s.stage}:{s.StageName}").ToList());

    private IRenderedComponent<PlanStageManagement> RenderStages(CreateOrEditPlanDto plan)
    {
        // The page takes the plan id as a string parameter.
        var page = RenderPage<PlanStageManagement>(p => p.Add(x => x.planId, plan.Id.ToString()));
        // The stage page is ready only once a form sits inside the tab panels, and the 20-second
        // wait covers loading the plan and its stages.
        page.WaitForElement(".mud-tabs-panels form", TimeSpan.FromSeconds(20));
        return page;
    }

    /// <summary>
    /// Tab titles are trimmed so surrounding whitespace in the tab markup does not affect
    /// comparisons.
    /// </summary>
    private List<string> Tabs(IRenderedComponent<PlanStageManagement> page) => page.FindAll(".mud-tab").Select(t => t.TextContent.Trim()).ToList();

    /// <summary>
    /// Types into a form's default-broker box and picks the broker from the list it opens; the form
    /// loads its brokers as it opens, so typing is tried again until they are there.
    /// </summary>
    private void ChooseBroker<T>(IRenderedComponent<T> form, int input, string title) where T : Microsoft.AspNetCore.Components.IComponent
    {
        // There are at most five attempts: the exception filter swallows failures on attempts 1 to
        // 4, and a failure on attempt 5 propagates to the test.
        for (var attempt = 1; ; attempt++)
        {
            // Odd attempts type the full title and even ones drop its last character, so each
            // attempt types text that differs from the one before, for example "Alpha", "Alph",
            // "Alpha".
            form.FindAll("input.mud-input-slot")[input].Input(attempt % 2 == 1 ? title : title[..^1]);
            try
            {
                // Click is retried inside WaitForAssertion for up to two seconds until a list item
                // carrying the title appears in the popover and is clicked; only a successful
                // click ends the loop.
                Popovers.WaitForAssertion(() => Click(Popovers, ".mud-list-item", title), TimeSpan.FromSeconds(2));
                return;
            }
            catch (Bunit.Extensions.WaitForHelpers.WaitForFailedException) when (attempt < 5)
            {
            }
        }
    }

    [Fact]
    public void The_plan_list_finds_a_plan_and_opens_its_stages()
    {
        var plan = SeedPlan(Unique("Find"));
        var page = RenderPage<PlansIndex>();
        Search(page, plan.PlanName);

        // The click and the URL check are retried together because the found row and its Stages
        // button appear only after the search result has rendered.
        page.WaitForAssertion(() =>
        {
            Click(page, "tbody tr button", "Stages");
            Assert.EndsWith($"/plan/stages/{plan.Id}", Navigation.Uri);
        }, TimeSpan.FromSeconds(20));
    }

    [Fact]
    public void New_plan_dialog_creates_the_plan()
    {
        var name = Unique("Created");
        var page = RenderPage<PlansIndex>();
        // The floating action button opens the new-plan dialog.
        page.Find("button.mud-fab").Click();
        Dialogs.WaitForElement(".mud-dialog form");

        // The dialog's inputs are filled by position: plan name, then SKU, then program name.
        Fill(Dialog.QuerySelectorAll("input")[0], name);
        Fill(Dialog.QuerySelectorAll("input")[1], "ST-1");
        Fill(Dialog.QuerySelectorAll("input")[2], "Student");
        Dialogs.Find(".mud-dialog form").Submit();

        // All three fields must be stored together on the same plan, which is matched by its
        // unique name.
        page.WaitForAssertion(() => Assert.Contains(InStore(s => s.Plans.ToList()), p => p.PlanName == name && p.SKU == "ST-1" && p.ProgramName == "Student"), TimeSpan.FromSeconds(20));
        Search(page, name);
    }

    [Fact]
    public void Delete_removes_the_plan_with_its_stages()
    {
        var plan = SeedPlan(Unique("Drop"), "Student", ("One", 1, 1000, null));
        var page = RenderPage<PlansIndex>();
        Search(page, plan.PlanName);
        // The last button in the found row opens the delete confirmation.
        page.FindAll("tbody tr button").Last().Click();

        Dialogs.WaitForElement(".mud-dialog");
        Click(Dialogs, ".mud-dialog button", "Delete");

        // The seeded instance is looked up by reference, so this passes once that object has left
        // the store.
        page.WaitForAssertion(() => Assert.False(InStore(s => s.Plans.Contains(plan))), TimeSpan.FromSeconds(20));
        // The plan's seeded stage must be gone too, so deleting a plan also removes its stages.
        Assert.Empty(StoredStages(plan.Id));
    }

    [Fact]
    public void The_stage_tabs_show_the_stages_in_order_and_save_a_stage_with_its_default_broker()
    {
        var first = SeedServer(Unique("First"));
        var second = SeedServer(Unique("Second"));
        // Only the first stage has a default broker (first), so the form must show first's title
        // and then switch it to second.
        var plan = SeedPlan(Unique("Tabs"), "Student", ("Phase 1", 1, 10000, first.Id), ("Phase 2", 2, 10000, null));
        var page = RenderStages(plan);

        Assert.Equal(new[] { "Phase 1", "Phase 2" }, Tabs(page));
        var form = page.FindComponent<EditPlanStage>();
        // Input slot 1 of the first stage's form is the default-broker box; it shows the broker's
        // title only after the form has loaded its brokers.
        form.WaitForAssertion(() => Assert.Equal(first.Title, form.FindAll("input.mud-input-slot")[1].GetAttribute("value")), TimeSpan.FromSeconds(20));

        ChooseBroker(form, 1, second.Title);
        form.Find("form").Submit();

        // After submitting, stage 0 in the store must point to second instead of first.
        page.WaitForAssertion(() => Assert.Equal(second.Id, InStore(s => s.StagesOf(plan.Id)[0].DefaultBrokerId)), TimeSpan.FromSeconds(20));
    }

    [Fact]
    public void Edit_plan_dialog_saves_the_plan_and_the_page_shows_it()
    {
        var plan = SeedPlan(Unique("Old"), "Student", ("One", 1, 1000, null));
        var renamed = Unique("Renamed");
        var page = RenderStages(plan);
        // The Edit button on the stage page opens the plan dialog.
        Click(page, "button", "Edit");

        // The dialog's first input is the plan name; waiting for it to hold the current name
        // ensures the plan has loaded before it is overwritten.
        Dialogs.WaitForAssertion(() => Assert.Equal(plan.PlanName, Dialogs.Find(".mud-dialog input").GetAttribute("value")), TimeSpan.FromSeconds(20));
        Fill(Dialog.QuerySelector("input"), renamed);
        Dialogs.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains(renamed, page.Markup), TimeSpan.FromSeconds(20));
        // The name is read from the seeded instance inside InStore, so the stored plan itself must
        // carry the new name.
        Assert.Equal(renamed, InStore(_ => plan.PlanName));
    }

    [Fact]
    public void Add_stage_dialog_places_the_new_stage_last_with_its_platform_and_broker()
    {
        var broker = SeedServer(Unique("Default"));
        var plan = SeedPlan(Unique("Grow"), "Student", ("Phase 1", 1, 10000, null));
        var page = RenderStages(plan);
        // The first header button opens the add-stage dialog.
        page.FindAll(".mud-tabs-header button")[0].Click();
        Dialogs.WaitForElement(".mud-dialog form");

        // In this dialog, input slot 0 is the stage name, slot 1 the default broker and slot 3 the
        // initial balance.
        Fill(Dialog.QuerySelectorAll("input.mud-input-slot")[0], "Funded");
        // Choosing the MT5 radio is what the assertion below expects to be stored as BrokerType 2.
        Dialogs.FindAll(".mud-radio").First(r => r.TextContent.Contains("MT5")).QuerySelector("input")!.Click();
        ChooseBroker(Dialogs, 1, broker.Title);
        Fill(Dialog.QuerySelectorAll("input.mud-input-slot")[3], "50000");
        Dialogs.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Equal(new[] { "Phase 1", "Funded" }, Tabs(page)), TimeSpan.FromSeconds(20));
        var added = InStore(s => s.StagesOf(plan.Id)[1]);
        // With one existing stage numbered 0, the new one must be stage 1, with BrokerType 2 from
        // MT5, the chosen broker and a balance of 50000.
        Assert.Equal((1, 2, broker.Id, 50000d), (added.stage, added.BrokerType, added.DefaultBrokerId.Value, added.InitialBalance));
    }

    [Fact]
    public void Reorder_dialog_saves_the_dragged_order()
    {
        // The three stages are stored as 0:A, 1:B and 2:C before the drag.
        var plan = SeedPlan(Unique("Order"), "Student", ("A", 1, 1, null), ("B", 1, 1, null), ("C", 1, 1, null));
        var page = RenderStages(plan);
        // The stand-in answers once the dialog stands, as a backend over a network does.
        InStore(_ =>
        {
            // The second header button opens the reorder dialog; clicking it and waiting for its
            // drop zone both happen inside the InStore callback.
            page.FindAll(".mud-tabs-header button")[1].Click();
            return Dialogs.WaitForElement(".mud-drop-zone", TimeSpan.FromSeconds(20));
        });
        // The dialog is usable once it lists all three stages.
        Dialogs.WaitForAssertion(() => Assert.Equal(3, Dialogs.FindAll(".mud-dialog .mud-list-item").Count), TimeSpan.FromSeconds(20));

        // C is dragged in front of A.
        Dialogs.FindAll(".mud-drop-item").First(i => i.TextContent.StartsWith("C")).DragStart();
        // Entering the preview slot at the start of the zone and then dropping places C before A.
        Dialogs.Find(".mud-drop-item-preview-start").DragEnter();
        Dialogs.Find(".mud-drop-zone").Drop();
        Click(Dialogs, ".mud-dialog button", "Submit");

        // The store renumbers the stages from 0 in the new order, so C, which was 2, becomes 0 and
        // A and B move up by one.
        page.WaitForAssertion(() => Assert.Equal(new[] { "0:C", "1:A", "2:B" }, StoredStages(plan.Id)), TimeSpan.FromSeconds(20));
        // The tabs must follow the stored order once the page has reloaded the stages.
        page.WaitForAssertion(() => Assert.Equal(new[] { "C", "A", "B" }, Tabs(page)), TimeSpan.FromSeconds(20));
    }

    [Fact]
    public void Deleting_a_stage_asks_and_renumbers_the_rest()
    {
        var plan = SeedPlan(Unique("Cut"), "Student", ("A", 1, 1, null), ("B", 1, 1, null), ("C", 1, 1, null));
        var page = RenderStages(plan);
        // The button inside the first tab asks to delete stage A.
        page.FindAll(".mud-tab")[0].QuerySelector("button")!.Click();

        Dialogs.WaitForElement(".mud-dialog");
        Click(Dialogs, ".mud-dialog button", "Delete");

        page.WaitForAssertion(() => Assert.Equal(new[] { "B", "C" }, Tabs(page)), TimeSpan.FromSeconds(20));
        // The remaining stages are renumbered from 0: B goes from 1 to 0 and C from 2 to 1.
        Assert.Equal(new[] { "0:B", "1:C" }, StoredStages(plan.Id));
    }

    [Fact]
    public void The_plan_tabs_page_adds_and_removes_tabs()
    {
        var page = RenderPage<PlanManagement>();
        // The page starts with three fixed tabs and needs no seeded data.
        Assert.Equal(new[] { "Tab A", "Tab B", "Tab C" }, page.FindAll(".mud-tab").Select(t => t.TextContent.Trim()));

        // The header button adds a fourth tab, Tab D.
        page.Find(".mud-tabs-header button").Click();
        var tabs = page.FindComponent<MudTabs>().Instance;
        // Before removal, a panel with the same Tag as the first panel is built so its header can
        // be rendered afterwards.
        var removed = new MudTabPanel { Tag = tabs.Panels[0].Tag };
        // The last button in the first tab closes that tab.
        page.FindAll(".mud-tab")[0].QuerySelectorAll("button").Last().Click();

        Assert.Equal(new[] { "Tab B", "Tab C", "Tab D" }, page.FindAll(".mud-tab").Select(t => t.TextContent.Trim()));
        // In the browser the tabs render the header of a panel they are removing once more.
        Assert.Empty(Render(tabs.TabPanelHeader(removed)).Markup.Trim());
    }
}
