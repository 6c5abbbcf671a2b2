/*
 * Lets the user pick a plan from a server-paged table and returns the pick as the dialog result.
 * The table calls ServerReload for rows, while the search box and terminal radio group set
 * SearchString or TerminalType and trigger a reload, so each request carries the current filter,
 * search, page and sort.
 */
using System.Net;
using FenvoRa.AppResources;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Plans;

public partial class PlansLookupDialog
{
    [Parameter] public PlanDto SelectedPlan { get; set; }

    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject] private IPlanClient PlanClient { get; set; }

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
    private GetPlansResponse GetPlansResponse { get; set; } = new();

    private MudTable<PlanDto> Table { get; set; }

    private void PlansRowClickEvent(TableRowClickEventArgs<PlanDto> tableRowClickEventArgs)
    {
        // The clicked PlanDto becomes the Ok result data the caller receives.
        MudDialog.Close(DialogResult.Ok(tableRowClickEventArgs.Item));
    }

    private async Task<TableData<PlanDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        // MudTable pages start at zero, so the table's page 0 is sent as PageNumber 1.
        var getAllInput = new GetAllRecordInput
        {
            Type = TerminalType,
            SearchText = SearchString,
            PageNumber = state.Page + 1,
            RowsPerPage = state.PageSize,
            SortBy = state.SortDirection == SortDirection.None
                ? string.Empty
                : $"{state.SortLabel} {state.SortDirection}"
        };

        var plansResult = await PlanClient.GetPlans(getAllInput);

        if (plansResult.IsSuccessStatusCode)
        {
            GetPlansResponse = plansResult.Payload;
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(plansResult.ApiErrorResponse);

            // On a 401 the error is still shown, then the dialog is cancelled.
            if (plansResult.ApiErrorResponse?.Status == (int)HttpStatusCode.Unauthorized) MudDialog.Cancel();

            return new TableData<PlanDto>();
        }

        // A null response falls back to zero rows and an empty list.
        return new TableData<PlanDto>
        {
            TotalItems = GetPlansResponse?.Plans.TotalRows ?? 0, Items = GetPlansResponse?.Plans.Items ?? []
        };
    }

    private void Cancel()
    {
        MudDialog.Cancel();
    }

    private void FilterPlans(string searchString)
    {
        // Typing is ignored while GetPlansResponse is null, e.g. after a null payload.
        if (GetPlansResponse is null)

            return;

        SearchString = searchString;
        Table.ReloadServerData();
    }

    private string SearchString { get; set; }

    private string _terminalType = "MT4";

    public string TerminalType
    {
        get => _terminalType;
        set
        {
            _terminalType = value;
            // Each radio change reloads the table, which calls ServerReload with the new Type.
            Table.ReloadServerData();
        }
    }
}
