/*
 * Shows active performance records in a server-paged MudBlazor table backed by a SignalR hub.
 * LoadData turns the table's paging and sort state into a "GetPerformances" hub call. FilterQuery
 * stores the search text and reloads the table, which runs LoadData again with that filter.
 */
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Performance;
using FenvoRa.Domain.Shared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dashboard.Tabs;

public partial class ActiveAccounts
{
    [Inject] private NavigationManager NavigationManager { get; set; }

    [CascadingParameter] private HubConnection adminHub { get; set; }

    private string FilterString = "";

    private async Task<TableData<PerformanceListDto>> LoadData(TableState state, CancellationToken cancellationToken)
    {
        // Pages are zero-based: page 2 with size 10 skips 20 rows.
        var skip = state.Page * state.PageSize;
        var take = state.PageSize;
        var page = state.Page;
        var maxResultCount = state.PageSize;
        // Any direction other than Ascending yields DESC, and a missing label falls back to
        // AccountNumber, e.g. "ASC AccountNumber".
        var sorting = $"{(state.SortDirection == SortDirection.Ascending ? "ASC" : "DESC")} {state.SortLabel ?? "AccountNumber"}";

        var response = await adminHub.InvokeAsync<PagedResultDto<PerformanceListDto>>(
            "GetPerformances",
            skip,
            take,
            page,
            maxResultCount,
            FilterString,
            sorting,
            PerformanceState.Active
        );
        return new TableData<PerformanceListDto>()
        {
            Items = response.Items,
            TotalItems = response.TotalRows,
        };
    }

    private async Task FilterQuery(string arg)
    {
        FilterString = arg;
        _dataTable.ReloadServerData();
    }

    private MudTable<PerformanceListDto> _dataTable;
    IEnumerable<PerformanceListDto> PerformanceData;

    public string formatToK(double value) {
    if (value >= 1000) {
        double inK = value / 1000.0;
        // Whole thousands drop the decimal: 2000 gives "2K", while 1500 gives "1.5K".
        return (inK % 1 == 0) ? $"{inK:0}K" : $"{inK:0.#}K";
    }
    return value.ToString("0.#");
}
}
