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
    
    private MudTable<UserItem> Table { get; set; }
    
    private GetUsersQuery GetUsersQuery { get; } = new GetUsersQuery();

    private GetUsersResponse? GetUsersResponse { get; set; } = new GetUsersResponse();
    

    private void UserRowClickEvent(TableRowClickEventArgs<UserItem> tableRowClickEventArgs)
    {
        MudDialog.Close(DialogResult.Ok(tableRowClickEventArgs.Item));
    }

    private async Task<TableData<UserItem>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        GetUsersQuery.SearchText = SearchString;
        GetUsersQuery.PageNumber = state.Page + 1;
        GetUsersQuery.RowsPerPage = state.PageSize;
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
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            if (response.ApiErrorResponse?.Status == 401)
                MudDialog.Cancel();
            return new TableData<UserItem>();
        }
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
        Table.ReloadServerData();
    }

    private void Submit()
    {

    }

    private void Cancel() => MudDialog.Cancel();

    private const string UsersIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M12,12.75c1.63,0,3.07,0.39,4.24,0.9c1.08,0.48,1.76,1.56,1.76,2.73L18,18H6l0-1.61c0-1.18,0.68-2.26,1.76-2.73 C8.93,13.14,10.37,12.75,12,12.75z M4,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C2,12.1,2.9,13,4,13z M5.13,14.1 C4.76,14.04,4.39,14,4,14c-0.99,0-1.93,0.21-2.78,0.58C0.48,14.9,0,15.62,0,16.43V18l4.5,0v-1.61C4.5,15.56,4.73,14.78,5.13,14.1z M20,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C18,12.1,18.9,13,20,13z M24,16.43c0-0.81-0.48-1.53-1.22-1.85 C21.93,14.21,20.99,14,20,14c-0.39,0-0.76,0.04-1.13,0.1c0.4,0.68,0.63,1.46,0.63,2.29V18l4.5,0V16.43z M12,6c1.66,0,3,1.34,3,3 c0,1.66-1.34,3-3,3s-3-1.34-3-3C9,7.34,10.34,6,12,6z\"/></g>";

    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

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
                    toolbar.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterUsers));
                    toolbar.AddComponentParameter(26, "Placeholder", Resource.Search);
                    toolbar.AddComponentParameter(27, "Adornment", Adornment.Start);
                    toolbar.AddComponentParameter(28, "AdornmentIcon", SearchIcon);
                    toolbar.AddComponentParameter(29, "IconSize", Size.Small);
                    toolbar.CloseComponent();
                }));
                container.AddAttribute(30, "HeaderContent", (RenderFragment)(header =>
                {
                    AddSortableHeader(header, 31, "Surname", Resource.Surname, SortDirection.Ascending);
                    AddSortableHeader(header, 39, "FullName", Resource.FullName, null);
                    AddSortableHeader(header, 46, "JobTitle", "Job Title", null);
                    AddSortableHeader(header, 53, "Username", "Username", null);
                    AddSortableHeader(header, 60, "CreatedOn", Resource.Created_On, null);
                }));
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
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(th =>
        {
            th.OpenComponent<MudTableSortLabel<UserItem>>(2);
            th.AddComponentParameter(3, "SortLabel", sortLabel);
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
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "DataLabel", dataLabel);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(td => td.AddContent(3, value)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
