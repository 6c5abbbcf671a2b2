/*
 * A Blazor dialog lets the user pick one user from a table that the server pages, sorts and
 * searches, and closing on a row click returns that row's item as the dialog result. Whenever the
 * table needs a page it calls ServerReload. That method copies the search text, page, page size
 * and sort into one reused query and fetches the page through the users client. Typing in the
 * toolbar field stores the text and forces a reload. The render tree is built by hand, and two
 * static helpers emit header and cell markup inside their own regions.
 */
using System.Net;
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components.Rendering;

namespace FenvoRa.LordeLin.Pages.Identity.Users;

public class UsersLookupDialog : ComponentBase
{
    
    [Parameter]
    public UserItem SelectedUser { get; set; }

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject]
    private IUsersClient UsersClient { get; set; }
    
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }
    
    private string SearchString { get; set; }
    
    private int _selectedRowNumber = -1;
    
    /// <summary>
    /// Assigned by the component reference capture during rendering, so it stays null until the
    /// table has rendered once; FilterUsers calls it without a null check.
    /// </summary>
    private MudTable<UserItem> Table { get; set; }
    
    /// <summary>
    /// One instance is mutated on every reload rather than created per request, so it always holds
    /// the values of the latest page request.
    /// </summary>
    private GetUsersQuery GetUsersQuery { get; } = new GetUsersQuery();

    /// <summary>
    /// Starts non-null so the guard in FilterUsers lets searches through before the first load; a
    /// successful response with a null payload makes it null, and filtering then does nothing.
    /// </summary>
    private GetUsersResponse? GetUsersResponse { get; set; } = new GetUsersResponse();
    

    private void UserRowClickEvent(TableRowClickEventArgs<UserItem> tableRowClickEventArgs)
    {
        // The dialog result carries the clicked UserItem itself.
        MudDialog.Close(DialogResult.Ok(tableRowClickEventArgs.Item));
    }

    private async Task<TableData<UserItem>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        GetUsersQuery.SearchText = SearchString;
        // The table's page index is zero-based and the query's is one more, so the table's first
        // page (0) is sent as 1.
        GetUsersQuery.PageNumber = state.Page + 1;
        GetUsersQuery.RowsPerPage = state.PageSize;
        // Builds a label-and-direction string such as "Surname Ascending", or an empty string when
        // no column is sorted.
        GetUsersQuery.SortBy = state.SortDirection == SortDirection.None
            ? string.Empty
            : $"{state.SortLabel} {state.SortDirection}";

        var response = await UsersClient.GetUsers(GetUsersQuery);
        if (response.IsSuccessStatusCode)
        {
            GetUsersResponse = response.Payload;
        }
        else
        {
            // On failure the errors are shown, an unauthorized status also closes the dialog as
            // cancelled, and an empty page is returned so the table renders no rows.
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            if (response.ApiErrorResponse?.Status == (int)HttpStatusCode.Unauthorized)
                MudDialog.Cancel();
            return new TableData<UserItem>();
        }
        // A null response gives zero rows and an empty list instead of throwing.
        return new TableData<UserItem>
        {
            TotalItems = GetUsersResponse?.Users.TotalRows ?? 0,
            Items = GetUsersResponse?.Users.Items ?? new List<UserItem>()
        };
    }

    private void FilterUsers(string searchString)
    {
        if (GetUsersResponse is null) return;
        SearchString = searchString;
        // Makes the table call ServerReload again with its current paging and sort state, which
        // now picks up the new SearchString.
        Table.ReloadServerData();
    }

    private void Submit()
    {

    }

    private void Cancel() => MudDialog.Cancel();

    private const string UsersIcon = Icons.Material.Filled.Groups;

    private const string SearchIcon = Icons.Material.Filled.Search;

    /// <summary>
    /// Sequence numbers are fixed constants per call site so the renderer can diff successive
    /// renders; gaps after each helper call leave room for the numbers that helper uses.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(2);
            title.AddComponentParameter(3, "Typo", Typo.h6);
            title.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudIcon>(5);
                text.AddComponentParameter(6, "Icon", UsersIcon);
                text.AddComponentParameter(7, "Class", "mr-3 mb-n1");
                text.CloseComponent();
                text.AddContent(9, Resource.Users);
            }));
            title.CloseComponent();
        }));
        builder.AddAttribute(10, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudContainer>(11);
            content.AddAttribute(12, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<MudTable<UserItem>>(13);
                // The table pulls every page through this delegate instead of holding the full
                // user list.
                container.AddComponentParameter(14, "ServerData", new Func<TableState, CancellationToken, Task<TableData<UserItem>>>(ServerReload));
                container.AddComponentParameter(15, "Striped", true);
                container.AddComponentParameter(16, "Dense", true);
                container.AddComponentParameter(17, "Hover", true);
                container.AddComponentParameter(18, "FixedHeader", true);
                container.AddComponentParameter(19, "FixedFooter", true);
                container.AddComponentParameter(20, "RowClass", "cursor-pointer");
                container.AddComponentParameter(21, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<UserItem>>(this, UserRowClickEvent));
                container.AddAttribute(22, "ToolBarContent", (RenderFragment)(toolbar =>
                {
                    toolbar.OpenComponent<MudTextField<string>>(23);
                    toolbar.AddComponentParameter(24, "Immediate", true);
                    // With Immediate set, this callback fires on each keystroke, so every change
                    // triggers a server reload.
                    toolbar.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterUsers));
                    toolbar.AddComponentParameter(26, "Placeholder", Resource.Search);
                    toolbar.AddComponentParameter(27, "Adornment", Adornment.Start);
                    toolbar.AddComponentParameter(28, "AdornmentIcon", SearchIcon);
                    toolbar.AddComponentParameter(29, "IconSize", Size.Small);
                    toolbar.CloseComponent();
                }));
                container.AddAttribute(30, "HeaderContent", (RenderFragment)(header =>
                {
                    // Only the surname header gets an initial direction, so the first load is
                    // sorted by surname ascending.
                    AddSortableHeader(header, 31, "Surname", Resource.Surname, SortDirection.Ascending);
                    AddSortableHeader(header, 39, "FullName", Resource.FullName, null);
                    AddSortableHeader(header, 46, "JobTitle", "Job Title", null);
                    AddSortableHeader(header, 53, "Username", "Username", null);
                    AddSortableHeader(header, 60, "CreatedOn", Resource.Created_On, null);
                }));
                // Produces one row fragment per UserItem in the current page.
                container.AddAttribute(66, "RowTemplate", (RenderFragment<UserItem>)(context => row =>
                {
                    AddCell(row, 67, "Surname", context.Surname);
                    AddCell(row, 72, "FullName", context.FullName);
                    AddCell(row, 77, "JobTitle", context.JobTitle);
                    AddCell(row, 82, "UserName", context.UserName);
                    AddCell(row, 87, "CreatedOn", context.CreatedOn);
                }));
                container.AddAttribute(91, "PagerContent", (RenderFragment)(pager =>
                {
                    pager.OpenComponent<MudTablePager>(92);
                    pager.AddComponentParameter(93, "RowsPerPageString", Resource.Rows_Per_Page);
                    pager.CloseComponent();
                }));
                container.AddAttribute(94, "FooterContent", (RenderFragment)(footer => { }));
                container.AddComponentReferenceCapture(95, value => Table = (MudTable<UserItem>)value);
                container.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void AddSortableHeader(RenderTreeBuilder builder, int sequence, string sortLabel, string title, SortDirection? initialDirection)
    {
        // The region gives this helper its own sequence space, so its inner numbers 0 to 6 can
        // repeat across the five header calls without clashing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(th =>
        {
            th.OpenComponent<MudTableSortLabel<UserItem>>(2);
            th.AddComponentParameter(3, "SortLabel", sortLabel);
            // When no direction is given the parameter is left out, leaving the column unsorted
            // until clicked.
            if (initialDirection.HasValue)
                th.AddComponentParameter(4, "InitialDirection", initialDirection.Value);
            th.AddAttribute(5, "ChildContent", (RenderFragment)(label => label.AddContent(6, title)));
            th.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void AddCell(RenderTreeBuilder builder, int sequence, string dataLabel, object value)
    {
        // As with headers, the region isolates the inner sequence numbers 0 to 3 for each cell.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "DataLabel", dataLabel);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(td => td.AddContent(3, value)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
