/*
 * Admin page at "/withdrawals" that lists withdrawal requests in a server-paged MudBlazor table,
 * with an optional filter by trade account. On first load it fetches the withdrawable accounts,
 * and an autocomplete searches that list in memory. Picking or clearing an account sets
 * selectedTraderAccount and asks the table to reload. Each reload goes through ServerReload, which
 * fills the shared Input from the table state, the user's claim and the selected account, then
 * calls the withdrawal client. Add, edit and delete open dialogs and refresh the table afterwards;
 * the markup is built by hand in BuildRenderTree, which also captures the Table reference those
 * refreshes use.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.WithdrawalRequests;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared;
using FenvoRa.LordeLin.Shared.Dialogs;
using FenvoRa.Domain.Shared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Pages.Admin.WithDrawals;

[Route("/withdrawals")]
public class WithdrawalManagement : ComponentBase
{   
  /// <summary>
  /// Cascaded from an enclosing authentication provider and awaited in ServerReload on every page
  /// request to read the user's claims.
  /// </summary>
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

     /// <summary>
     /// Source of the paged request list and the delete call.
     /// </summary>
     [Inject]
    private IWithdrawalRequestClient WithdrawalClient { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }
     
     /// <summary>
     /// Supplies the accounts offered in the account autocomplete.
     /// </summary>
     [Inject]
     private ITradeAccountsClient TradeAccountsClient { get; set; }

     /// <summary>
     /// Set by the reference capture in BuildRenderTree, so it stays null until the table has
     /// rendered once; every ReloadServerData call here depends on that.
     /// </summary>
     private MudTable<WithdrawalRequestDto> Table { get; set; }

    [Parameter]
    public DateTime StartDate { get; set; }

    [Parameter]
    public DateTime EndDate { get; set; }
    [Parameter]
    public int TransactionType { get; set; }
    /// <summary>
    /// Holds the last page that loaded successfully; a failed request returns an empty result but
    /// leaves this value unchanged.
    /// </summary>
    private PagedList<WithdrawalRequestDto> GetWithdrawalRequestsResponse { get; set; } = new PagedList<WithdrawalRequestDto>();
    /// <summary>
    /// While true, BuildRenderTree draws skeleton placeholders instead of the table. Only
    /// OnInitializedAsync sets it to true, and both OnInitializedAsync and ServerReload set it back
    /// to false.
    /// </summary>
    public bool _loading;


    /// <summary>
    /// One instance reused for every request; ServerReload overwrites all the fields it sends on
    /// each call, so no value carries over between pages.
    /// </summary>
    private GetAllRecordInput Input = new GetAllRecordInput();
    private WithdrawalRequestDto withdrawalRequest;

    private bool open;

    private GetAllRecordInput InputDetail { get; set; } = new GetAllRecordInput();
    /// <summary>
    /// Null means no account filter, which ServerReload sends as an empty TradeAccountId.
    /// </summary>
    DropDownDTO selectedTraderAccount;
    /// <summary>
    /// Null until the account request succeeds, and it stays null if that request fails.
    /// </summary>
    List<DropDownDTO> TraderAccounts;
    /// <summary>
    /// The first render happens while this awaits, with _loading true, so skeletons show. Once
    /// _loading is false, the next render creates the table, and the table then fetches its first
    /// page.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
      _loading = true;
      var response = await TradeAccountsClient.GetWithdrawableAccounts();
      if (response.IsSuccessStatusCode)
      {
       this.  TraderAccounts = response.Payload;
      }
      else
      {
        // On failure the autocomplete has no accounts to offer, but the table still loads without
        // a filter.
        SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
      }
       _loading = false;
    }
    /// <summary>
    /// Bound to the autocomplete's ValueChanged. A null value, which arrives when the text is
    /// emptied, is handled as a clear so the filter is removed.
    /// </summary>
    public async Task onAccountSelection(DropDownDTO value)
    {
      if (value != null)
      {
        selectedTraderAccount = value;
        await Table.ReloadServerData();
      }
      else await onAccountClear();
    }
    
    /// <summary>
    /// Also wired to the autocomplete's clear button. Dropping the filter and reloading brings back
    /// requests for all accounts.
    /// </summary>
    public async Task onAccountClear()
    {
      selectedTraderAccount = null;
      await Table.ReloadServerData();
    }

    /// <summary>
    /// MudTable calls this on its first render, on paging and sorting, and on every
    /// ReloadServerData. The cancellation token is accepted but not passed on to the client.
    /// </summary>
    private async Task<TableData<WithdrawalRequestDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
      // Takes the value of the first claim whose type is exactly "Sub", compared case-sensitively,
      // or an empty string when no such claim exists.
      Input.UserId = (await AuthenticationState).User.Claims.Where(x => x.Type == "Sub").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
      // The table counts pages from zero and the API from one, so state.Page 0 becomes PageNumber
      // 1.
      Input.PageNumber = state.Page + 1;
      Input.RowsPerPage = state.PageSize;
      // Joins the column's SortLabel with the enum name of the direction, e.g. "RequestAmount
      // Descending"; with no sort direction an empty string is sent.
      Input.SortBy = (state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}");
      // The selected account's GuidId is sent in its string form, or an empty string when no
      // account is chosen.
      Input.TradeAccountId = selectedTraderAccount?.GuidId.ToString() ?? string.Empty;
      var response = await WithdrawalClient.GetWithdrawalRequests(Input);
      if (response.IsSuccessStatusCode)
      {
        GetWithdrawalRequestsResponse = response.Payload;
      }
      else
      {
        SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        _loading = false;
        // An empty TableData has zero items and zero total, so the table shows as empty while the
        // snackbar reports the error.
        return new TableData<WithdrawalRequestDto>();
      }
      _loading = false;
      // TotalItems drives the pager's page count; a null Items list is replaced with an empty one
      // so the table never receives null rows.
      return new TableData<WithdrawalRequestDto>()
      {
        TotalItems = GetWithdrawalRequestsResponse?.TotalRows ?? 0,
        Items = GetWithdrawalRequestsResponse.Items ?? new List<WithdrawalRequestDto>()
      };
    }

    /// <summary>
    /// Maps a numeric status to the name of the matching WithdrawalRequestStatus member for
    /// Pending, Approved or Rejected; any other number gives an empty string. The row template
    /// shows the DTO's Status directly rather than calling this.
    /// </summary>
    public string GetStatusString(int status)
    {
      return status switch
      {
        (int)WithdrawalRequestStatus.Pending => WithdrawalRequestStatus.Pending.ToString(),
        (int)WithdrawalRequestStatus.Approved => WithdrawalRequestStatus.Approved.ToString(),
        (int)WithdrawalRequestStatus.Rejected => WithdrawalRequestStatus.Rejected.ToString(),
        _ => ""
      };
    }

    /// <summary>
    /// Opens the create dialog and reloads the current page only when the dialog closes without
    /// being cancelled, so a dismissed dialog triggers no extra request.
    /// </summary>
    private async Task OnClickAdd()
    {
      var options = new DialogOptions { CloseOnEscapeKey = true, CloseButton = true, MaxWidth = MaxWidth.Small };

      var dialog = DialogService.Show<CreateWithdrawalDialog>("New Withdrawal Request", options);
      var result = await dialog.Result;

      if (!result.Canceled)
      {
        await Table.ReloadServerData();
      }
    }

    /// <summary>
    /// Passes the row's Id to the edit dialog as WithdrawalRequestId; as with adding, only a
    /// non-cancelled close reloads the table.
    /// </summary>
    private async Task OnClickEdit(string Id)
    {
      var options = new DialogOptions { CloseOnEscapeKey = true, CloseButton = true, MaxWidth = MaxWidth.Small };
      DialogParameters<EditWithdrawalDialog> param = new DialogParameters<EditWithdrawalDialog>()
      {
        {x => x.WithdrawalRequestId,Id}
      };
      var dialog = DialogService.Show<EditWithdrawalDialog>("Update Withdrawal Request", param, options);
      var result = await dialog.Result;

      if (!result.Canceled)
      {
        await Table.ReloadServerData();
      }
    }
    /// <summary>
    /// Only sets the open flag to true.
    /// </summary>
    public async Task OpenDrawer(int transactionId)
    {
      open = true;
      
    }
    /// <summary>
    /// Filters the already loaded accounts in memory with a culture-invariant, case-insensitive
    /// substring match on Text, e.g. "usd" matches "USD Main". An empty or null search returns the
    /// whole list, and with no accounts loaded both paths return null.
    /// </summary>
    private async Task<IEnumerable<DropDownDTO>> SearchAccounts(string value, CancellationToken cancellationToken)
    {
      await Task.Delay(5);
      if (string.IsNullOrEmpty(value))
        return TraderAccounts;
      return TraderAccounts?.Where(x => x.Text.Contains(value, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Asks for confirmation first and calls the API only if the dialog is not cancelled. On
    /// success the payload is shown as the success message and the table reloads; on failure the
    /// table is left as it is.
    /// </summary>
    private async Task DeleteWithdrawalRequest(string id)
    {
      
      var dialog = await DialogService.ShowAsync<DeleteConfirmationDialog>(AppResources.Resource.Delete);
      var result = await dialog.Result;
      if (!result.Canceled)
      {
        var response = await WithdrawalClient.DeleteWithdrawalRequest(id);

        if (response.IsSuccessStatusCode)
        {
          Snackbar.Add(response.Payload, Severity.Success);
          await Table.ReloadServerData();
        }
        else
        {
          SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
      }
    }

    /// <summary>
    /// Hand-written render tree. Each fixed sequence number marks one call site, which the renderer
    /// uses to match elements between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenComponent<MudPaper>(0);
      builder.AddComponentParameter(1, "Elevation", 0);
      builder.AddComponentParameter(2, "Style", "min-height:200px");
      builder.AddComponentParameter(3, "Class", "pa-2");
      builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(paper =>
      {
        paper.OpenComponent<MudGrid>(5);
        paper.AddComponentParameter(6, "Spacing", 1);
        paper.AddComponentParameter(7, "ChildContent", (RenderFragment)(grid =>
        {
          grid.OpenComponent<MudItem>(8);
          grid.AddComponentParameter(9, "md", 4);
          grid.AddComponentParameter(10, "xs", 4);
          grid.AddComponentParameter(11, "ChildContent", (RenderFragment)(accountItem =>
          {
            accountItem.OpenComponent<MudAutocomplete<DropDownDTO>>(12);
            // With CoerceValue false, typed text is never turned into a value. With
            // ResetValueOnEmptyText true, clearing the text resets Value, which raises
            // ValueChanged with null, handled as a clear.
            accountItem.AddComponentParameter(13, "CoerceValue", false);
            accountItem.AddComponentParameter(14, "Clearable", true);
            accountItem.AddComponentParameter(15, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, onAccountClear));
            accountItem.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<DropDownDTO>(this, onAccountSelection));
            accountItem.AddComponentParameter(17, "ResetValueOnEmptyText", true);
            accountItem.AddComponentParameter(18, "Label", "Select Account");
            // Passing the stored selection back keeps the box in step with the filter used by
            // ServerReload.
            accountItem.AddComponentParameter(19, "Value", selectedTraderAccount);
            // Shows the account's Text, or an empty string when there is no selection.
            accountItem.AddComponentParameter(20, "ToStringFunc", new Func<DropDownDTO, string>(account => account?.Text ?? ""));
            accountItem.AddComponentParameter(21, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<DropDownDTO>>>(SearchAccounts));
            accountItem.AddComponentParameter(22, "Variant", Variant.Outlined);
            // A null MaxItems lifts the limit on how many matching accounts the dropdown lists.
            accountItem.AddComponentParameter(23, "MaxItems", null);
            accountItem.CloseComponent();
          }));
          grid.CloseComponent();

          grid.OpenComponent<MudItem>(25);
          grid.AddComponentParameter(26, "md", 8);
          grid.AddComponentParameter(27, "ChildContent", (RenderFragment)(addItem =>
          {
            addItem.OpenComponent<MudFab>(28);
            addItem.AddComponentParameter(29, "Style", "margin-left: 20px; margin-top: 10px");
            addItem.AddComponentParameter(30, "Color", Color.Primary);
            addItem.AddComponentParameter(31, "Size", Size.Small);
            addItem.AddComponentParameter(32, "StartIcon", Icons.Material.Filled.Add);
            addItem.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAdd));
            addItem.CloseComponent();
          }));
          grid.CloseComponent();

          grid.OpenComponent<MudItem>(35);
          grid.AddComponentParameter(36, "xs", 12);
          grid.AddComponentParameter(37, "md", 12);
          grid.AddComponentParameter(38, "lg", 12);
          grid.AddComponentParameter(39, "ChildContent", (RenderFragment)(tableItem =>
          {
            // Returning early here means the table is not created while loading, so ServerReload
            // cannot run before the accounts request has finished.
            if (_loading)
            {
              tableItem.OpenComponent<MudPaper>(40);
              tableItem.AddComponentParameter(41, "Elevation", 0);
              tableItem.AddComponentParameter(42, "Class", "pa-5");
              tableItem.AddComponentParameter(43, "ChildContent", (RenderFragment)(skeletons =>
              {
                skeletons.OpenComponent<MudSkeleton>(44);
                skeletons.CloseComponent();
                skeletons.OpenComponent<MudSkeleton>(46);
                skeletons.AddComponentParameter(47, "Animation", Animation.False);
                skeletons.CloseComponent();
                skeletons.OpenComponent<MudSkeleton>(49);
                skeletons.AddComponentParameter(50, "Animation", Animation.Wave);
                skeletons.CloseComponent();
              }));
              tableItem.CloseComponent();
              return;
            }

            tableItem.OpenComponent<MudTable<WithdrawalRequestDto>>(51);
            // Giving ServerData makes the table fetch each page through ServerReload instead of
            // paging a local list.
            tableItem.AddComponentParameter(52, "ServerData", new Func<TableState, CancellationToken, Task<TableData<WithdrawalRequestDto>>>(ServerReload));
            tableItem.AddComponentParameter(53, "Striped", true);
            tableItem.AddComponentParameter(54, "Dense", true);
            tableItem.AddComponentParameter(55, "Hover", true);
            tableItem.AddComponentParameter(56, "FixedHeader", true);
            tableItem.AddComponentParameter(57, "FixedFooter", true);
            tableItem.AddComponentParameter(58, "RowClass", "cursor-pointer");
            tableItem.AddComponentParameter(59, "HeaderContent", (RenderFragment)(header =>
            {
              header.OpenComponent<MudTh>(60);
              header.AddComponentParameter(61, "ChildContent", (RenderFragment)(accountHeader =>
              {
                accountHeader.OpenComponent<MudTableSortLabel<WithdrawalRequestDto>>(62);
                // The initial ascending direction on the Account column means the first request is
                // already sorted as "TradeAccountName Ascending".
                accountHeader.AddComponentParameter(63, "InitialDirection", SortDirection.Ascending);
                accountHeader.AddComponentParameter(64, "ChildContent", (RenderFragment)(text => text.AddContent(65, "Account")));
                // Each SortLabel is sent as it stands inside SortBy, so these strings must match
                // the names the API sorts by.
                accountHeader.AddComponentParameter(66, "SortLabel", "TradeAccountName");
                accountHeader.CloseComponent();
              }));
              header.CloseComponent();

              header.OpenComponent<MudTh>(67);
              header.AddComponentParameter(68, "ChildContent", (RenderFragment)(amountHeader =>
              {
                amountHeader.OpenComponent<MudTableSortLabel<WithdrawalRequestDto>>(69);
                amountHeader.AddComponentParameter(70, "SortLabel", "RequestAmount");
                amountHeader.AddComponentParameter(71, "ChildContent", (RenderFragment)(text => text.AddContent(72, "Amount")));
                amountHeader.CloseComponent();
              }));
              header.CloseComponent();

              header.OpenComponent<MudTh>(74);
              header.AddComponentParameter(75, "ChildContent", (RenderFragment)(dateHeader =>
              {
                dateHeader.OpenComponent<MudTableSortLabel<WithdrawalRequestDto>>(76);
                dateHeader.AddComponentParameter(77, "SortLabel", "DateRequested");
                dateHeader.AddComponentParameter(78, "ChildContent", (RenderFragment)(text => text.AddContent(79, "Requested at")));
                dateHeader.CloseComponent();
              }));
              header.CloseComponent();

              header.OpenComponent<MudTh>(81);
              header.AddComponentParameter(82, "ChildContent", (RenderFragment)(statusHeader =>
              {
                statusHeader.OpenComponent<MudTableSortLabel<WithdrawalRequestDto>>(83);
                statusHeader.AddComponentParameter(84, "SortLabel", "Status");
                statusHeader.AddComponentParameter(85, "ChildContent", (RenderFragment)(text => text.AddContent(86, "Status")));
                statusHeader.CloseComponent();
              }));
              header.CloseComponent();

              header.OpenComponent<MudTh>(88);
              header.AddComponentParameter(89, "Class", "text-center");
              header.AddComponentParameter(90, "ChildContent", (RenderFragment)(text => text.AddContent(91, AppResources.Resource.Actions)));
              header.CloseComponent();
            }));
            tableItem.AddComponentParameter(92, "RowTemplate", (RenderFragment<WithdrawalRequestDto>)(context => row =>
            {
              row.OpenComponent<MudTd>(93);
              row.AddComponentParameter(94, "ChildContent", (RenderFragment)(cell => cell.AddContent(95, context.TradeAccountName)));
              row.CloseComponent();

              row.OpenComponent<MudTd>(97);
              row.AddComponentParameter(98, "DataLabel", "RequestAmount");
              // "C0" with en-US culture formats the amount as dollars with no decimals, e.g.
              // 1234.6 becomes "$1,235".
              row.AddComponentParameter(99, "ChildContent", (RenderFragment)(cell => cell.AddContent(100, context.RequestAmount.ToString("C0", new CultureInfo("en-US")))));
              row.CloseComponent();

              row.OpenComponent<MudTd>(102);
              row.AddComponentParameter(103, "DataLabel", "DateRequested");
              row.AddComponentParameter(104, "ChildContent", (RenderFragment)(cell =>
              {
                cell.OpenComponent<DateTimePreview>(105);
                // DateTimePreview receives the raw DateRequested value and handles its formatting.
                cell.AddComponentParameter(106, "Date", context.DateRequested);
                cell.CloseComponent();
              }));
              row.CloseComponent();

              row.OpenComponent<MudTd>(108);
              row.AddComponentParameter(109, "DataLabel", "Status");
              row.AddComponentParameter(110, "ChildContent", (RenderFragment)(cell =>
              {
                cell.OpenComponent<MudChip<string>>(111);
                cell.AddComponentParameter(112, "Label", true);
                // The chip shows the Status text exactly as the DTO provides it.
                cell.AddComponentParameter(113, "ChildContent", (RenderFragment)(chip => chip.AddContent(114, context.Status)));
                cell.CloseComponent();
              }));
              row.CloseComponent();

              row.OpenComponent<MudTd>(116);
              row.AddComponentParameter(117, "Class", "text-center");
              row.AddComponentParameter(118, "ChildContent", (RenderFragment)(cell =>
              {
                cell.OpenComponent<MudTooltip>(119);
                cell.AddComponentParameter(120, "Text", "Edit");
                cell.AddComponentParameter(121, "ChildContent", (RenderFragment)(editTip =>
                {
                  editTip.OpenComponent<MudIconButton>(122);
                  editTip.AddComponentParameter(123, "Icon", Icons.Material.Filled.Edit);
                  editTip.AddComponentParameter(124, "Color", Color.Primary);
                  editTip.AddComponentParameter(125, "Size", Size.Small);
                  // Each lambda captures its own row's context, so the button edits the request on
                  // that row.
                  editTip.AddComponentParameter(126, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickEdit(context.Id.ToString())));
                  editTip.CloseComponent();
                }));
                cell.CloseComponent();

                cell.OpenComponent<MudTooltip>(128);
                cell.AddComponentParameter(129, "Text", "Delete");
                cell.AddComponentParameter(130, "ChildContent", (RenderFragment)(deleteTip =>
                {
                  deleteTip.OpenComponent<MudIconButton>(131);
                  deleteTip.AddComponentParameter(132, "Icon", Icons.Material.Filled.Delete);
                  deleteTip.AddComponentParameter(133, "Color", Color.Secondary);
                  deleteTip.AddComponentParameter(134, "Size", Size.Small);
                  // As with edit, the captured context makes delete act on the request in this
                  // row.
                  deleteTip.AddComponentParameter(135, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteWithdrawalRequest(context.Id.ToString())));
                  deleteTip.CloseComponent();
                }));
                cell.CloseComponent();
              }));
              row.CloseComponent();
            }));
            tableItem.AddComponentParameter(136, "PagerContent", (RenderFragment)(pager =>
            {
              pager.OpenComponent<MudTablePager>(137);
              // Takes the rows-per-page caption from the app's resource strings.
              pager.AddComponentParameter(138, "RowsPerPageString", AppResources.Resource.Rows_Per_Page);
              pager.CloseComponent();
            }));
            // An empty footer fragment; nothing is shown under the rows.
            tableItem.AddComponentParameter(139, "FooterContent", (RenderFragment)(footer => { }));
            // Runs on every render that builds the table, keeping Table pointing at the live
            // instance that the reload methods call.
            tableItem.AddComponentReferenceCapture(140, reference => Table = (MudTable<WithdrawalRequestDto>)reference);
            tableItem.CloseComponent();
          }));
          grid.CloseComponent();
        }));
        paper.CloseComponent();
      }));
      builder.CloseComponent();
    }
}
