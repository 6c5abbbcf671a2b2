/*
 * Runs an admin page that creates a trading account for a chosen user, in steps: pick MT4 or MT5,
 * pick a program, then pick an account size from that program's plans. Each click re-queries the
 * plan services and overwrites the shared fields (programs, planList, selectedPlan, firstStage),
 * then requests a re-render. The page is built in C# through RenderTreeBuilder rather than markup.
 * The selection column is always shown, and the plan summary card appears once a plan list has
 * loaded. The card's Choose button checks that a user and a plan are set before it sends the
 * create-account command and navigates away on success.
 */
using FenvoRa.AppResources;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.CreateTradeAccount;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Pages.Identity.Users;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Plans;

[Route("/configure-account")]
public class PlanConfigPage : ComponentBase
{
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = default!;
    [Inject] private IUsersClient UsersClient { get; set; } = default!;

    [Inject] private IPlanClient planClient { get; set; }
    [Inject] private IPlanStageClient planStageClient { get; set; }
    [Inject] private ITradeAccountsClient tradeClient { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }


    /// <summary>
    /// Sets the breadcrumb trail first and then loads the program list, so the trail is in place
    /// even when the program request fails.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new(Resource.Home, "/", false),
            new("Configure New Account", "#", true)
        });


        // No trade type has been clicked yet, so the first query passes a null selectedTradeType.
        await FetchProgramsAsync();
    }

    protected CreateTradeAccountCommand CreateTradeAccountCommand = new();
    private GetUsersResponse GetUsersResponse { get; set; } = new();
    protected string FullName { get; set; }

    /// <summary>
    /// Reloads the program buttons for the current trade type. It is called once at start-up and
    /// again on every MT4/MT5 click.
    /// </summary>
    private async Task FetchProgramsAsync()
    {
        var response = await planClient.GetPrograms(selectedTradeType);
        if (response.IsSuccessStatusCode)
        {
            programs = response.Payload.Programs;
            // A re-render is requested so the new program buttons replace the loading placeholder.
            InvokeAsync(StateHasChanged);
        }
        else
        {
            // On failure, programs keeps its earlier value. On the first load that value is null,
            // so the skeleton placeholder stays on screen.
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }

    /// <summary>
    /// While this is null, the program group shows a loading skeleton instead of buttons.
    /// </summary>
    private List<string> programs;
    private string mt4 = "MT4";
    private string mt5 = "MT5";
    /// <summary>
    /// Holds the raw string from the mt4/mt5 fields. It is sent both to GetPrograms and as the Type
    /// filter for GetPlansByProgram.
    /// </summary>
    private string selectedTradeType;

    /// <summary>
    /// Changing the trade type refetches programs but leaves planList and selectedPlan as they
    /// were.
    /// </summary>
    private async Task UpdateSelectedTradeType(string tradeType)
    {
        selectedTradeType = tradeType;
        await FetchProgramsAsync();
    }

    /// <summary>
    /// Loads the plans whose program matches the clicked name, filtered by the current trade type,
    /// and clears any earlier plan choice.
    /// </summary>
    private async Task UpdateSelectedProgram(string program)
    {
        var response = await planClient.GetPlansByProgram(new GetAllRecordInput
        {
            Type = selectedTradeType,
            SearchText = program
        });
        if (response.IsSuccessStatusCode)
        {
            var pagedResult = response.Payload.Plans;


            // The sort is ascending by InitialBalance, so the account-size buttons run from
            // smallest to largest.
            planList = pagedResult.Items.OrderBy(a => a.InitialBalance).ToList();
            // Both fields are cleared so the summary card cannot keep showing a plan or stage
            // rules from the previously chosen program.
            selectedPlan = null;
            firstStage = null;
            InvokeAsync(StateHasChanged);
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }

    [Inject] ISnackbar Snackbar { get; set; }

    /// <summary>
    /// Handles the card's Choose button. The user check comes before the plan check, so with
    /// neither set only the user error is shown.
    /// </summary>
    private async Task ChoosePlan()
    {
        if (selectedUser == null)
        {
            Snackbar.Add("Please select a user before choosing a plan.", Severity.Error);
            return;
        }

        if (selectedPlan == null)
        {
            Snackbar.Add("Please select a plan before creating this trade account.", Severity.Error);
            return;
        }

        Guid.TryParse(selectedUser.Id, out var userId);

        // CreateNew is set to true, and the plan name doubles as the account title.
        var createCommand = new CreateTradeAccountCommand
        {
            CreateNew = true, UserId = userId, PlanId = selectedPlan.Id, Title = selectedPlan.PlanName
        };

        ApiResponseWrapper<CreateTradeAccountResponse> apiResponseWrapper =
            await tradeClient.CreateTradeAccount(createCommand);

        if (apiResponseWrapper.IsSuccessStatusCode)
        {
            Snackbar.Add(apiResponseWrapper.Payload.SuccessMessage, Severity.Success);
            // The path has no leading slash, so it resolves against the app's base URI, and the
            // navigation stays client-side without a page reload.
            NavigationManager.NavigateTo("admin/accounts", false);
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(apiResponseWrapper.ApiErrorResponse);
        }
    }

    /// <summary>
    /// Starts empty rather than null, so the Count checks in the render code work before any
    /// program is picked.
    /// </summary>
    private List<PlanDto> planList = new List<PlanDto>();
    private PlanDto selectedPlan { get; set; }

    /// <summary>
    /// Labels the size buttons in thousands. For example, an InitialBalance of 50000 gives 50
    /// formatted with N0, which renders as "$50k".
    /// </summary>
    private string RepresentPlanValue(PlanDto planItem)
    {
        return "$" + (planItem.InitialBalance / 1000).ToString("N0") + "k";
    }

    /// <summary>
    /// Opens the user lookup dialog with the current selection passed in. It waits for the dialog
    /// to close before it reads the result.
    /// </summary>
    private async Task ShowUsersLookup()
    {
        var otherParameters = new DialogParameters { { nameof(UsersLookupDialog.SelectedUser), selectedUser } };

        var dialog = await DialogService.ShowAsync<UsersLookupDialog>("Assign Users", otherParameters,
            new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.Large });

        var result = await dialog.Result;

        // A cancelled dialog leaves both selectedUser and the displayed FullName unchanged.
        // Otherwise the result data is cast to UserItem.
        if (!result.Canceled)
        {
            selectedUser = (UserItem)result.Data;
            FullName = selectedUser.FullName;
        }
    }

    private UserItem selectedUser;

    /// <summary>
    /// The plan is assigned before the stage lookup, because GetFirstPlanStageInfo reads
    /// selectedPlan.Id. Until the lookup returns, firstStage still holds the previous value.
    /// </summary>
    private async Task UpdateSelectedPlan(PlanDto planItem)
    {
        selectedPlan = planItem;

        firstStage = await GetFirstPlanStageInfo();
        InvokeAsync(StateHasChanged);
    }

    private string value1;
    private CreateOrEditPlanStageDto firstStage;

    /// <summary>
    /// Fetches all stages of the selected plan and returns the one with the lowest stage value. An
    /// empty list or a failed request yields null, which hides every rule row.
    /// </summary>
    private async Task<CreateOrEditPlanStageDto> GetFirstPlanStageInfo()
    {
        var response = await planStageClient.GetPlanStages(selectedPlan.Id.ToString());
        if (response.IsSuccessStatusCode)
        {
            return response.Payload.OrderBy(p => p.stage).FirstOrDefault();
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }

        return null;
    }

    /// <summary>
    /// Formats the overall drawdown as a percentage. For example, with TrailingMaxDrawdown false
    /// and MaxDrawdown 0.08, P0 multiplies by 100, giving "Static 8% Overall Drawdown" under an
    /// en-US culture.
    /// </summary>
    private string MaxLossString()
    {
        if (firstStage != null)
        {
            var drawdownKind = firstStage.TrailingMaxDrawdown ? "Trailing" : "Static";
            return $"{drawdownKind} {firstStage.MaxDrawdown:P0} Overall Drawdown";
        }

        return "";
    }

    /// <summary>
    /// A DailyDrawdown of 0 returns a fixed text, and any other value is shown as a percentage. For
    /// example, 0.05 becomes "5% Daily Loss Limit" under en-US.
    /// </summary>
    private string DailyLossLimitString()
    {
        if (firstStage != null)
        {
            if (firstStage.DailyDrawdown == 0)
            {
                return "No Daily Loss Limit";
            }
            return firstStage.DailyDrawdown.ToString("P0") + " Daily Loss Limit";
        }

        return "";
    }

    /// <summary>
    /// Returns an empty string when no stage is loaded. Otherwise the fraction is formatted as a
    /// whole percentage, so 0.1 becomes "10% Profit Target" under en-US.
    /// </summary>
    private string ProfitTargetString()
    {
        if (firstStage != null)
        {
            return firstStage.ProfitTarget.ToString("P0") + " Profit Target";
        }

        return "";
    }

    /// <summary>
    /// Builds the whole page: a container with a grid, the selection column at region 0 and the
    /// summary card at region 1.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudContainer>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(container =>
        {
            container.OpenComponent<MudGrid>(0);
            container.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                RenderSelectionColumn(grid, 0);
                // The summary card appears only after a program click has loaded at least one
                // plan.
                if (planList.Count > 0)
                {
                    RenderPlanSummary(grid, 1);
                }
            }));
            container.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The region gives this helper its own sequence numbering, so its frames can restart at 0
    /// without clashing with the caller's numbers.
    /// </summary>
    private void RenderSelectionColumn(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "sm", 6);
        builder.AddAttribute(3, "md", 6);
        builder.AddAttribute(4, "lg", 6);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(column =>
        {
            column.OpenElement(0, "div");

            RenderHeading(column, 1, Typo.h6, "Configure New Trading Account");
            RenderAccountHolder(column, 2);

            RenderHeading(column, 3, Typo.button, "Choose Type");
            RenderButtonGroup(column, 4, group =>
            {
                RenderOptionButton(group, 0, "MT4",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateSelectedTradeType(mt4)));
                RenderOptionButton(group, 1, "MT5",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateSelectedTradeType(mt5)));
            });

            RenderHeading(column, 5, Typo.button, "Program Name");
            RenderButtonGroup(column, 6, group =>
            {
                // Programs being null means the list has not loaded (or the first load failed), so
                // a skeleton is shown instead of buttons.
                if (programs != null)
                {
                    foreach (var program in programs)
                    {
                        // Every program button uses sequence 0, but each sits in its own region.
                        // The foreach variable is captured per iteration, so each callback passes
                        // its own program name.
                        RenderOptionButton(group, 0, program,
                            EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateSelectedProgram(program)));
                    }
                }
                else
                {
                    RenderLoadingPlaceholder(group, 1);
                }
            });

            // The account-size heading and buttons appear only once a plan list has loaded.
            if (planList.Count > 0)
            {
                RenderHeading(column, 7, Typo.button, "Choose Account Size");
                RenderButtonGroup(column, 8, group =>
                {
                    foreach (var plan in planList)
                    {
                        RenderOptionButton(group, 0, RepresentPlanValue(plan),
                            EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateSelectedPlan(plan)));
                    }
                });
            }

            column.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shows the chosen user's FullName in a read-only field, with a button beside it that opens
    /// the user lookup dialog.
    /// </summary>
    private void RenderAccountHolder(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(0);
            grid.AddAttribute(1, "xs", 9);
            grid.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudTextField<string>>(0);
                item.AddAttribute(1, "Label", "Account Holder");
                item.AddAttribute(2, "Variant", Variant.Outlined);
                item.AddAttribute(3, "ReadOnly", true);
                item.AddAttribute(4, "Value", FullName);
                item.CloseComponent();
            }));
            grid.CloseComponent();

            // Sequence numbers continue at 3 after the first item's 0–2, so the two MudItem
            // siblings keep distinct sequences.
            grid.OpenComponent<MudItem>(3);
            grid.AddAttribute(4, "xs", 3);
            grid.AddAttribute(5, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudIconButton>(0);
                item.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowUsersLookup));
                item.AddAttribute(2, "Color", Color.Secondary);
                item.AddAttribute(3, "Icon", Icons.Material.Filled.Add);
                item.AddAttribute(4, "Size", Size.Medium);
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps the plan details in an elevated paper card that takes half the grid width from the sm
    /// breakpoint up.
    /// </summary>
    private void RenderPlanSummary(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "sm", 6);
        builder.AddAttribute(3, "md", 6);
        builder.AddAttribute(4, "lg", 6);
        builder.AddAttribute(5, "Class", "d-flex justify-content-center");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudPaper>(0);
            item.AddAttribute(1, "Elevation", 4);
            item.AddAttribute(2, "Class", "pa-4 d-flex flex-column align-center justify-center rounded-lg components-bg");
            item.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudStack>(0);
                paper.AddAttribute(1, "Spacing", 4);
                paper.AddAttribute(2, "Class", "align-center");
                // The RenderPlanDetails method group is converted directly into the stack's child
                // content.
                paper.AddAttribute(3, "ChildContent", (RenderFragment)(RenderPlanDetails));
                paper.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The avatar, the rules stack and the Choose button always render. The plan name and size
    /// lines appear only after a size button has been clicked.
    /// </summary>
    private void RenderPlanDetails(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAvatar>(0);
        builder.AddAttribute(1, "Class", "bg-t");
        builder.AddAttribute(2, "Size", Size.Large);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(avatar =>
        {
            avatar.OpenComponent<MudImage>(0);
            avatar.AddAttribute(1, "Src", "/brand/dtd-icon.svg");
            avatar.CloseComponent();
        }));
        builder.CloseComponent();

        // A single null check would cover both text blocks, but they are kept as two separate
        // blocks with separate sequence ranges (4–8 and 9–12).
        if (selectedPlan != null)
        {
            builder.OpenComponent<MudText>(4);
            builder.AddAttribute(5, "Typo", Typo.button);
            builder.AddAttribute(6, "Color", Color.Secondary);
            builder.AddAttribute(7, "Class", "bold");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(0, selectedPlan.PlanName);
                content.AddContent(1, " PHASE 1 STUDENT");
            }));
            builder.CloseComponent();
        }

        if (selectedPlan != null)
        {
            builder.OpenComponent<MudText>(9);
            builder.AddAttribute(10, "Typo", Typo.button);
            builder.AddAttribute(11, "Color", Color.Secondary);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(0, "Account Size ");
                // C0 formats the balance as currency with no decimals, using the current culture's
                // symbol.
                content.AddContent(1, selectedPlan.InitialBalance.ToString("C0"));
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<MudStack>(13);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(rules =>
        {
            // Each rule row is shown only for a positive value, so the "No Daily Loss Limit"
            // branch of DailyLossLimitString is never reached from here.
            if (firstStage != null && firstStage.MaxDrawdown > 0)
            {
                RenderRuleRow(rules, 0, MaxLossString());
            }
            if (firstStage != null && firstStage.DailyDrawdown > 0)
            {
                RenderRuleRow(rules, 1, DailyLossLimitString());
            }
            if (firstStage != null && firstStage.ProfitTarget > 0)
            {
                RenderRuleRow(rules, 2, ProfitTargetString());
            }
        }));
        builder.CloseComponent();

        // The button renders even when no plan is selected. ChoosePlan then shows an error instead
        // of sending a request.
        builder.OpenComponent<MudButton>(15);
        builder.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ChoosePlan));
        builder.AddAttribute(17, "Variant", Variant.Filled);
        builder.AddAttribute(18, "Size", Size.Small);
        builder.AddAttribute(19, "Color", Color.Primary);
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Choose")));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws one bold, secondary-coloured MudText inside a padded div, isolated in its own region.
    /// </summary>
    private static void RenderHeading(RenderTreeBuilder builder, int sequence, Typo typo, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-block pa-2");
        builder.OpenComponent<MudText>(2);
        builder.AddAttribute(3, "Typo", typo);
        builder.AddAttribute(4, "Color", Color.Secondary);
        builder.AddAttribute(5, "Class", "bold");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The supplied fragment becomes the group's child content. The helper only sets the group's
    /// layout and styling.
    /// </summary>
    private static void RenderButtonGroup(RenderTreeBuilder builder, int sequence, RenderFragment buttons)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-block pa-2");
        builder.OpenComponent<MudButtonGroup>(2);
        builder.AddAttribute(3, "xs", "12");
        builder.AddAttribute(4, "sm", "12");
        builder.AddAttribute(5, "md", "12");
        builder.AddAttribute(6, "lg", "12");
        builder.AddAttribute(7, "Variant", Variant.Filled);
        builder.AddAttribute(8, "OverrideStyles", true);
        builder.AddAttribute(9, "Color", Color.Primary);
        builder.AddAttribute(10, "ChildContent", buttons);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Each button is placed in its own region, so callers can pass the same sequence for every
    /// button in a loop.
    /// </summary>
    private static void RenderOptionButton(RenderTreeBuilder builder, int sequence, string text,
        EventCallback<MouseEventArgs> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "onclick", onClick);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shows three stacked skeleton bars (default animation, none and wave) while the program list
    /// is null.
    /// </summary>
    private static void RenderLoadingPlaceholder(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Class", "pa-5");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudSkeleton>(0);
            paper.CloseComponent();
            paper.OpenComponent<MudSkeleton>(1);
            paper.AddAttribute(2, "Animation", Animation.False);
            paper.CloseComponent();
            paper.OpenComponent<MudSkeleton>(3);
            paper.AddAttribute(4, "Animation", Animation.Wave);
            paper.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Draws one rule line: a small arrow icon followed by the body text, laid out in a row.
    /// </summary>
    private static void RenderRuleRow(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudStack>(0);
        builder.AddAttribute(1, "Row", true);
        builder.AddAttribute(2, "Spacing", 2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<MudIcon>(0);
            row.AddAttribute(1, "Icon", Icons.Material.Filled.ArrowRightAlt);
            row.AddAttribute(2, "Size", Size.Small);
            row.AddAttribute(3, "Color", Color.Secondary);
            row.CloseComponent();
            row.OpenComponent<MudText>(4);
            row.AddAttribute(5, "Typo", Typo.body2);
            row.AddAttribute(6, "Style", "font-weight:normal");
            row.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            row.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
