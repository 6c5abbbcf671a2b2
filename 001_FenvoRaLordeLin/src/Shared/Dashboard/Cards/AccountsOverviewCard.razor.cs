/*
 * Shows account counts for one program over a date range, fetched through the admin SignalR hub
 * that the parent cascades in. On init it loads the program options and then the figures. A
 * program or date change updates the matching field and reloads, so each hub call reads the
 * current selectedProgram and _dateRange.
 */
using FenvoRa.Application.Shared.Performance;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Shared.Dashboard.Cards;

public partial class AccountsOverviewCard : MudComponentBase
{
    /// <summary>
    /// "All Programs" is a sentinel. LoadData sends null in its place rather than a program name,
    /// and GetPrograms puts it at the head of the options.
    /// </summary>
    private string selectedProgram = "All Programs";
    private int totalAccounts;
    private int newAccounts;
    private int passedAccounts;
    private int failedAccounts;
    private List<string> ProgramOptions = new();
    private MudSelect<string> programSelect;
    private DateRange _dateRange = new DateRange(DateTime.MinValue, DateTime.Now);

    [CascadingParameter]
    private HubConnection? adminHub { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ProgramOptions = await GetPrograms();
        programSelect.Value = selectedProgram;
        await LoadData();
    }

    private async Task LoadData()
    {
        DateTime fromDate = _dateRange.Start.Value;
        DateTime toDate = _dateRange.End.Value;

        var performance = await adminHub.InvokeAsync<PerformanceSummaryDto>("GetAccountsOverview", fromDate, toDate, selectedProgram=="All Programs" ? null : selectedProgram);
        totalAccounts = performance.totalActive;
        newAccounts = performance.newAccounts;
        passedAccounts = performance.passed;
        failedAccounts = performance.failed;

        StateHasChanged();
    }

    public async Task<List<string>> GetPrograms()
    {
        var programList = await adminHub.InvokeAsync<List<string>>("GetPrograms");
        // Inserted at index 0 so the catch-all choice appears above the program names returned by
        // the hub.
        programList.Insert(0, "All Programs");
        return programList;
    }

    private async Task ProgramChanged(string program)
    {
        selectedProgram = program;
        await LoadData();
    }

    private async Task HandleCustomDateRangeChanged(DateRange dateRange)
    {
        _dateRange = dateRange;
        await LoadData();
    }
}
