/*
 * Shows broker servers in a server-paged, sortable and searchable MudBlazor table, with dialogs to
 * add, edit and delete servers and live row updates pushed over a SignalR hub. BuildRenderTree
 * builds the table by hand, makes ServerReload its data source and captures the table into Table.
 * ServerReload copies the paging, sort and search state into one shared query object and calls the
 * broker API. It then subscribes the visible broker ids on the hub and registers a handler that
 * swaps changed rows into the page it returned. Search, add, edit and delete all end by calling
 * Table.ReloadServerData, which runs ServerReload again; DisposeAsync drops the handler and
 * unsubscribes.
 */
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServers;
using FenvoRa.LordeLin.Models;
using MudBlazor;
using FenvoRa.LordeLin.Contracts.Services;
using System.Linq.Expressions;
using FenvoRa.LordeLin.Shared.Dialogs;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Extensions;
using FenvoRa.Application.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;

namespace FenvoRa.LordeLin.Pages.Admin.BrokerServers
{
    /// <summary>
    /// The page is served at this path and implements IAsyncDisposable so the hub handler and
    /// subscription can be released when the page is torn down.
    /// </summary>
    [Route("/admin/broker-management")]
    public class BrokerManagement : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Gives the shared hub connection; it is awaited again at each use in ServerReload and
        /// DisposeAsync.
        /// </summary>
        [Inject] private IDashboardHub dashboardHub {  get; set; }

        [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }

        [Inject] private IApplicantsClient ApplicantsClient { get; set; }

        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject] private IDialogService DialogService { get; set; }

        [Inject] private IBrokerServersClient BrokerServersClient { get; set; }


        /// <summary>
        /// One query instance is reused for every load; ServerReload overwrites its search, page,
        /// size and sort fields each time, so no paging value from an earlier load survives.
        /// </summary>
        private GetBrokerServersQuery GetBrokerServersQuery { get; } = new GetBrokerServersQuery();

        /// <summary>
        /// Starts as an empty response rather than null, so FilterBrokerServers' null check lets
        /// searching work before the first load; it is replaced only by the payload of a successful
        /// load.
        /// </summary>
        private GetBrokerServersResponse? GetBrokerServersResponse { get; set; } = new GetBrokerServersResponse();
        
        private List<BrokerServerItem> brokers;

        /// <summary>
        /// Assigned by the component reference capture at the end of BuildRenderTree and stays null
        /// until the first render, so every ReloadServerData call depends on the table having
        /// rendered.
        /// </summary>
        private MudTable<BrokerServerItem> Table { get; set; }

        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

        /// <summary>
        /// Written by FilterBrokerServers and copied into the query on the next reload; stays null
        /// until the user types.
        /// </summary>
        private string SearchString { get; set; }

        private int _selectedRowNumber = -1;

        /// <summary>
        /// Holds the registration returned by connection.On; disposing it removes that handler from
        /// the connection, so the field always refers to the most recent one.
        /// </summary>
        private IDisposable brokerEventHandler;

        /// <summary>
        /// Only sets the breadcrumb trail; the first data load comes from the table calling
        /// ServerReload itself.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // A Home link followed by two disabled entries that show where the page sits.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home, href: "/"),
                new BreadcrumbItem("Settings", href: "#", disabled: true, icon: null),
                new BreadcrumbItem("Broker Configuration", href: "#", disabled: true, icon: null),
            });
        }

        /// <summary>
        /// Opens the edit dialog for one item's id; unlike OnClickEdit it does not wait for the
        /// dialog to close or reload the table.
        /// </summary>
        private async Task EditBrokerServerDialog(BrokerServerItem brokerServerItem)
        {
            var parameters = new DialogParameters();

            parameters.Add("BrokerServerId", brokerServerItem.Id);
            
            await DialogService.ShowAsync<EditBrokerServerDialog>("Edit Broker Server", parameters);
        }

        /// <summary>
        /// Called by MudTable for each page, sort or reload request; it returns the rows for one
        /// page and sets up live updates for exactly those rows.
        /// </summary>
        private async Task<TableData<BrokerServerItem>> ServerReload(TableState state, CancellationToken cancellationToken)
        {
            GetBrokerServersQuery.SearchText = SearchString;
            // MudTable counts pages from zero and the query from one, so the first page
            // (state.Page 0) is sent as PageNumber 1.
            GetBrokerServersQuery.PageNumber = state.Page + 1;
            GetBrokerServersQuery.RowsPerPage = state.PageSize;
            // The sort is sent as "label direction": sorting the Title column ascending gives
            // "Title Ascending", and an unsorted state gives an empty string.
            GetBrokerServersQuery.SortBy = state.SortDirection switch
            {
                SortDirection.None => string.Empty,
                _ => $"{state.SortLabel} {state.SortDirection}"
            };

            ApiResponseWrapper<GetBrokerServersResponse> getBrokerServersResult =
                await BrokerServersClient.GetBrokerServers(GetBrokerServersQuery);

            // On failure the errors are shown and an empty page is returned early, so the stored
            // response stays as before, no hub subscription is sent and the previous row handler
            // remains registered.
            if (getBrokerServersResult.IsSuccessStatusCode)
            {
                GetBrokerServersResponse = getBrokerServersResult.Payload;
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(getBrokerServersResult.ApiErrorResponse!);

                return new TableData<BrokerServerItem>();
            }

            // TotalItems drives the pager's page count; if the stored response is null the table
            // shows zero rows instead of throwing.
            var tableData = new TableData<BrokerServerItem>
            {
                TotalItems = GetBrokerServersResponse?.BrokerServers.TotalRows ?? 0,
                Items = GetBrokerServersResponse?.BrokerServers.Items ?? new List<BrokerServerItem>()
            };

            // Only the ids on the current page are collected, so live updates cover just the rows
            // being shown.
            var brokerGuids = tableData.Items.Select(brokerServerItem => brokerServerItem.Id).ToList();
                
            var connection = await dashboardHub.HubConnection();
            // Asks the hub to subscribe this connection to events for the visible broker ids.
            await connection.SendAsync("SubscribeToBrokerEvents", brokerGuids);

            // The old handler must go before a new one is added; otherwise each reload would stack
            // another handler, each still editing an earlier page's data.
            brokerEventHandler?.Dispose();
            // The handler closes over this call's tableData, so updates apply to the page this
            // call returned; an event whose id is not on that page is ignored.
            brokerEventHandler = connection.On<BrokerServerItem>("ReceiveBrokerEvent", (brokerServerItem) =>
            {
                // Update the existing broker
                var items = tableData.Items.ToList();
                // Matching is by Id; a pushed item with id X replaces the row with id X at the
                // same position, keeping the row order.
                var existingItem = items.FirstOrDefault(item => item.Id == brokerServerItem.Id);
                if (existingItem != null)
                {
                    var index = items.IndexOf(existingItem);
                    items[index] = brokerServerItem;
                    // Items is replaced with the edited list instead of being changed in place,
                    // since it may be a read-only sequence.
                    tableData.Items = items;
                    // Hub callbacks do not run on the renderer's dispatcher, so the re-render is
                    // marshalled through InvokeAsync.
                    InvokeAsync(StateHasChanged);
                }
            });

            return tableData;

        }

        /// <summary>
        /// Called on each change of the search box because the field is Immediate; it stores the
        /// text and reloads from the server, which goes back to ServerReload.
        /// </summary>
        private async Task FilterBrokerServers(string searchString)
        {
            // While no response is stored the keystroke is dropped and the table is not reloaded.
            if (GetBrokerServersResponse is null)
            {
                return;
            }

            SearchString = searchString;

            await Table.ReloadServerData();
        }


        /// <summary>
        /// Opens the create dialog and reloads the table only if the dialog was closed with a
        /// result rather than cancelled.
        /// </summary>
        private async Task OnClickAdd()
        {
            var options = new DialogOptions { CloseOnEscapeKey = true, CloseButton = true, MaxWidth = MaxWidth.ExtraExtraLarge };

            // Show returns the dialog reference at once; awaiting its Result waits until the user
            // closes the dialog.
            var result = await DialogService.Show<CreateBrokerServerDialog>("New Server", options).Result;
            if (!result.Canceled)
            {
                await Table.ReloadServerData();
            }
        }

        /// <summary>
        /// Opens the edit dialog for the given id and reloads the table when it closes without
        /// being cancelled.
        /// </summary>
        private async Task OnClickEdit(string Id)
        {
            var options = new DialogOptions { CloseOnEscapeKey = true, CloseButton = true, MaxWidth = MaxWidth.ExtraExtraLarge };
            // The typed parameter binds the id straight to the dialog's BrokerServerId property.
            var parameters = new DialogParameters<EditBrokerServerDialog> { { x => x.BrokerServerId, Id } };

            var result = await DialogService.Show<EditBrokerServerDialog>("Update Server", parameters, options).Result;
            if (!result.Canceled)
            {
                await Table.ReloadServerData();
            }
        }

        /// <summary>
        /// Asks for confirmation first; cancelling does nothing, and confirming calls the delete
        /// API, then shows its message and reloads, or shows the API errors.
        /// </summary>
        private async Task DeleteBrokerServer(string id)
        {
            // ShowAsync yields the dialog reference, and its Result is awaited in turn until the
            // confirmation dialog closes.
            var dialogResult = await (await DialogService.ShowAsync<DeleteConfirmationDialog>(Resource.Delete)).Result;

            if (!dialogResult.Canceled)
            {
                ApiResponseWrapper<string> deleteBrokerServerResult =
                    await BrokerServersClient.DeleteBrokerServer(id);

                if (deleteBrokerServerResult.IsSuccessStatusCode)
                {
                    // The success message shown is the text payload returned by the delete call.
                    Snackbar.Add(deleteBrokerServerResult.Payload!, Severity.Success);

                    await Table.ReloadServerData();
                }
                else
                {
                    SnackbarApiExceptionProvider.ShowErrors(deleteBrokerServerResult.ApiErrorResponse!);
                }
            }
        }

        /// <summary>
        /// The handler is removed before unsubscribing so no pushed event tries to re-render a
        /// component being disposed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            brokerEventHandler?.Dispose();
            var connection = await dashboardHub.HubConnection();
            // Sent without an id list, unlike the subscribe call in ServerReload.
            await connection.SendAsync("UnsubscribeFromBrokerEvents");
        }

        /// <summary>
        /// Written by hand with fixed sequence numbers; each number must stay constant and unique
        /// within its builder so the renderer's diff can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<BrokerServerItem>>(0);
            // Setting ServerData puts the table in server mode, where it calls ServerReload for
            // every page, sort or reload.
            builder.AddAttribute(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<BrokerServerItem>>>(ServerReload));
            builder.AddAttribute(2, "Striped", true);
            builder.AddAttribute(3, "Dense", true);
            builder.AddAttribute(4, "Hover", true);
            builder.AddAttribute(5, "FixedHeader", true);
            builder.AddAttribute(6, "FixedFooter", true);
            builder.AddAttribute(7, "RowClass", "cursor-pointer");

            builder.AddAttribute(8, "ToolBarContent", (RenderFragment)(toolBar =>
            {
                toolBar.OpenComponent<MudTextField<string>>(9);
                toolBar.AddAttribute(10, "Immediate", true);
                // With Immediate set, ValueChanged fires as the user types, not only when the
                // field loses focus.
                toolBar.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterBrokerServers));
                toolBar.AddAttribute(12, "Placeholder", Resource.Search);
                toolBar.AddAttribute(13, "Adornment", Adornment.Start);
                toolBar.AddAttribute(14, "AdornmentIcon", Icons.Material.Filled.Search);
                toolBar.AddAttribute(15, "IconSize", Size.Small);
                toolBar.AddAttribute(16, "Class", "mt-0");
                toolBar.CloseComponent();

                toolBar.OpenComponent<MudTooltip>(18);
                toolBar.AddAttribute(19, "Text", "Add New Broker Server");
                toolBar.AddAttribute(20, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudFab>(21);
                    tooltip.AddAttribute(22, "Style", "margin-left: 20px; margin-top: 10px");
                    tooltip.AddAttribute(23, "Color", Color.Primary);
                    tooltip.AddAttribute(24, "Size", Size.Small);
                    tooltip.AddAttribute(25, "StartIcon", Icons.Material.Filled.Add);
                    // The round add button opens the create dialog through OnClickAdd.
                    tooltip.AddAttribute(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAdd));
                    tooltip.CloseComponent();
                }));
                toolBar.CloseComponent();
            }));

            builder.AddAttribute(27, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(28);
                header.AddAttribute(29, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<BrokerServerItem>>(30);
                    // Each SortLabel becomes the first word of SortBy in ServerReload, so the
                    // names must be ones the API can sort by.
                    cell.AddAttribute(31, "SortLabel", "Title");
                    // Ascending by Title is the starting sort, so the first load sends "Title
                    // Ascending".
                    cell.AddAttribute(32, "InitialDirection", SortDirection.Ascending);
                    cell.AddAttribute(33, "ChildContent", (RenderFragment)(label => label.AddContent(34, Resource.Title)));
                    cell.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(36);
                header.AddAttribute(37, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<BrokerServerItem>>(38);
                    cell.AddAttribute(39, "SortLabel", "Login");
                    cell.AddAttribute(40, "ChildContent", (RenderFragment)(label => label.AddContent(41, "Login")));
                    cell.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(43);
                header.AddAttribute(44, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<BrokerServerItem>>(45);
                    cell.AddAttribute(46, "SortLabel", "Address");
                    cell.AddAttribute(47, "ChildContent", (RenderFragment)(label => label.AddContent(48, "IP Address")));
                    cell.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(50);
                header.AddAttribute(51, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<BrokerServerItem>>(52);
                    cell.AddAttribute(53, "SortLabel", "Type");
                    cell.AddAttribute(54, "ChildContent", (RenderFragment)(label => label.AddContent(55, "Type")));
                    cell.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(57);
                header.AddAttribute(58, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<BrokerServerItem>>(59);
                    cell.AddAttribute(60, "SortLabel", "Status");
                    cell.AddAttribute(61, "ChildContent", (RenderFragment)(label => label.AddContent(62, "Status")));
                    cell.CloseComponent();
                }));
                header.CloseComponent();

                header.OpenComponent<MudTh>(64);
                header.AddAttribute(65, "Class", "text-center");
                header.AddAttribute(66, "ChildContent", (RenderFragment)(cell => cell.AddContent(67, Resource.Actions)));
                header.CloseComponent();
            }));

            // The row template gets the row's item as context; each cell below reads one of its
            // properties.
            builder.AddAttribute(68, "RowTemplate", (RenderFragment<BrokerServerItem>)(context => row =>
            {
                row.OpenComponent<MudTd>(69);
                row.AddAttribute(70, "DataLabel", "Title");
                row.AddAttribute(71, "ChildContent", (RenderFragment)(cell => cell.AddContent(72, context.Title)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(74);
                row.AddAttribute(75, "DataLabel", "Login");
                row.AddAttribute(76, "ChildContent", (RenderFragment)(cell => cell.AddContent(77, context.Login)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(79);
                row.AddAttribute(80, "DataLabel", "Address");
                row.AddAttribute(81, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudChip<string>>(82);
                    cell.AddAttribute(83, "Label", true);
                    cell.AddAttribute(84, "ChildContent", (RenderFragment)(chip => chip.AddContent(85, context.Address)));
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(87);
                row.AddAttribute(88, "DataLabel", "Type");
                row.AddAttribute(89, "ChildContent", (RenderFragment)(cell => cell.AddContent(90, context.Type)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(92);
                row.AddAttribute(93, "DataLabel", "Status");
                row.AddAttribute(94, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudChip<string>>(95);
                    // The status chip's colour comes from the ToColor extension applied to the
                    // status value.
                    cell.AddAttribute(96, "Color", context.Status.ToColor());
                    cell.AddAttribute(97, "ChildContent", (RenderFragment)(chip => chip.AddContent(98, context.Status)));
                    cell.CloseComponent();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(100);
                row.AddAttribute(101, "Class", "text-center");
                row.AddAttribute(102, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTooltip>(103);
                    cell.AddAttribute(104, "Text", "Edit");
                    cell.AddAttribute(105, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<MudIconButton>(106);
                        tooltip.AddAttribute(107, "Icon", Icons.Material.Filled.Edit);
                        tooltip.AddAttribute(108, "Color", Color.Primary);
                        tooltip.AddAttribute(109, "Size", Size.Small);
                        // The row's Id is turned into a string because OnClickEdit and
                        // DeleteBrokerServer both take string ids.
                        tooltip.AddAttribute(110, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickEdit(context.Id.ToString())));
                        tooltip.CloseComponent();
                    }));
                    cell.CloseComponent();

                    cell.OpenComponent<MudTooltip>(112);
                    cell.AddAttribute(113, "Text", "Delete");
                    cell.AddAttribute(114, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<MudIconButton>(115);
                        tooltip.AddAttribute(116, "Icon", Icons.Material.Filled.Delete);
                        tooltip.AddAttribute(117, "Color", Color.Secondary);
                        tooltip.AddAttribute(118, "Size", Size.Small);
                        tooltip.AddAttribute(119, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteBrokerServer(context.Id.ToString())));
                        tooltip.CloseComponent();
                    }));
                    cell.CloseComponent();
                }));
                row.CloseComponent();
            }));

            builder.AddAttribute(120, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(121);
                pager.AddAttribute(122, "RowsPerPageString", Resource.Rows_Per_Page);
                pager.CloseComponent();
            }));

            builder.AddAttribute(123, "FooterContent", (RenderFragment)(footer => { }));

            // Runs on each render and stores the live table, which search, add, edit and delete
            // reach through Table.
            builder.AddComponentReferenceCapture(124, value => Table = (MudTable<BrokerServerItem>)value);
            builder.CloseComponent();
        }
    }
}
