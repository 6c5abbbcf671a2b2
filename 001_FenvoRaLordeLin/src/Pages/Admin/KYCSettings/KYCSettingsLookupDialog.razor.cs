/*
 * Shows a searchable, sortable, server-paged table of KYC settings inside a MudBlazor dialog and
 * closes the dialog with the row the user clicks. The table gets each page through ServerReload,
 * which copies the table's paging and sort state and the current search text into one shared
 * request object, then asks IKYCSettingsClient for that page. Typing in the toolbar field stores
 * the text and tells the captured table reference to reload, which runs ServerReload again. A
 * failed call shows the API errors in a snackbar, and an unauthorized status cancels the dialog.
 */
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenvoRa.AppResources;
using FenvoRa.Application.Shared.Common;
using FenvoRa.LordeLin;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Extensions;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using FenvoRa.Application.Shared.KYCSetting;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.KYCSettings;

public class KYCSettingsLookupDialog : ComponentBase
{
    private const string GroupsIcon = Icons.Material.Filled.Groups;

    private const string SearchIcon = Icons.Material.Filled.Search;

    /// <summary>
    /// One request object is reused for every reload, and ServerReload overwrites its search, page,
    /// page size and sort fields on each call, so those four always reflect the latest table state.
    /// </summary>
    private GetAllRecordInput input { get; } = new GetAllRecordInput();
    /// <summary>
    /// Holds the last successful page. It starts as an empty list and stays unchanged when a
    /// request fails. A success whose payload is null sets it to null, and FilterKYCSettings then
    /// ignores typed text.
    /// </summary>
    private PagedList<KycSettingDto> GetKYCSettingsResponse { get; set; } = new();
    [Parameter] public KycSettingDto SelectedKYCSetting { get; set; }
    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    [Inject] private IKYCSettingsClient KYCSettingsClient { get; set; }
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
    private string SearchString { get; set; }
    /// <summary>
    /// Set by the reference capture at the end of the table markup, so it is null until the dialog
    /// has rendered once; FilterKYCSettings depends on it being set.
    /// </summary>
    private MudTable<KycSettingDto> Table { get; set; }

    /// <summary>
    /// Closes with an Ok result carrying the clicked row's DTO, so the code that opened the dialog
    /// receives the chosen setting as the result data.
    /// </summary>
    private void KYCSettingRowClickEvent(TableRowClickEventArgs<KycSettingDto> tableRowClickEventArgs)
    {
        MudDialog.Close(DialogResult.Ok(tableRowClickEventArgs.Item));
    }

    /// <summary>
    /// MudTable calls this whenever it needs rows, and FilterKYCSettings calls it through
    /// ReloadServerData. It returns the page's rows with the server's total row count, which drives
    /// the pager, or an empty TableData on failure.
    /// </summary>
    private async Task<TableData<KycSettingDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        input.SearchText = SearchString;
        // MudTable counts pages from zero, but the request counts from one. For example,
        // state.Page 0 is sent as PageNumber 1, and state.Page 2 is sent as 3.
        input.PageNumber = state.Page + 1;
        input.RowsPerPage = state.PageSize;
        // The sort is the column's SortLabel followed by the direction's enum name, for example
        // "Name Ascending" or "Type Descending". With no direction, an empty string is sent. The
        // Title column starts ascending, so the first load sends "Name Ascending".
        input.SortBy = state.SortDirection == SortDirection.None
            ? string.Empty
            : $"{state.SortLabel} {state.SortDirection}";

        ApiResponseWrapper<PagedList<KycSettingDto>> kycSettingsResponse =
            await KYCSettingsClient.GetKYCSettings(input);
        // Only a success status replaces the stored page; the rows returned below come from that
        // stored page, with a null page guarded to zero rows and an empty list.
        if (kycSettingsResponse.IsSuccessStatusCode)
            GetKYCSettingsResponse = kycSettingsResponse.Payload;
        else
        {
            // The errors are shown before any cancel, so the message is still raised when an
            // unauthorized response closes the dialog. The null-conditional treats a missing error
            // body as not unauthorized.
            SnackbarApiExceptionProvider.ShowErrors(kycSettingsResponse.ApiErrorResponse);
            if (kycSettingsResponse.ApiErrorResponse?.Status == (int)HttpStatusCode.Unauthorized) MudDialog.Cancel();

            // Empty data clears the visible rows and sets the total to zero, even though the
            // stored page from an earlier success is kept.
            return new TableData<KycSettingDto>();
        }

        return new TableData<KycSettingDto>
        {
            TotalItems = GetKYCSettingsResponse?.TotalRows ?? 0,
            Items = GetKYCSettingsResponse?.Items ?? new List<KycSettingDto>()
        };
    }

    /// <summary>
    /// Bound to the search field's ValueChanged with Immediate set, so it runs on each keystroke
    /// rather than on blur. It only stores the text, which ServerReload reads during the reload, so
    /// the filtering happens in the server query.
    /// </summary>
    private void FilterKYCSettings(string searchString)
    {
        if (GetKYCSettingsResponse == null) return;
        SearchString = searchString;
        // Makes MudTable call ServerReload again with its current paging and sort state.
        Table.ReloadServerData();
    }

    private void Cancel() => MudDialog.Cancel();

    /// <summary>
    /// Builds the dialog with the render tree builder: a titled header with an icon, and a table
    /// wired to ServerReload, row clicks, the search field, five sortable headers, a row template
    /// and a pager. Each integer is a sequence number that Blazor's diffing uses to match output
    /// across renders, so every number must stay a unique literal, and any new call needs a fresh
    /// number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<MudText>(2);
            titleBuilder.AddComponentParameter(3, "Typo", Typo.h6);
            titleBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.OpenComponent<MudIcon>(5);
                textBuilder.AddComponentParameter(6, "Icon", GroupsIcon);
                textBuilder.AddComponentParameter(7, "Class", "mr-3 mb-n1");
                textBuilder.CloseComponent();
                textBuilder.AddMarkupContent(8, "\n            KYC Setting\n        ");
            }));
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(9, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudContainer>(10);
            contentBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                containerBuilder.OpenComponent<MudTable<KycSettingDto>>(12);
                // ServerData makes the table fetch each page, sort and filter through ServerReload
                // instead of working in memory over an Items list.
                containerBuilder.AddComponentParameter(13, "ServerData",
                    new System.Func<TableState, CancellationToken, Task<TableData<KycSettingDto>>>(ServerReload));
                containerBuilder.AddComponentParameter(14, "Striped", true);
                containerBuilder.AddComponentParameter(15, "Dense", true);
                containerBuilder.AddComponentParameter(16, "Hover", true);
                containerBuilder.AddComponentParameter(17, "FixedHeader", true);
                containerBuilder.AddComponentParameter(18, "FixedFooter", true);
                containerBuilder.AddComponentParameter(19, "RowClass", "cursor-pointer");
                // Creating the callback with this as receiver makes the component re-render after
                // the row-click handler runs.
                containerBuilder.AddComponentParameter(20, "OnRowClick",
                    EventCallback.Factory.Create<TableRowClickEventArgs<KycSettingDto>>(this, KYCSettingRowClickEvent));
                containerBuilder.AddAttribute(21, "ToolBarContent", (RenderFragment)(toolBarBuilder =>
                {
                    toolBarBuilder.OpenComponent<MudTextField<string>>(22);
                    toolBarBuilder.AddComponentParameter(23, "Immediate", true);
                    toolBarBuilder.AddComponentParameter(24, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, FilterKYCSettings));
                    toolBarBuilder.AddComponentParameter(25, "Placeholder", Resource.Search);
                    toolBarBuilder.AddComponentParameter(26, "Adornment", Adornment.Start);
                    toolBarBuilder.AddComponentParameter(27, "AdornmentIcon", SearchIcon);
                    toolBarBuilder.AddComponentParameter(28, "IconSize", Size.Small);
                    toolBarBuilder.CloseComponent();
                }));
                containerBuilder.AddAttribute(29, "HeaderContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<MudTh>(30);
                    headerBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(32);
                        // Each SortLabel becomes the first word of SortBy in ServerReload; the
                        // Title header sorts by "Name", the property its cells display.
                        thBuilder.AddComponentParameter(33, "SortLabel", "Name");
                        thBuilder.AddComponentParameter(34, "InitialDirection", SortDirection.Ascending);
                        thBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(36, Resource.Title);
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(37, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(38);
                    headerBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(40);
                        thBuilder.AddComponentParameter(41, "SortLabel", "Type");
                        thBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(43, "Type");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(44, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(45);
                    headerBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(47);
                        thBuilder.AddComponentParameter(48, "SortLabel", "IsRequiredSelfie");
                        thBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(50, "Selfie");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(51, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(52);
                    headerBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(54);
                        thBuilder.AddComponentParameter(55, "SortLabel", "IsRequiredFrontImage");
                        thBuilder.AddAttribute(56, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(57, "Front Image");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(58, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(59);
                    headerBuilder.AddAttribute(60, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(61);
                        thBuilder.AddComponentParameter(62, "SortLabel", "IsRequiredBackImage");
                        thBuilder.AddAttribute(63, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(64, "Back Image");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                }));
                // Here, context is the row DTO being drawn, and its five cells follow the five
                // header columns in the same order. The three boolean flags are written as their
                // text values.
                containerBuilder.AddAttribute(65, "RowTemplate", (RenderFragment<KycSettingDto>)(context => rowBuilder =>
                {
                    rowBuilder.OpenComponent<MudTd>(66);
                    rowBuilder.AddComponentParameter(67, "DataLabel", "Title");
                    rowBuilder.AddAttribute(68, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(69, context.Name);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(70, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(71);
                    rowBuilder.AddComponentParameter(72, "DataLabel", "Type");
                    rowBuilder.AddAttribute(73, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(74, context.Type);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(75, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(76);
                    rowBuilder.AddComponentParameter(77, "DataLabel", "Selfie");
                    rowBuilder.AddAttribute(78, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(79, context.IsRequiredSelfie);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(80, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(81);
                    rowBuilder.AddComponentParameter(82, "DataLabel", "Front Image");
                    rowBuilder.AddAttribute(83, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(84, context.IsRequiredFrontImage);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(85, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(86);
                    rowBuilder.AddComponentParameter(87, "DataLabel", "Back Image");
                    rowBuilder.AddAttribute(88, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(89, context.IsRequiredBackImage);
                    }));
                    rowBuilder.CloseComponent();
                }));
                containerBuilder.AddAttribute(90, "PagerContent", (RenderFragment)(pagerBuilder =>
                {
                    pagerBuilder.OpenComponent<MudTablePager>(91);
                    // The pager's chosen size reaches ServerReload as state.PageSize; only its
                    // caption comes from the resources.
                    pagerBuilder.AddComponentParameter(92, "RowsPerPageString", Resource.Rows_Per_Page);
                    pagerBuilder.CloseComponent();
                }));
                containerBuilder.AddAttribute(93, "FooterContent", (RenderFragment)(footerBuilder => { }));
                // Stores the rendered MudTable in Table so FilterKYCSettings can trigger reloads;
                // the capture hands back an object, hence the cast.
                containerBuilder.AddComponentReferenceCapture(94, value => Table = (MudTable<KycSettingDto>)value);
                containerBuilder.CloseComponent();
            }));
            contentBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
