/*
 * Blazor admin page, routed by a plan id, that shows the plan's stages as tabs and opens MudBlazor
 * dialogs to add, delete or reorder stages and to edit the plan. On start it loads the plan, then
 * rebuilds the tab list from the stage list fetched through the API. Each dialog that closes
 * without being cancelled triggers a reload: stage changes go through RestoreStage, plan edits
 * through GetPlan. API failures are shown through SnackbarApiExceptionProvider rather than thrown.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Pages.Admin.Plans;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared.Dialogs;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.LordeLin.Consumers;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.PlanStages;
[Route("/plan/stages/{planId}")]
public partial class PlanStageManagement : ComponentBase
{
    [Parameter]
    public string planId { get; set; }

    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }

    [Inject] IDialogService DialogService { get; set; }

    [Inject] private IPlanClient PlanClient { get; set; }

    [Inject] private IPlanStageClient PlanStageClient { get; set; }
    private List<CreateOrEditPlanStageDto> PlanStages { get; set; } = new();
    private CreateOrEditPlanDto plan { get; set; } = new CreateOrEditPlanDto();




    private MudTable<PlanDto> Table { get; set; }
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }
    private bool _loading;
    private int _index = 0;


    protected override async Task OnInitializedAsync()
    {
        _loading = true;
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new(Resource.Home, href: "/"),
                new("Plans", href: "#", true),
                new("Stages", href: "#", true)
            }
        );
         // The plan loads before the stages, and _loading stays true until both calls have
         // finished.
         await GetPlan();     
         await RestoreStage();
        _loading = false;
    }

    private async Task RestoreStage()
    {
        // The tabs are cleared before loading. If the stage request fails, PlanStages keeps its
        // previous value, so the tabs are rebuilt from the earlier list.
        StageTabs.Clear();
        await LoadStages();
        foreach (var item in PlanStages)
        {
            // Each tab shows the stage name as both title and content and keeps the stage Id,
            // which RemoveTab later uses to delete that stage.
            StageTabs.Add(new ()
            {
                Id = item.Id,
                Name = item.StageName,
                Content = item.StageName
            });
        }
    }
    private async Task OnClickAdd()
    {
        var options = new DialogOptions
        {
            CloseOnEscapeKey = true,
            CloseButton = true,
            MaxWidth = MaxWidth.Large,
        };

        var parameters = new DialogParameters<CreatePlanStage>
        {
            { x => x.PlanId, planId
            }
        };

        // Awaiting Result waits until the dialog closes. A cancelled or escaped dialog leaves the
        // tabs as they are.
        var result = await DialogService.Show<CreatePlanStage>("New Stage", parameters, options).Result;
        if (!result.Canceled)
        {
           await RestoreStage();

        }
    }

    public async Task RemoveTab(Guid id)
    {
        // Asks for confirmation first, and no delete request is sent if the dialog is cancelled.
        var result = await (await DialogService.ShowAsync<DeleteConfirmationDialog>(Resource.Delete)).Result;

        if (!result.Canceled)
        {
            var response = await PlanStageClient.DeletePlanStage(id.ToString());
            if (response.IsSuccessStatusCode)
            {
                // The success message shown is the response payload itself.
                Snackbar.Add(response.Payload, Severity.Success);
                await RestoreStage();

            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }
        }


    }
    private async Task OnClickedReorder()
    {
        var options = new DialogOptions
        {
            CloseOnEscapeKey = true,
            CloseButton = true,
            MaxWidth = MaxWidth.Large,
        };

        var parameters = new DialogParameters<ReorderSpotDialog>
        {
            {
                x => x.planId,
                planId
            }
        };

        var result = await DialogService.Show<ReorderSpotDialog>("Reorder Stages", parameters, options).Result;

        if (!result.Canceled)
        {
            // Reordering happens inside the dialog, so the page only re-fetches the stages to pick
            // up the new order.
            await RestoreStage();
            StateHasChanged();
        }

    }

    private async Task LoadStages()
    {
       var response = await PlanStageClient.GetPlanStages( planId);
        if (response.IsSuccessStatusCode)
        {
            // Replaces the whole list rather than merging, so removed or reordered stages show up
            // correctly.
            PlanStages = response.Payload;
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
    private async Task GetPlan()
    {
        var response = await PlanClient.GetPlan(planId);
        if (response.IsSuccessStatusCode)
        {
            // The plan is replaced only on success. Otherwise it keeps its previous value, which
            // is an empty DTO on first load.
            plan = response.Payload;
        }
        else
            {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }

    public GetAllRecordInput GetPlanQuery { get; set; } = new GetAllRecordInput();

    private async Task OnClickEditPlan(string id)
    {
        var options = new DialogOptions
        {
            CloseOnEscapeKey = true,
            CloseButton = true,
            MaxWidth = MaxWidth.Small,
        };

        var parameters = new DialogParameters<EditPlanDialog>
        {
            {x => x.Id, id}
        };

        var result = await DialogService.Show<EditPlanDialog>("Edit Plan", parameters, options).Result;

        if (!result.Canceled)
        {
            // Editing the plan refreshes only the plan. The stage tabs are not reloaded.
            await GetPlan();

        }
    }

    private List<TabView> StageTabs = new List<TabView>();

    /// <summary>
    /// View model for one tab, built only by RestoreStage from a CreateOrEditPlanStageDto.
    /// </summary>
    private class TabView
    {

        public string Name { get; set; }
        public string Content { get; set; }


        public Guid Id { get; set; }
    }

}
