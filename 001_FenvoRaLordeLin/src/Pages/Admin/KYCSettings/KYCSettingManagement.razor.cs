/*
 * Backs a Blazor admin page that lists KYC settings in a server-paged MudTable and opens an edit
 * dialog for a row. The table calls ServerReload, which fills the shared input object with the
 * search text, page, page size and sort, then fetches one page from KYCSettingsClient.
 * FilterKYCSettings stores new search text and asks the table to reload. OnClickEdit opens the
 * dialog and reloads the table only when the dialog is not cancelled.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KYCSetting;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Pages.Admin.KYCSettings;

[Route("/settings/kycsettings")]
public partial class KYCSettingManagement
{
    [Inject] SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    [Inject] NavigationManager NavigationManager { get; set; }
    [Inject] ISnackbar Snackbar { get; set; }
    [Inject] IApplicantsClient ApplicantsClient { get; set; }
    [Inject] IBreadcrumbService BreadcrumbService { get; set; }
    [Inject] IDialogService DialogService { get; set; }
    [Inject] IKYCSettingsClient KYCSettingsClient { get; set; }

    private MudTable<KycSettingDto> Table;
    private EditContextApiExceptionFallback EditContextApiExceptionFallback;

    /// <summary>
    /// One instance is reused for every reload, and each reload overwrites all four of the fields
    /// it sets.
    /// </summary>
    private GetAllRecordInput input { get; } = new GetAllRecordInput();
    private PagedList<KycSettingDto> GetKYCSettingsResponse { get; set; } = new PagedList<KycSettingDto>();
    private string SearchString;

    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new (Resource.Home, "/"),
            new ("Settings", "#", disabled: true),
            new ("KYC Configuration", "#", disabled: true)
        });
    }
    private async Task EditKYCSettingDialog(KycSettingDto KycSettingDto)
    {
        DialogParameters dialogParams = new DialogParameters();
        dialogParams.Add("id", KycSettingDto.Id);

        // Unlike OnClickEdit, this neither awaits the dialog result nor reloads the table.
        await DialogService.ShowAsync<EditKYCSettingDialog>("Edit KYC Settings", dialogParams);
    }
    private async Task<TableData<KycSettingDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        input.SearchText = SearchString;
        // MudTable counts pages from zero, so its first page is sent as PageNumber 1.
        input.PageNumber = state.Page + 1;
        input.RowsPerPage = state.PageSize;
        // For example, sorting by the label "Name" ascending sends "Name Ascending", and an
        // unsorted table sends an empty string.
        input.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";

        var result = await KYCSettingsClient.GetKYCSettings(input);
        if (result.IsSuccessStatusCode)
        {
            GetKYCSettingsResponse = result.Payload;
        }
        else
        {
            // On failure the table gets no rows, while the last successful page stays in
            // GetKYCSettingsResponse.
            SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
            return new TableData<KycSettingDto>();
        }

        return new TableData<KycSettingDto>
        {
            TotalItems = GetKYCSettingsResponse?.TotalRows ?? 0,
            Items = GetKYCSettingsResponse?.Items ?? new List<KycSettingDto>()
        };
    }

    private void FilterKYCSettings(string searchString)
    {
        // Returns without storing the search text while no response is held.
        if (GetKYCSettingsResponse == null)
        {
            return;
        }
        SearchString = searchString;
        Table.ReloadServerData();
    }

    private async Task OnClickEdit(int Id)
    {
        var options = new DialogOptions()
        {
            CloseOnEscapeKey = true,
            CloseButton = true,
            MaxWidth = MaxWidth.Small
        };

        DialogParameters<EditKYCSettingDialog> parameters = new DialogParameters<EditKYCSettingDialog>();
        parameters.Add(x => x.id, Id);

        var result = await this.DialogService.Show<EditKYCSettingDialog>($"Update Kyc Settings", parameters, options).Result;
        // Refetches the current page only when the dialog closes without being cancelled.
        if (!result.Canceled)
        {
            await Table.ReloadServerData();
        }
    }
}
