/*
 * Admin page that lists trade accounts in a server-paged MudTable whose markup is built by hand in
 * BuildRenderTree. The table calls ServerReload whenever it needs a page. ServerReload copies the
 * search text, page and sort state into one reused query, fetches accounts through the API client,
 * and then subscribes over the shared SignalR hub connection to live events for the loaded account
 * ids. Account and equity events patch the matching row and ask for a re-render. The toolbar
 * search box and the row delete action both reload the table through the captured Table reference.
 * Hub handlers are replaced on every reload and removed on disposal, which also sends an
 * unsubscribe.
 */
using FenvoRa.Application.Shared.TradeAccounts;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Extensions;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Queries.GetTradeAccounts;
using FenvoRa.LordeLin.Shared.Dialogs;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.JSInterop;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.TradeAccounts;

/// <summary>
/// Makes the component a routable page at /admin/accounts; no .razor markup is involved, so routing
/// comes only from this attribute.
/// </summary>
[Route("/admin/accounts")]
public class TradeAccounts : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Icon constants used by the toolbar add button and the row option buttons.
    /// </summary>
    private const string SearchIcon = Icons.Material.Filled.Search;

    private const string AddIcon = Icons.Material.Filled.Add;

    private const string ViewIcon = Icons.Material.Outlined.RemoveRedEye;

    private const string EditIcon = Icons.Material.Filled.Edit;

    private const string DeleteIcon = Icons.Material.Filled.DeleteSweep;

    /// <summary>
    /// Supplies the SignalR connection used for subscribe and unsubscribe calls and for the account
    /// and equity event handlers.
    /// </summary>
    [Inject] private IDashboardHub dashboardHub { get; set; }

    [Inject] private Providers.SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    [Inject] private ITradeAccountsClient TradeAccountsClient { get; set; }

    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }

    [Inject] private IDialogService DialogService { get; set; }

    [Inject] private ISnackbar Snackbar { get; set; }

    private string SearchString { get; set; }

    /// <summary>
    /// One query object is reused across reloads; ServerReload overwrites search, paging and sort
    /// each time, so any other field keeps its earlier value.
    /// </summary>
    private GetTradeAccountsQuery GetTradeAccountsQuery { get; set; } = new ();

    /// <summary>
    /// Holds the last non-null successful payload, so a success response with a null payload
    /// re-shows the previous page's rows and count.
    /// </summary>
    private GetTradeAccountsResponse GetTradeAccountsResponse { get; set; }

    public int ActivePanelIndex { get; set; } = 0;

    /// <summary>
    /// Filled by the component reference capture in BuildRenderTree, so it is null until the table
    /// has rendered once.
    /// </summary>
    private MudTable<TradeAccountItemDto> Table { get; set; }

    /// <summary>
    /// Registrations returned by HubConnection.On; disposing one removes that handler from the
    /// connection.
    /// </summary>
    private IDisposable accountEventHandler, equityEventHandler;

    protected override void OnInitialized()
    {
        // The last breadcrumb item is created with disabled set to true, so it marks the current
        // page.
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>() {
            new BreadcrumbItem(AppResources.Resource.Home, "/"),
            new BreadcrumbItem("Trade Accounts", "#", true)
        });
    }

    private void AddTradeAccount()
    {
        NavigationManager.NavigateTo("admin/addTradeAccount");
    }

    private void EditTradeAccount(string id)
    {
        NavigationManager.NavigateTo($"admin/editTradeAccount/{id}");
    }

    private void ViewTradeAccount(string id)
    {
        NavigationManager.NavigateTo($"admin/viewTradeAccount/{id}");
    }

    /// <summary>
    /// The API is called only when the confirmation dialog is not canceled; on success the payload
    /// is shown as the message and the current page is reloaded so the row count and pager update.
    /// </summary>
    private async Task DeleteTradeAccount(string id)
    {
        var dialog = await DialogService.ShowAsync<DeleteConfirmationDialog>(AppResources.Resource.Delete);
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            var response = await TradeAccountsClient.DeleteTradeAccount(id);
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add(response.Payload, Severity.Success);
                await Table.ReloadServerData();
            }
            else
            {
                // On failure the table is left unchanged and only the API errors are shown.
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }
        }
    }

    /// <summary>
    /// Typing before the table exists is ignored; the reload reads SearchString into the query, so
    /// SearchString is set first.
    /// </summary>
    private void FilterTradeAccounts(string searchString)
    {
        if (Table == null) return;

        this.SearchString = searchString;
        Table.ReloadServerData();
    }

    /// <summary>
    /// ServerData callback for MudTable; every page change, sort change and ReloadServerData call
    /// comes through here.
    /// </summary>
    private async Task<TableData<TradeAccountItemDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        ActivePanelIndex = 0;

        // Update filter
        GetTradeAccountsQuery.SearchText = SearchString;

        // Update paging
        GetTradeAccountsQuery.PageNumber = state.Page + 1;
        GetTradeAccountsQuery.RowsPerPage = state.PageSize;

        // Update sorting
        if (state.SortDirection == SortDirection.None)
            GetTradeAccountsQuery.SortBy = String.Empty;
        else
            GetTradeAccountsQuery.SortBy = $"{state.SortLabel} {state.SortDirection}";

        // Only HttpRequestException is caught: Unauthorized sends the user to the login page,
        // other statuses show the message, and both fall through to an empty table result.
        try
        {
            var result = await TradeAccountsClient.GetTradeAccounts(GetTradeAccountsQuery);
            // Starts empty so a non-success response returns zero rows and takes the unsubscribe
            // branch below.
            var data = new TableData<TradeAccountItemDto>();

            if (result.IsSuccessStatusCode)
            {
                // Update table result
                if (result.Payload != null)
                    GetTradeAccountsResponse = result.Payload;

                // TotalItems drives the pager; with no stored response at all this yields 0 rows
                // and an empty list.
                data = new TableData<TradeAccountItemDto>
                {
                    TotalItems = GetTradeAccountsResponse?.TradeAccounts.TotalRows ?? 0,
                    Items = GetTradeAccountsResponse?.TradeAccounts.Items ?? new List<TradeAccountItemDto>()
                };
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
            }

            // The hub subscription follows the rows on screen: the current page's ids are
            // subscribed, and a page with no rows unsubscribes.
            if (data.Items != null && data.Items.Count() > 0)
            {
                var accountGuids = data.Items.Select(traderAccountItem => traderAccountItem.Id).ToList();

                var hubConnection = await dashboardHub.HubConnection();

                // Sent without awaiting, so the table result is returned without waiting on the
                // hub.
                _ = hubConnection.SendAsync("SubscribeTradeAccountEvents", accountGuids);

                // The old handler is removed before a new one is added, so events are not handled
                // once per past reload.
                accountEventHandler?.Dispose();
                // Matches the incoming account by Id, comparing the row's string Id with the event
                // Id's string form, then copies balance, equity, status, broker, user id and user
                // name into that row.
                accountEventHandler = hubConnection.On<TradeAccountItemDto>("ReceiveAccountEvent", (tradeAccountDto) =>
                {
                    var dataSource = data.Items.ToList();
                    var matchedItem = dataSource.FirstOrDefault(item => item.Id == tradeAccountDto.Id.ToString());

                    if (matchedItem != null)
                    {
                        var index = dataSource.IndexOf(matchedItem);
                        dataSource[index].Balance = tradeAccountDto.Balance;
                        dataSource[index].Equity = tradeAccountDto.Equity;
                        dataSource[index].Status = tradeAccountDto.Status;
                        dataSource[index].BrokerId = tradeAccountDto.BrokerId;
                        dataSource[index].UserId = tradeAccountDto.UserId;
                        dataSource[index].UserName = tradeAccountDto.UserName;
                        data.Items = dataSource;

                        // Hub callbacks do not run on the renderer's context, so the re-render
                        // request is marshalled through InvokeAsync.
                        InvokeAsync(StateHasChanged);
                    }
                });

                equityEventHandler?.Dispose();
                // Equity events carry no Id, so rows are matched on account number plus broker id,
                // and only balance and equity are updated.
                equityEventHandler = hubConnection.On<EquityUpdateDto>("ReceiveEquityEvent", (equityUpdateDto) =>
                {
                    var dataSource = data.Items.ToList();
                    var matchedItem = dataSource.FirstOrDefault(item => item.Number == equityUpdateDto.accountNumber 
                                                                        && item.BrokerId == equityUpdateDto.BrokerId);

                    if (matchedItem != null)
                    {
                        var index = dataSource.IndexOf(matchedItem);
                        dataSource[index].Balance = equityUpdateDto.Balance;
                        dataSource[index].Equity = equityUpdateDto.Equity;
                        data.Items = dataSource;

                        InvokeAsync(StateHasChanged);
                    }
                });
            }
            else
            {
                // Errors while unsubscribing are ignored so an empty page still returns its
                // result.
                try
                {
                    var hubConn = await dashboardHub.HubConnection();
                    _ = hubConn.SendAsync("UnsubscribeTradeAccountEvents");
                }
                catch(Exception)
                { }
            }

            return data;
        }
        catch (HttpRequestException httpException)
        {
            if (httpException.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                NavigationManager.NavigateTo("/account/Login");
            }
            else
            {
                Snackbar.Add(httpException.Message, Severity.Error);
            }
        }

        // Reached only after an HttpRequestException was handled above.
        return new TableData<TradeAccountItemDto>();
    }

    protected async Task ReceiveEquityUpdates(EquityUpdateDto update)
    {
        
    }

    /// <summary>
    /// Removes both hub handlers first, then sends the unsubscribe without awaiting it.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        accountEventHandler?.Dispose();
        equityEventHandler?.Dispose();
        var hubConn = await dashboardHub.HubConnection();
        _ = hubConn.SendAsync("UnsubscribeTradeAccountEvents");
    }

    /// <summary>
    /// Markup is built with fixed sequence numbers per position, which Blazor's diffing uses to
    /// match elements between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<TradeAccountItemDto>>(0);
        // Wires ServerReload as the table's data source, so the table itself decides when data is
        // loaded.
        builder.AddAttribute(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<TradeAccountItemDto>>>(ServerReload));
        builder.AddAttribute(2, "Dense", true);
        builder.AddAttribute(3, "Hover", true);
        builder.AddAttribute(4, "Bordered", true);
        builder.AddAttribute(5, "Striped", true);
        builder.AddAttribute(6, "FixedHeader", true);
        builder.AddAttribute(7, "ToolBarContent", (RenderFragment)BuildToolBar);
        builder.AddAttribute(8, "HeaderContent", (RenderFragment)BuildHeader);
        // Wraps BuildRow into a RenderFragment of the row item, called once per row the table
        // renders.
        builder.AddAttribute(9, "RowTemplate", (RenderFragment<TradeAccountItemDto>)(tradeAccount => rowBuilder => BuildRow(rowBuilder, tradeAccount)));
        builder.AddAttribute(10, "PagerContent", (RenderFragment)(pagerBuilder =>
        {
            pagerBuilder.OpenComponent<MudTablePager>(0);
            pagerBuilder.AddAttribute(1, "RowsPerPageString", AppResources.Resource.Rows_Per_Page);
            pagerBuilder.CloseComponent();
        }));
        // Captures the rendered MudTable so the search and delete handlers can call
        // ReloadServerData on it.
        builder.AddComponentReferenceCapture(11, component => Table = (MudTable<TradeAccountItemDto>)component);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the title, a spacer, the search field and the add button, left to right.
    /// </summary>
    private void BuildToolBar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Typo", Typo.h5);
        builder.AddAttribute(2, "Color", Color.Primary);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Trade Accounts")));
        builder.CloseComponent();

        builder.OpenComponent<MudSpacer>(4);
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(5);
        // Immediate makes ValueChanged fire as the user types, so each change re-queries the
        // server.
        builder.AddAttribute(6, "Immediate", true);
        builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterTradeAccounts));
        builder.AddAttribute(8, "Placeholder", AppResources.Resource.Search);
        builder.AddAttribute(9, "Adornment", Adornment.Start);
        builder.AddAttribute(10, "AdornmentIcon", SearchIcon);
        builder.AddAttribute(11, "IconSize", Size.Small);
        builder.AddAttribute(12, "Class", "mt-0");
        builder.CloseComponent();

        builder.OpenComponent<MudFab>(13);
        builder.AddAttribute(14, "Style", "margin-left: 20px; margin-top: 10px");
        builder.AddAttribute(15, "Color", Color.Primary);
        builder.AddAttribute(16, "Size", Size.Small);
        builder.AddAttribute(17, "StartIcon", AddIcon);
        builder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTradeAccount));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each header's sort label is what ServerReload receives as state.SortLabel, so it becomes the
    /// first word of SortBy; the display text can differ, as with CreatedOn and Created_On.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        AddSortableHeader(builder, 0, "UserName", "UserName");
        AddSortableHeader(builder, 1, "Broker", "Broker");
        AddSortableHeader(builder, 2, "Number", "Number");
        AddSortableHeader(builder, 3, "Equity", "Equity");
        AddSortableHeader(builder, 4, "Balance", "Balance");
        AddSortableHeader(builder, 5, "Type", "Type");
        AddSortableHeader(builder, 6, "Status", "Status");
        AddSortableHeader(builder, 7, "CreatedOn", "Created_On");

        builder.OpenComponent<MudTh>(8);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(thBuilder => thBuilder.AddContent(0, AppResources.Resource.Options)));
        builder.CloseComponent();
    }

    /// <summary>
    /// The region gives each header its own sequence scope, so the inner numbers 0 to 2 can repeat
    /// across calls.
    /// </summary>
    private static void AddSortableHeader(RenderTreeBuilder builder, int sequence, string sortLabel, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(thBuilder =>
        {
            thBuilder.OpenComponent<MudTableSortLabel<TradeAccountItemDto>>(0);
            thBuilder.AddAttribute(1, "SortLabel", sortLabel);
            thBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, text)));
            thBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds one row's cells in the same order as the headers, ending with the view, edit and
    /// delete buttons.
    /// </summary>
    private void BuildRow(RenderTreeBuilder builder, TradeAccountItemDto tradeAccount)
    {
        AddCell(builder, 0, "UserName", cell => cell.AddContent(0, tradeAccount.UserName));
        AddCell(builder, 1, "Broker", cell => cell.AddContent(0, tradeAccount.BrokerServerName));
        AddCell(builder, 2, "Number", cell => cell.AddContent(0, tradeAccount.Number));
        // The C2 format gives currency with two decimals in the current culture, e.g. 1234.5 shows
        // as $1,234.50 under en-US.
        AddCell(builder, 3, "Equity", cell => cell.AddContent(0, tradeAccount.Equity.ToString("C2")));
        AddCell(builder, 4, "Balance", cell => cell.AddContent(0, tradeAccount.Balance.ToString("C2")));
        AddCell(builder, 5, "Type", cell => cell.AddContent(0, tradeAccount.Type));
        AddCell(builder, 6, "Status", cell =>
        {
            cell.OpenComponent<MudItem>(0);
            cell.AddAttribute(1, "md", 12);
            cell.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudChip<string>>(0);
                // The chip color comes from the ToColor extension applied to the status text.
                itemBuilder.AddAttribute(1, "Color", tradeAccount.Status.ToColor());
                itemBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(chipBuilder => chipBuilder.AddContent(0, tradeAccount.Status)));
                itemBuilder.CloseComponent();
            }));
            cell.CloseComponent();
        });
        AddCell(builder, 7, "CreatedOn", cell => cell.AddContent(0, tradeAccount.CreatedOn));

        builder.OpenComponent<MudTd>(8);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(cell =>
        {
            // The view button navigates to the /normevex/{id} page for this account.
            AddOptionButton(cell, 0, ViewIcon, Color.Default,
                EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo($"/normevex/{tradeAccount.Id}")));
            AddOptionButton(cell, 1, EditIcon, Color.Default,
                EventCallback.Factory.Create<MouseEventArgs>(this, () => EditTradeAccount(tradeAccount.Id)));
            // The lambda returns DeleteTradeAccount's Task, so the callback awaits the whole
            // confirm, delete and reload flow.
            AddOptionButton(cell, 2, DeleteIcon, Color.Error,
                EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTradeAccount(tradeAccount.Id)));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps content in a MudTd with a DataLabel; the region keeps each cell's inner sequence
    /// numbers separate.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, int sequence, string dataLabel, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddAttribute(1, "DataLabel", dataLabel);
        builder.AddAttribute(2, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Adds one small MudButton with the given icon, color and click callback inside its own
    /// region.
    /// </summary>
    private static void AddOptionButton(RenderTreeBuilder builder, int sequence, string icon, Color color, EventCallback<MouseEventArgs> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "StartIcon", icon);
        builder.AddAttribute(2, "Size", Size.Small);
        builder.AddAttribute(3, "Color", color);
        builder.AddAttribute(4, "OnClick", onClick);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
