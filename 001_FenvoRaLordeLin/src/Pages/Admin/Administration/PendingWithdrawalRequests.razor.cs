/*
 * Code-behind for an admin page that lists pending withdrawal requests in a server-paged MudBlazor
 * table, optionally filtered by one trade account. On initialization it loads the withdrawable
 * accounts that feed the account search. Choosing or clearing an account reloads the table, and
 * each reload calls ServerReload. ServerReload builds the request from the table's paging and
 * sorting state, the selected account and the user's "Sub" claim. Opening the approve/reject
 * dialog for a row also reloads the table unless the dialog is canceled, and failed API calls are
 * reported through the snackbar error provider.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Pages.Admin.Administration;

public partial class PendingWithdrawalRequests
{
    [CascadingParameter]
    private Task<AuthenticationState> AuthenticationState { get; set; }



    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }
    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject]
    private IAdminClient AdminClient { get; set; }
    [Inject]
    private IDialogService DialogService { get; set; }


    [Inject]
    private ITradeAccountsClient TradeAccountsClient { get; set; }


    private MudBlazor.MudTable<WithdrawalRequestDto> Table { get; set; }

    private WithdrawalRequestDto withdrawalRequest;

    private PagedList<WithdrawalRequestDto> GetPendingWithdrawalRequestsResponse { get; set; } = new();

    [Parameter]
    public DateTime StartDate { get; set; }
    [Parameter]
    public DateTime EndDate { get; set; }
    [Parameter]
    public int TransactionType { get; set; }
    /// <summary>
    /// One instance is reused for every reload; ServerReload overwrites its fields in place, so any
    /// field it does not set keeps its earlier value.
    /// </summary>
    GetAllRecordInput Input = new();
    GetAllRecordInput InputDetail { get; set; } = new();
    #region account list loading
    private DropDownDTO selectedTraderAccount;
    private List<DropDownDTO> TraderAccounts;
    protected override async Task OnInitializedAsync()
    {
        _loading = true;
        // If this call fails, TraderAccounts stays null and SearchAccounts then returns null.
        var response = await TradeAccountsClient.GetWithdrawableAccounts();
        if (response.IsSuccessStatusCode)
        {
            TraderAccounts = response.Payload;

        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
        _loading = false;
    }
    /// <summary>
    /// A null value means the selection was cleared, so it is routed to onAccountClear to show
    /// requests for all accounts.
    /// </summary>
    public async Task onAccountSelection(DropDownDTO value)
    {
        if (value != null)
        {
            selectedTraderAccount = value;
            // ReloadServerData makes the table call ServerReload again, which reads the newly set
            // selectedTraderAccount.
            await Table.ReloadServerData();
        }
        else
        {
            await onAccountClear();
        }
    }
    public async Task onAccountClear()
    {
        selectedTraderAccount = null;
        await Table.ReloadServerData();
    }
    #endregion
    #region methods 
    // to display loading UI
    public bool _loading;
    private async Task<TableData<WithdrawalRequestDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {

        var filter = Input;
        // Takes the value of the first claim whose type is exactly "Sub"; if there is none, UserId
        // is null.
        filter.UserId = (await AuthenticationState).User.Claims.Where(x => x.Type == "Sub").Select(x => x.Value).FirstOrDefault();
        // MudTable pages start at zero while the request starts at one, so table page 0 is sent as
        // PageNumber 1.
        filter.PageNumber = state.Page + 1;
        filter.RowsPerPage = state.PageSize;
        // For example, sort label "Amount" with a descending direction gives "Amount Descending";
        // an unsorted table sends an empty string.
        filter.SortBy = state.SortDirection == MudBlazor.SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
        // With no account selected an empty string is sent, so no account filter is applied.
        filter.TradeAccountId = selectedTraderAccount?.GuidId.ToString() ?? string.Empty;
        // filter and Input are the same object, so the values set above are the ones sent.
        var response = await AdminClient.GetPendingWithdrawalRequests(Input);

        if (response.IsSuccessStatusCode)
        {
            GetPendingWithdrawalRequestsResponse = response.Payload;
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            _loading = false;
            // On failure the table gets an empty result (no items, total 0), and
            // GetPendingWithdrawalRequestsResponse keeps the previous page.
            return new TableData<WithdrawalRequestDto>();
        }
        _loading = false;
        return new TableData<WithdrawalRequestDto>()
        {
            TotalItems = GetPendingWithdrawalRequestsResponse?.TotalRows ?? 0,
            Items = GetPendingWithdrawalRequestsResponse.Items ?? new List<WithdrawalRequestDto>()
        };
    }
    private bool open;
    private async Task OnClickUpdate(string Id)
    {
        var options = new DialogOptions()
        {
            CloseOnEscapeKey = true,
            CloseButton = true,
            MaxWidth = MaxWidth.Small,
        };
        var parameters = new DialogParameters<UpdateWithdrawalStatusDialog>
        {
            { x => x.WithdrawalRequestId, Id }
        };
        // Awaiting Result waits until the dialog closes; only a non-canceled close triggers a
        // reload.
        var result = await DialogService.Show<UpdateWithdrawalStatusDialog>("Approve / Reject", parameters, options)
            .Result;
        if (!result.Canceled)
        {
            await Table.ReloadServerData();
        }
    }
    private async Task<IEnumerable<DropDownDTO>> SearchAccounts(string value, CancellationToken cancellationToken)
    {
        await Task.Delay(5);
        // if text is null or empty, show complete list
        if (string.IsNullOrEmpty(value))
            return TraderAccounts;
        // Matches substrings of Text without regard to case, so "ab" matches "ABC-01".
        return TraderAccounts?.Where(x => x.Text.Contains(value, StringComparison.InvariantCultureIgnoreCase));
    }
    #endregion
}
