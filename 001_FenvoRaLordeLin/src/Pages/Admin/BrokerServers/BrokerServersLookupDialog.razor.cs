/*
 * A MudBlazor dialog for picking a broker server from a searchable, sortable table whose pages are
 * fetched from the server, with the markup built by hand through RenderTreeBuilder. Whenever the
 * table needs a page it calls ServerReload. That method copies the search text, page, page size
 * and sort into one shared query object, fetches through the injected client, and returns the rows
 * and total count. Typing in the toolbar field stores the search text and asks the table to
 * reload, which leads back into ServerReload. Clicking a row closes the dialog with that item as
 * the Ok result, and an unauthorized response cancels the dialog.
 */
using System.Net;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Features.Normevex.BrokerServers.Queries.GetBrokerServers;
using FenvoRa.LordeLin.Providers;
using FenvoRa.Application.Shared;
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.BrokerServers
{
    public class BrokerServersLookupDialog : ComponentBase
    {
        private const string BrokerServersIcon = Icons.Material.Filled.Groups;

        private const string SearchIcon = Icons.Material.Filled.Search;

        [Parameter] public BrokerServerItem SelectedBrokerServer { get; set; }

        [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
        [Inject] private IBrokerServersClient BrokerServersClient { get; set; }

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        private string SearchString { get; set; }
        /// <summary>
        /// Set by the component reference capture in BuildBrokerServersTable, so it stays null
        /// until the table has rendered once.
        /// </summary>
        private MudTable<BrokerServerItem> Table { get; set; }
        private int _selectedRowNumber = -1;
        /// <summary>
        /// One query instance is reused for every reload; each call overwrites all four fields, so
        /// it always mirrors the latest table state and search text.
        /// </summary>
        private GetBrokerServersQuery GetBrokerServersQuery { get; } = new();

        /// <summary>
        /// Starts as an empty response rather than null, so the null check in FilterBrokerServers
        /// passes before the first load finishes.
        /// </summary>
        private GetBrokerServersResponse GetBrokerServersResponse { get; set; } = new();

        private void BrokerServerRowClickEvent(TableRowClickEventArgs<BrokerServerItem> tableRowClickEventArgs)
        {
            // The clicked row's item becomes the Ok data of the dialog result, which whoever
            // opened the dialog reads back.
            MudDialog.Close(DialogResult.Ok(tableRowClickEventArgs.Item));
        }

        private async Task<TableData<BrokerServerItem>> ServerReload(TableState state, CancellationToken cancellationToken)
        {
            GetBrokerServersQuery.SearchText = SearchString;
            // MudTable pages are zero-based and the query's PageNumber is one-based, so table page
            // 0 with size 10 is sent as PageNumber 1 and RowsPerPage 10.
            GetBrokerServersQuery.PageNumber = state.Page + 1;
            GetBrokerServersQuery.RowsPerPage = state.PageSize;
            // The sort is sent as "label direction": a Title header sorted ascending gives "Title
            // Ascending", and an unsorted table sends an empty string.
            GetBrokerServersQuery.SortBy = state.SortDirection == SortDirection.None
                ? string.Empty
                : $"{state.SortLabel} {state.SortDirection}";

            var result = await BrokerServersClient.GetBrokerServers(GetBrokerServersQuery);
            if (result.IsSuccessStatusCode)
            {
                // Keeps the last successful response. After a failure the earlier response stays
                // stored, but an empty page is returned instead of it.
                GetBrokerServersResponse = result.Payload;
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(result.ApiErrorResponse);
                // ApiErrorResponse may be null; the null-conditional then makes the comparison
                // false, and the dialog stays open.
                if (result.ApiErrorResponse?.Status == (int)HttpStatusCode.Unauthorized)
                {
                    MudDialog.Cancel();
                }

                // An empty TableData makes the table show no rows and a total of zero.
                return new TableData<BrokerServerItem>();
            }

            // If the stored response is null, the count falls back to 0 and the items to an empty
            // list.
            return new TableData<BrokerServerItem>()
            {
                TotalItems = this.GetBrokerServersResponse?.BrokerServers.TotalRows ?? 0,
                Items = this.GetBrokerServersResponse?.BrokerServers.Items ?? new List<BrokerServerItem>(),
            };
        }

        private void FilterBrokerServers(string searchString)
        {
            // This can only be true after a successful call stored a null payload; in that case
            // typing does not trigger a reload.
            if (GetBrokerServersResponse == null)
            {
                return;
            }

            SearchString = searchString;
            // ReloadServerData makes the table call ServerReload again, and that call reads the
            // SearchString set just above.
            Table.ReloadServerData();
        }

        private void Cancel()
        {
            MudDialog.Cancel();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each frame gets a fixed sequence number, so Blazor's diff can match frames from one
            // render to the next.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)BuildTitleContent);
            builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        private void BuildTitleContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h6);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<MudIcon>(3);
                titleBuilder.AddAttribute(4, "Icon", BrokerServersIcon);
                titleBuilder.AddAttribute(5, "Class", "mr-3 mb-n1");
                titleBuilder.CloseComponent();
                titleBuilder.AddMarkupContent(6, "Broker Servers");
            }));
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildBrokerServersTable);
            builder.CloseComponent();
        }

        private void BuildBrokerServersTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<BrokerServerItem>>(0);
            // Because ServerData is supplied, the table does its own paging and sorting by calling
            // ServerReload with its current state and does not hold the whole list.
            builder.AddAttribute(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<BrokerServerItem>>>(ServerReload));
            builder.AddAttribute(2, "Striped", true);
            builder.AddAttribute(3, "Dense", true);
            builder.AddAttribute(4, "Hover", true);
            builder.AddAttribute(5, "FixedHeader", true);
            builder.AddAttribute(6, "FixedFooter", true);
            builder.AddAttribute(7, "RowClass", "cursor-pointer");
            builder.AddAttribute(8, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<BrokerServerItem>>(this, BrokerServerRowClickEvent));
            builder.AddAttribute(9, "ToolBarContent", (RenderFragment)BuildToolBarContent);
            builder.AddAttribute(10, "HeaderContent", (RenderFragment)BuildHeaderContent);
            builder.AddAttribute(11, "RowTemplate", (RenderFragment<BrokerServerItem>)BuildRowTemplate);
            builder.AddAttribute(12, "PagerContent", (RenderFragment)BuildPagerContent);
            builder.AddAttribute(13, "FooterContent", (RenderFragment)(footerBuilder => { }));
            // The captured reference is what lets FilterBrokerServers ask this table to reload.
            builder.AddComponentReferenceCapture(14, reference => Table = (MudTable<BrokerServerItem>)reference);
            builder.CloseComponent();
        }

        private void BuildToolBarContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(0);
            // Immediate makes ValueChanged fire on each keystroke, so every character typed starts
            // a new server request.
            builder.AddAttribute(1, "Immediate", true);
            builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterBrokerServers));
            builder.AddAttribute(3, "Placeholder", Resource.Search);
            builder.AddAttribute(4, "Adornment", Adornment.Start);
            builder.AddAttribute(5, "AdornmentIcon", SearchIcon);
            builder.AddAttribute(6, "IconSize", Size.Small);
            builder.CloseComponent();
        }

        private void BuildHeaderContent(RenderTreeBuilder builder)
        {
            // The first argument of each header is the sort label that ServerReload sends to the
            // server. Only Title is given an initial direction; the other headers start unsorted.
            AddSortableHeader(builder, 0, "Title", Resource.Title, SortDirection.Ascending);
            AddSortableHeader(builder, 1, "Type", "Type", SortDirection.None);
            AddSortableHeader(builder, 2, "Address", "Address", SortDirection.None);
            AddSortableHeader(builder, 3, "Login", "Login", SortDirection.None);
            AddSortableHeader(builder, 4, "Status", "Status", SortDirection.None);
        }

        private static void AddSortableHeader(RenderTreeBuilder builder, int sequence, string sortLabel, string text, SortDirection initialDirection)
        {
            // A region gives each call its own sequence-number space, so the helper's fixed
            // numbers 0 to 6 do not clash between the five headers.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<MudTableSortLabel<BrokerServerItem>>(2);
                headerBuilder.AddAttribute(3, "SortLabel", sortLabel);
                headerBuilder.AddAttribute(4, "InitialDirection", initialDirection);
                headerBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(6, text)));
                headerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds one row fragment per item, with the five cells in the same order as the headers.
        /// </summary>
        private RenderFragment BuildRowTemplate(BrokerServerItem brokerServer) => builder =>
        {
            AddCell(builder, 0, "Title", brokerServer.Title);
            AddCell(builder, 1, "Type", brokerServer.Type);
            AddCell(builder, 2, "Address", brokerServer.Address);
            AddCell(builder, 3, "Login", brokerServer.Login);
            AddCell(builder, 4, "Status", brokerServer.Status);
        };

        private static void AddCell(RenderTreeBuilder builder, int sequence, string dataLabel, object value)
        {
            // The region keeps the helper's fixed inner sequence numbers separate for each cell,
            // in the same way as AddSortableHeader.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "DataLabel", dataLabel);
            // The value is taken as object, so a cell can show any property, whatever its type,
            // through the object overload of AddContent.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(3, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void BuildPagerContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(0);
            // The pager's rows-per-page label comes from the shared resources, so it follows the
            // app's language.
            builder.AddAttribute(1, "RowsPerPageString", Resource.Rows_Per_Page);
            builder.CloseComponent();
        }
    }
}
