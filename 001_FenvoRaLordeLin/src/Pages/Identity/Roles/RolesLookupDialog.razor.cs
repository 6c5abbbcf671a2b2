/*
 * A MudBlazor dialog that lets the user pick roles from a searchable, sortable, server-paged table
 * and hands the picked set back to the caller. The caller's SelectedUserRoles list is edited in
 * place by three controls: the row checkboxes, the header select-all box and the closable chips
 * under the pager. Each RoleItem's Checked flag only drives its row checkbox. ServerReload fetches
 * a page through RolesClient and re-marks rows whose Id is already in the list, so selections
 * survive paging, searching and sorting. Submit closes the dialog with the list as its result,
 * while Cancel or an unauthorized response dismisses it without one.
 */
using System.Net;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles;

namespace FenvoRa.LordeLin.Pages.Identity.Roles
{
    public class RolesLookupDialog : ComponentBase
    {
        private const string RolesIcon = Icons.Material.Filled.Groups;
        private const string SelectAllIcon = Icons.Material.Filled.SelectAll;
        private const string SearchIcon = Icons.Material.Filled.Search;

        /// <summary>
        /// A single query object is reused for every reload, and ServerReload overwrites its
        /// search, page and sort fields each time.
        /// </summary>
        private GetRolesQuery GetRolesQuery { get; } = new();
        /// <summary>
        /// Holds the last page that loaded successfully. Its items are the objects the rows render,
        /// so changing their Checked flags changes what the row checkboxes show.
        /// </summary>
        private GetRolesResponse GetRolesResponse { get; set; } = new();

        /// <summary>
        /// Supplied by the caller and mutated in place, and Submit returns this same instance. Most
        /// methods use it without a null check, so it must be set when the dialog opens.
        /// </summary>
        [Parameter]
        public List<RoleItem> SelectedUserRoles { get; set; } = null!;

        [Inject]
        private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;
        [Inject]
        private IRolesClient RolesClient { get; set; } = null!;

        /// <summary>
        /// Cascaded into the dialog and used both to close with a result and to cancel.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } = null!;

        /// <summary>
        /// Written by FilterRoles and read by ServerReload. It starts null, so the first query
        /// sends null search text.
        /// </summary>
        private string SearchString { get; set; } = null!;
        /// <summary>
        /// Set by the reference capture in BuildDialogContent, so it is null until the table first
        /// renders. FilterRoles and Closed both call through it.
        /// </summary>
        private MudTable<RoleItem> Table { get; set; } = null!;

        /// <summary>
        /// Flips the flag rather than reading the checkbox's new value, so it relies on Checked
        /// matching what the box showed. A checked row adds a copy instead of the row object
        /// itself, which keeps the list entry independent of page objects that later reloads
        /// replace. An unchecked row removes every entry with that Id.
        /// </summary>
        private void AddToSelectedUserRoles(RoleItem item)
        {
            item.Checked = !item.Checked;

            if (item.Checked)
            {
                RoleItem selectedUserRole = new() { Id = item.Id, Name = item.Name, IsStatic = item.IsStatic, IsDefault = item.IsDefault, Checked = item.Checked };

                SelectedUserRoles.Add(selectedUserRole);
            }
            else
            {
                SelectedUserRoles.RemoveAll(x => x.Id == item.Id);
            }
        }

        /// <summary>
        /// Acts only on the rows of the current page. For example, if the page holds A, B and C and
        /// the list already contains B, checking the box adds copies of only A and C, so B is not
        /// duplicated. Unchecking removes every list entry whose Id is on this page and leaves
        /// selections from other pages alone.
        /// </summary>
        private void SelectAllVisibleRows(bool selected)
        {
            if (selected)
            {
                // The flags are set before the copies are made so that each copy carries Checked =
                // true.
                GetRolesResponse?.Roles.Items.ToList().ForEach(delegate (RoleItem s)
                {
                    s.Checked = true;
                });

                if (GetRolesResponse?.Roles.Items != null)
                {
                    SelectedUserRoles.AddRange(GetRolesResponse?.Roles.Items
                        .Where(ur => !SelectedUserRoles.Any(sr => sr.Id == ur.Id))
                        .Select(ur => new RoleItem { Id = ur.Id, Name = ur.Name, Checked = ur.Checked, IsDefault = ur.IsDefault, IsStatic = ur.IsStatic }) ?? []);
                }
            }
            else
            {
                GetRolesResponse?.Roles.Items.Where(r => r.Checked).ToList().ForEach(delegate (RoleItem s)
                {
                    s.Checked = false;
                });

                // Removes by Id for every row on the page, not only the rows that were checked.
                GetRolesResponse?.Roles.Items.ToList().ForEach(r => SelectedUserRoles.RemoveAll(sr => sr.Id == r.Id));
            }
        }

        /// <summary>
        /// Called by MudTable on its first load, on paging and sorting, and on ReloadServerData.
        /// The table's page index is zero-based and the query's is one-based, so table page 0
        /// becomes PageNumber 1. SortBy takes the form "Name Ascending", or is empty when there is
        /// no sort direction.
        /// </summary>
        private async Task<TableData<RoleItem>> ServerReload(TableState state, CancellationToken cancellationToken)
        {
            GetRolesQuery.SearchText = SearchString;
            GetRolesQuery.PageNumber = state.Page + 1;
            GetRolesQuery.RowsPerPage = state.PageSize;
            GetRolesQuery.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";

            ApiResponseWrapper<GetRolesResponse> response = await RolesClient.GetRoles(GetRolesQuery);

            if (response.IsSuccessStatusCode)
            {
                GetRolesResponse = response.Payload;

                // Rows whose Id is in the list are marked checked. This way a role picked on
                // another page, or before a search, shows as checked when it appears again.
                if (SelectedUserRoles != null && SelectedUserRoles.Any())
                {
                    GetRolesResponse?.Roles.Items
                        .Where(r => SelectedUserRoles.Select(sr => sr.Id).Contains(r.Id))
                        .ToList()
                        .ForEach(delegate (RoleItem s)
                        {
                            s.Checked = true;
                        });
                }
            }
            else
            {
                // On failure the errors are shown and an empty TableData is returned, so the table
                // shows no rows. GetRolesResponse keeps the previous page.
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);

                // A 401 status also dismisses the dialog without a result.
                if (response.ApiErrorResponse?.Status == (int)HttpStatusCode.Unauthorized)
                {
                    MudDialog.Cancel();
                }

                return new TableData<RoleItem>();
            }

            // TotalRows drives the pager's page count. If the response is missing, the result
            // falls back to zero rows and an empty list.
            return new TableData<RoleItem>()
            {
                TotalItems = GetRolesResponse?.Roles.TotalRows ?? 0,
                Items = GetRolesResponse?.Roles.Items ?? []
            };
        }

        /// <summary>
        /// The search field is Immediate, so this runs on each text change, and every call triggers
        /// a server reload with the new text. The null guard covers a successful response whose
        /// payload was null.
        /// </summary>
        private void FilterRoles(string searchString)
        {
            if (GetRolesResponse == null) return;

            SearchString = searchString;

            Table.ReloadServerData();
        }

        private void Submit()
        {
            MudDialog.Close(DialogResult.Ok(SelectedUserRoles));
        }

        /// <summary>
        /// The chip carries only the role's name, so entries are matched on trimmed name. Two roles
        /// whose trimmed names are equal are both removed. The reload then fetches the page again
        /// and re-marks it against the shorter list.
        /// </summary>
        private void Closed(MudChip<string> chip)
        {
            SelectedUserRoles.RemoveAll(sr => sr.Name.Trim() == chip.Text.Trim());

            Table.ReloadServerData();
        }

        private void Cancel()
        {
            MudDialog.Cancel();
        }

        /// <summary>
        /// The sequence numbers are fixed literals spread across the helper methods. Blazor's diff
        /// matches frames between renders by these numbers, so any change to the structure should
        /// keep them stable.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            // MudDialog's three named slots are filled by separate builder methods.
            builder.AddAttribute(1, "TitleContent", (RenderFragment)BuildTitle);
            builder.AddAttribute(10, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(116, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        private void BuildTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(2);
            builder.AddAttribute(3, "Typo", Typo.h6);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudIcon>(5);
                title.AddAttribute(6, "Icon", RolesIcon);
                title.AddAttribute(7, "Class", "mr-3 mb-n1");
                title.CloseComponent();
                title.AddMarkupContent(8, "\n            ");
                title.AddContent(9, Resource.Roles);
            }));
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudContainer>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<MudTable<RoleItem>>(13);
                // Setting ServerData makes the table request each page through ServerReload
                // instead of holding all rows locally.
                container.AddAttribute(14, "ServerData", new Func<TableState, CancellationToken, Task<TableData<RoleItem>>>(ServerReload));
                container.AddAttribute(15, "Dense", true);
                container.AddAttribute(16, "Hover", true);
                container.AddAttribute(17, "Bordered", true);
                container.AddAttribute(18, "Striped", true);
                container.AddAttribute(19, "FixedHeader", true);
                container.AddAttribute(20, "ToolBarContent", (RenderFragment)BuildToolBar);
                container.AddAttribute(40, "HeaderContent", (RenderFragment)BuildHeader);
                // For each row, the table passes the RoleItem as the context to BuildRow.
                container.AddAttribute(74, "RowTemplate", (RenderFragment<RoleItem>)(context => row => BuildRow(row, context)));
                container.AddAttribute(101, "PagerContent", (RenderFragment)BuildPager);
                // An empty fragment, so nothing is drawn while a page loads.
                container.AddAttribute(114, "LoadingContent", (RenderFragment)(loading => { }));
                // Captures the table instance so that FilterRoles and Closed can call
                // ReloadServerData.
                container.AddComponentReferenceCapture(115, table => Table = (MudTable<RoleItem>)table);
                container.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(21);
            builder.AddAttribute(22, "ButtonType", ButtonType.Button);
            // This toolbar button calls Submit, so it closes the dialog with the current list,
            // exactly like the action button.
            builder.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            builder.AddAttribute(24, "Size", Size.Small);
            builder.AddAttribute(25, "StartIcon", SelectAllIcon);
            builder.AddAttribute(26, "Variant", Variant.Filled);
            builder.AddAttribute(27, "Color", Color.Primary);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(button => button.AddContent(29, Resource.Add_Selected_Roles)));
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\n                    ");
            builder.OpenComponent<MudSpacer>(31);
            builder.CloseComponent();
            builder.AddMarkupContent(32, "\n                    ");
            builder.OpenComponent<MudTextField<string>>(33);
            builder.AddAttribute(34, "Immediate", true);
            // No Value is bound, so the field keeps its own text and forwards each change to
            // FilterRoles.
            builder.AddAttribute(35, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterRoles));
            builder.AddAttribute(36, "Placeholder", Resource.Search);
            builder.AddAttribute(37, "Adornment", Adornment.Start);
            builder.AddAttribute(38, "AdornmentIcon", SearchIcon);
            builder.AddAttribute(39, "IconSize", Size.Small);
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(41);
            builder.AddAttribute(42, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudCheckBox<bool>>(43);
                // No Value is bound, so the box's shown state is not tied to the rows. Each toggle
                // passes the new bool to SelectAllVisibleRows.
                cell.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<bool>(this, SelectAllVisibleRows));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(45, "\n                    ");
            // Only Name gets an initial ascending direction, so the first load already sends "Name
            // Ascending" as SortBy.
            BuildSortableHeader(builder, 46, "Name", Resource.Name, true);
            builder.AddMarkupContent(53, "\n                    ");
            BuildSortableHeader(builder, 54, "IsStatic", Resource.Is_Static, false);
            builder.AddMarkupContent(60, "\n                    ");
            BuildSortableHeader(builder, 61, "IsDefault", Resource.Is_Default, false);
            builder.AddMarkupContent(67, "\n                    ");
            BuildSortableHeader(builder, 68, "CreatedOn", Resource.Created_On, false);
        }

        /// <summary>
        /// Each call uses the sequence numbers from the one passed in up to six above it. The
        /// InitialDirection attribute is added only when sortAscending is true, and otherwise the
        /// table's default direction applies.
        /// </summary>
        private static void BuildSortableHeader(RenderTreeBuilder builder, int sequence, string sortLabel, string title, bool sortAscending)
        {
            builder.OpenComponent<MudTh>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell =>
            {
                // SortLabel is the text that ServerReload puts into SortBy, so it must match a
                // name the server accepts for sorting.
                cell.OpenComponent<MudTableSortLabel<RoleItem>>(sequence + 2);
                cell.AddAttribute(sequence + 3, "SortLabel", sortLabel);
                if (sortAscending)
                {
                    cell.AddAttribute(sequence + 4, "InitialDirection", SortDirection.Ascending);
                }
                cell.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(label => label.AddContent(sequence + 6, title)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders one table row for a single role. The checkbox shows context.Checked, and its
        /// callback ignores the new value and toggles through AddToSelectedUserRoles.
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, RoleItem context)
        {
            builder.OpenComponent<MudTd>(75);
            builder.AddAttribute(76, "DataLabel", "Select");
            builder.AddAttribute(77, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudCheckBox<bool>>(78);
                // The checkbox's state comes only from the item's flag, so the row updates when
                // the flag changes and the component re-renders.
                cell.AddAttribute(79, "Value", context.Checked);
                cell.AddAttribute(80, "ValueChanged", EventCallback.Factory.Create<bool>(this, () => AddToSelectedUserRoles(context)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(81, "\n                    ");
            builder.OpenComponent<MudTd>(82);
            builder.AddAttribute(83, "DataLabel", "Name");
            builder.AddAttribute(84, "ChildContent", (RenderFragment)(cell => cell.AddContent(85, context.Name)));
            builder.CloseComponent();
            builder.AddMarkupContent(86, "\n                    ");
            builder.OpenComponent<MudTd>(87);
            builder.AddAttribute(88, "DataLabel", "IsStatic");
            builder.AddAttribute(89, "ChildContent", (RenderFragment)(cell => cell.AddContent(90, context.IsStatic)));
            builder.CloseComponent();
            builder.AddMarkupContent(91, "\n                    ");
            builder.OpenComponent<MudTd>(92);
            builder.AddAttribute(93, "DataLabel", "IsDefault");
            builder.AddAttribute(94, "ChildContent", (RenderFragment)(cell => cell.AddContent(95, context.IsDefault)));
            builder.CloseComponent();
            builder.AddMarkupContent(96, "\n                    ");
            builder.OpenComponent<MudTd>(97);
            builder.AddAttribute(98, "DataLabel", "CreatedOn");
            builder.AddAttribute(99, "ChildContent", (RenderFragment)(cell => cell.AddContent(100, context.CreatedOn)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The chip card sits inside PagerContent, so the current selection shows under the table
        /// on every page. It re-renders from SelectedUserRoles, which means chips appear and
        /// disappear as rows are checked, as select-all runs or as chips are closed.
        /// </summary>
        private void BuildPager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(102);
            builder.AddAttribute(103, "RowsPerPageString", Resource.Rows_Per_Page);
            builder.CloseComponent();
            builder.AddMarkupContent(104, "\n                    ");
            builder.OpenComponent<MudCard>(105);
            builder.AddAttribute(106, "Elevation", 5);
            builder.AddAttribute(107, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudChipSet<string>>(108);
                card.AddAttribute(109, "AllClosable", true);
                // AllClosable gives every chip a close control, and closing one calls Closed with
                // that chip.
                card.AddAttribute(110, "OnClose", EventCallback.Factory.Create<MudChip<string>>(this, Closed));
                card.AddAttribute(111, "ChildContent", (RenderFragment)(chips =>
                {
                    // One chip per list entry, labelled by Name only. That label is why Closed
                    // matches on name.
                    foreach (RoleItem role in SelectedUserRoles)
                    {
                        chips.OpenComponent<MudChip<string>>(112);
                        chips.AddAttribute(113, "Text", role.Name);
                        chips.CloseComponent();
                    }
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The footer action calls the same Submit as the toolbar button.
        /// </summary>
        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(117);
            builder.AddAttribute(118, "ButtonType", ButtonType.Button);
            builder.AddAttribute(119, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            builder.AddAttribute(120, "FullWidth", true);
            builder.AddAttribute(121, "Variant", Variant.Filled);
            builder.AddAttribute(122, "Color", Color.Primary);
            builder.AddAttribute(123, "ChildContent", (RenderFragment)(button => button.AddContent(124, Resource.Add_Selected_Roles)));
            builder.CloseComponent();
        }
    }
}
