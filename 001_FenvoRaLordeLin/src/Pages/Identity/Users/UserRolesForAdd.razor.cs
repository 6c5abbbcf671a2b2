/*
 * Keeps a local list of roles picked for a user being created and renders it by hand as a MudTable
 * with a name search box, a pager, an add button and a per-row remove button. The add button opens
 * a role lookup dialog seeded with a copy of the current list. When that dialog is confirmed, its
 * returned list replaces the local one, the search is cleared and the new list is passed to the
 * parent through the callback. Removal waits for a confirmation dialog and then edits only the
 * local list, without invoking the callback.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Features.Identity.Roles.Queries.GetRoles;
using FenvoRa.LordeLin.Pages.Identity.Roles;
using FenvoRa.LordeLin.Shared.Dialogs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Pages.Identity.Users
{
    public class UserRolesForAdd : ComponentBase
    {
        /// <summary>
        /// Receives the same list instance that RoleItems holds after a confirmed lookup dialog,
        /// not a copy.
        /// </summary>
        [Parameter]
        public EventCallback<List<RoleItem>> OnAssignedRolesChanged { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        /// <summary>
        /// Starts empty, so the table shows no rows until roles are picked. A confirmed lookup
        /// replaces it wholesale, and a removal changes it in place.
        /// </summary>
        private List<RoleItem> RoleItems { get; set; } = new List<RoleItem>();

        private string? SearchText { get; set; }

        /// <summary>
        /// MudTable calls this predicate for each item. A null, empty or whitespace search keeps
        /// every row. Otherwise the match ignores case, so a search of "adm" keeps a role named
        /// "Admin".
        /// </summary>
        private bool FilterRoles(RoleItem roleItem)
        {
            if (string.IsNullOrWhiteSpace(SearchText))
                return true;

            return roleItem.Name.Contains(SearchText, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs from the row button's EventCallback, so the table re-renders after this handler
        /// finishes and the removed row disappears.
        /// </summary>
        private async Task RemoveRole(RoleItem item)
        {
            var dialog = await DialogService.ShowAsync<RemoveConfirmationDialog>(Resource.Remove);
            // The first await only shows the dialog. Awaiting Result waits until the user closes
            // it.
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                // Removes the first element that equals the row's item. A role present twice loses
                // only one entry per click.
                RoleItems.Remove(item);
            }
        }

        private async Task ShowRolesLookupDialog()
        {
            // ToList hands the dialog a new list, so changes made inside the dialog do not touch
            // the table's rows unless the dialog is confirmed.
            var initialParameters = new DialogParameters
            {
                { "SelectedUserRoles", RoleItems.ToList() }
            };

            var dialogOptions = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.Large,
                FullWidth = true
            };

            // The inner await opens the dialog and the outer await waits for it to close with a
            // result.
            DialogResult result = await (await DialogService
                .ShowAsync<RolesLookupDialog>(Resource.Assign_Roles, initialParameters, dialogOptions))
                .Result;

            if (!result.Canceled)
            {
                // Clears the search so that a previous filter text does not hide the newly
                // assigned roles.
                SearchText = null;
                // The cast expects the dialog to return its selection as a List<RoleItem>. Any
                // other type throws an InvalidCastException here.
                RoleItems = (List<RoleItem>)result.Data;

                await OnAssignedRolesChanged.InvokeAsync(RoleItems);
            }
        }

        /// <summary>
        /// Sequence numbers stay fixed for each source position, so the diffing can match frames
        /// between renders. Changing them inside a loop or a condition would break that matching.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<RoleItem>>(0);
            builder.AddComponentParameter(1, "Items", RoleItems);
            builder.AddComponentParameter(2, "Filter", new Func<RoleItem, bool>(FilterRoles));
            builder.AddComponentParameter(3, "ToolBarContent", (RenderFragment)(toolBar =>
            {
                toolBar.OpenComponent<MudText>(4);
                toolBar.AddComponentParameter(5, "Typo", Typo.h6);
                toolBar.AddComponentParameter(6, "ChildContent", (RenderFragment)(title => title.AddContent(7, Resource.Roles)));
                toolBar.CloseComponent();

                toolBar.OpenComponent<MudSpacer>(8);
                toolBar.CloseComponent();

                // Immediate makes the field raise ValueChanged on every keystroke, so the table
                // filters while the user types.
                toolBar.OpenComponent<MudTextField<string>>(9);
                toolBar.AddComponentParameter(10, "Immediate", true);
                toolBar.AddComponentParameter(11, "Placeholder", Resource.Search);
                toolBar.AddComponentParameter(12, "Adornment", Adornment.Start);
                toolBar.AddComponentParameter(13, "AdornmentIcon", Icons.Material.Filled.Search);
                toolBar.AddComponentParameter(14, "IconSize", Size.Medium);
                toolBar.AddComponentParameter(15, "Class", "mt-0");
                // Value together with ValueChanged forms a manual two-way binding on SearchText.
                // The callback bound to this component triggers the re-render that applies the
                // filter.
                toolBar.AddComponentParameter(16, "Value", SearchText);
                toolBar.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchText = value));
                toolBar.CloseComponent();

                toolBar.OpenComponent<MudFab>(18);
                toolBar.AddComponentParameter(19, "Style", "margin-left:20px;margin-top:10px");
                toolBar.AddComponentParameter(20, "Color", Color.Primary);
                toolBar.AddComponentParameter(21, "Size", Size.Small);
                toolBar.AddComponentParameter(22, "StartIcon", Icons.Material.Filled.Add);
                // Opens the lookup dialog. Any roles confirmed there replace the table contents
                // and are reported to the parent.
                toolBar.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowRolesLookupDialog));
                toolBar.CloseComponent();
            }));
            builder.AddComponentParameter(24, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(25);
                header.AddComponentParameter(26, "ChildContent", (RenderFragment)(cell => cell.AddContent(27, Resource.Name)));
                header.CloseComponent();

                header.OpenComponent<MudTh>(28);
                header.AddComponentParameter(29, "ChildContent", (RenderFragment)(cell => cell.AddContent(30, Resource.Is_Static)));
                header.CloseComponent();

                header.OpenComponent<MudTh>(31);
                header.AddComponentParameter(32, "ChildContent", (RenderFragment)(cell => cell.AddContent(33, Resource.Is_Default)));
                header.CloseComponent();

                header.OpenComponent<MudTh>(34);
                header.AddComponentParameter(35, "ChildContent", (RenderFragment)(cell => cell.AddContent(36, Resource.Options)));
                header.CloseComponent();
            }));
            // The table calls this template once per visible item, and context is that row's
            // RoleItem.
            builder.AddComponentParameter(37, "RowTemplate", (RenderFragment<RoleItem>)(context => row =>
            {
                row.OpenComponent<MudTd>(38);
                row.AddComponentParameter(39, "DataLabel", "Name");
                row.AddComponentParameter(40, "ChildContent", (RenderFragment)(cell => cell.AddContent(41, context.Name)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(42);
                row.AddComponentParameter(43, "DataLabel", "IsStatic");
                row.AddComponentParameter(44, "ChildContent", (RenderFragment)(cell => cell.AddContent(45, context.IsStatic)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(46);
                row.AddComponentParameter(47, "DataLabel", "IsDefault");
                row.AddComponentParameter(48, "ChildContent", (RenderFragment)(cell => cell.AddContent(49, context.IsDefault)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(50);
                row.AddComponentParameter(51, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudButton>(52);
                    cell.AddComponentParameter(53, "Variant", Variant.Filled);
                    cell.AddComponentParameter(54, "StartIcon", Icons.Material.Filled.Delete);
                    cell.AddComponentParameter(55, "Size", Size.Small);
                    cell.AddComponentParameter(56, "Color", Color.Error);
                    // The lambda captures this row's context, so each button asks to remove only
                    // its own role.
                    cell.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveRole(context)));
                    cell.AddComponentParameter(58, "ChildContent", (RenderFragment)(button => button.AddContent(59, Resource.Remove)));
                    cell.CloseComponent();
                }));
                row.CloseComponent();
            }));
            builder.AddComponentParameter(60, "PagerContent", (RenderFragment)(pager =>
            {
                // Pages the rows that remain after the filter, with the label text taken from the
                // resources.
                pager.OpenComponent<MudTablePager>(61);
                pager.AddComponentParameter(62, "RowsPerPageString", Resource.Rows_Per_Page);
                pager.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
