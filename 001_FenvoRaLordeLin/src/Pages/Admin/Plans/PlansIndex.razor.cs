/*
 * Lists plans for admins in a MudTable built in code, with paging, sorting and search done by the
 * backend. The table calls ServerReload for each page it needs. ServerReload copies the table's
 * page, page size and sort, plus the search text, into GetPlanQuery, asks PlanClient.GetPlans, and
 * returns the page of rows with the total count. The search box, the add dialog and a confirmed
 * delete all end with Table.ReloadServerData, so each change comes back through ServerReload. The
 * Stages button opens the plan's stage page by its Id.
 */
using FenvoRa.AppResources;
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Services;
using FenvoRa.LordeLin.Shared.Dialogs;
using FenvoRa.Domain.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace FenvoRa.LordeLin.Pages.Admin.Plans
{
    [Route("/admin/plan-management")]
    public partial class PlansIndex : ComponentBase
    {
        /// <summary>
        /// Receives the ApiErrorResponse of each failed call in ServerReload and DeletePlan.
        /// </summary>
        [Inject] SnackbarApiExceptionProvider SnackbarExceptionProvider { get; set; } = default!;
        [Inject] NavigationManager NavigationManager { get; set; } = default!;
        [Inject] ISnackbar Snackbar { get; set; } = default!;
        [Inject] IApplicantsClient ApplicantsClient { get; set; } = default!;
        [Inject] IBreadcrumbService _breadcrumbService { get; set; } = default!;
        [Inject] IDialogService DialogService { get; set; } = default!;
        /// <summary>
        /// Source of the plan pages, and the client deletes go through.
        /// </summary>
        [Inject] IPlanClient PlanClient { get; set; } = default!;
        /// <summary>
        /// Set by the reference capture at the end of BuildRenderTree, so it is null until the
        /// table has rendered once. The handlers that call ReloadServerData rely on that first
        /// render.
        /// </summary>
        private MudTable<PlanDto> Table { get; set; }

        /// <summary>
        /// Holds the last successful page answer. It starts as an empty response rather than null,
        /// so FilterPlan does not return early before the first load.
        /// </summary>
        private GetPlansResponse? GetPlanResponse { get; set; } = new GetPlansResponse();
        /// <summary>
        /// One query object reused for every reload. ServerReload overwrites its search, page, size
        /// and sort fields each time, so no value from an earlier request carries into the next.
        /// </summary>
        public GetAllRecordInput GetPlanQuery { get; set; } = new GetAllRecordInput();

        private List<BrokerServerItem> brokers;

        private int _selectedRowNumber = -1;

        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

        /// <summary>
        /// Text from the toolbar search box. FilterPlan stores it and ServerReload copies it into
        /// the query, so a search takes effect only on the next reload.
        /// </summary>
        private string SearchString { get; set; }

        /// <summary>
        /// Only sets the breadcrumb trail. The first data load comes from the MudTable calling
        /// ServerReload when it renders.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _breadcrumbService.SetBreadcrumbItems(
            [
                new BreadcrumbItem(Resource.Home, "/", disabled: false),
                new BreadcrumbItem("Settings", "#", disabled: true),
                new BreadcrumbItem("Plan Management", "#", disabled: true),

            ]);
        }

        async Task EditBrokerServerDialog(PlanDto planItem)
        {
            var parameters = new DialogParameters
            {
                { "BrokerServerId", planItem.Id }
            };
        }

        /// <summary>
        /// The table's ServerData callback. MudTable calls it for the first page, whenever the
        /// page, page size or sort changes, and whenever ReloadServerData is called.
        /// </summary>
        private async Task<TableData<PlanDto>> ServerReload(TableState state, CancellationToken cancellationToken)
        {


            GetPlanQuery.SearchText = this.SearchString;
            // MudTable counts pages from 0 and the query from 1, so the third page, state.Page 2,
            // is sent as PageNumber 3.
            GetPlanQuery.PageNumber = state.Page + 1; // page number is 1-indexed
            GetPlanQuery.RowsPerPage = state.PageSize;
            // Builds "label direction" from the table's sort, or an empty string when no column is
            // sorted. For example, sorting Plan Name upward sends "PlanName Ascending".
            GetPlanQuery.SortBy = $"{(state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}")}";

            var response = await PlanClient.GetPlans(GetPlanQuery);

            if (response.IsSuccessStatusCode)
                GetPlanResponse = response.Payload;
            else
            {
                // On failure the errors are shown and a default TableData is returned, so the
                // table shows no rows. GetPlanResponse keeps the previous page.
                SnackbarExceptionProvider.ShowErrors(response.ApiErrorResponse);
                return new TableData<PlanDto>();
            }

            // TotalItems is the row count of the whole list, and the pager uses it to work out its
            // pages; Items is only the current page. A null response falls back to 0 and an empty
            // list.
            return new TableData<PlanDto>
            {
                TotalItems = GetPlanResponse?.Plans.TotalRows ?? 0,
                Items = GetPlanResponse?.Plans.Items ?? new List<PlanDto>()
            };
        }

        /// <summary>
        /// Runs on every change of the search text, because the field is Immediate.
        /// </summary>
        private void FilterPlan(string searchString)
        {
            // GetPlanResponse is non-null from the start. This early return only happens after a
            // successful answer that carried no payload; from then on, typed searches are ignored.
            if (GetPlanResponse == null)
            {
                return;
            }
            this.SearchString = searchString;

            // Fetches again through ServerReload, which picks up the new SearchString.
            Table.ReloadServerData();
        }

        /// <summary>
        /// Opens the create dialog and reloads only when it closes without being canceled, so a
        /// canceled dialog leaves the table as it is.
        /// </summary>
        private async Task OnClickAdd()
        {
            DialogOptions options = new DialogOptions() { CloseOnEscapeKey = true, CloseButton = true, MaxWidth = MaxWidth.Large };
            var result = await DialogService.Show<CreatePlanDialog>("New Plan", options).Result;

            if (result.Canceled == false)
            {
                await Table.ReloadServerData();
            }
        }

        private async Task OnClickEdit(string Id)
        {
            // Goes to /plan/stages/ followed by the plan's Id. The two false arguments ask for no
            // forced page load and no replacement of the history entry.
            NavigationManager.NavigateTo("/plan/stages/" + Id, false, false);
        }

        /// <summary>
        /// Asks for confirmation first. The table reloads only after the backend confirms the
        /// delete, so on failure the row stays and the errors are shown.
        /// </summary>
        private async Task DeletePlan(string id)
        {
            var dialog = await DialogService.ShowAsync<DeleteConfirmationDialog>(Resource.Delete);
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                var response = await PlanClient.DeletePlan(id);

                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add(response.Payload, Severity.Success);
                    await Table.ReloadServerData();
                }
                else
                    SnackbarExceptionProvider.ShowErrors(response.ApiErrorResponse);

            }
        }

        /// <summary>
        /// Builds the table by hand. Each call's number is a fixed sequence number that Blazor uses
        /// to match frames between renders, so every call site keeps its own literal.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<PlanDto>>(0);
            builder.AddAttribute(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<PlanDto>>>(ServerReload));
            builder.AddAttribute(2, "Striped", true);
            builder.AddAttribute(3, "Dense", true);
            builder.AddAttribute(4, "Hover", true);
            builder.AddAttribute(5, "FixedHeader", true);
            builder.AddAttribute(6, "FixedFooter", true);
            builder.AddAttribute(7, "RowClass", "cursor-pointer");
            // The toolbar holds the search field and an add button wrapped in a tooltip.
            builder.AddAttribute(8, "ToolBarContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudTextField<string>>(9);
                toolbar.AddAttribute(10, "Immediate", true);
                // Only ValueChanged is bound, with no Value, so every change of the text goes
                // straight to FilterPlan.
                toolbar.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, FilterPlan));
                toolbar.AddAttribute(12, "Placeholder", Resource.Search);
                toolbar.AddAttribute(13, "Adornment", Adornment.Start);
                toolbar.AddAttribute(14, "AdornmentIcon", Icons.Material.Filled.Search);
                toolbar.AddAttribute(15, "IconSize", Size.Small);
                toolbar.AddAttribute(16, "Class", "mt-0");
                toolbar.CloseComponent();

                toolbar.OpenComponent<MudTooltip>(17);
                toolbar.AddAttribute(18, "Text", "Add New Plan");
                toolbar.AddAttribute(19, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudFab>(20);
                    tooltip.AddAttribute(21, "Style", "margin-left: 20px; margin-top: 10px");
                    tooltip.AddAttribute(22, "Color", Color.Primary);
                    tooltip.AddAttribute(23, "Size", Size.Small);
                    tooltip.AddAttribute(24, "StartIcon", Icons.Material.Filled.Add);
                    tooltip.AddAttribute(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAdd));
                    tooltip.CloseComponent();
                }));
                toolbar.CloseComponent();
            }));
            builder.AddAttribute(26, "HeaderContent", (RenderFragment)(header =>
            {
                // Each header call opens its own region and takes one outer number, 27, 33 and 39.
                // Plan Name is the only column given an initial sort direction.
                AddSortableHeader(header, 27, "PlanName", "Plan Name", SortDirection.Ascending);
                AddSortableHeader(header, 33, "SKU", "SKU", null);
                AddSortableHeader(header, 39, "ProgramName", "Program Name", null);

                header.OpenComponent<MudTh>(45);
                header.AddAttribute(46, "Class", "text-center");
                header.AddAttribute(47, "ChildContent", (RenderFragment)(cell => cell.AddContent(48, Resource.Actions)));
                header.CloseComponent();
            }));
            // Renders one row per PlanDto. context is that row's plan, and the button lambdas
            // capture it, so each button acts on its own row.
            builder.AddAttribute(49, "RowTemplate", (RenderFragment<PlanDto>)(context => row =>
            {
                row.OpenComponent<MudTd>(50);
                row.AddAttribute(51, "DataLabel", "Title");
                row.AddAttribute(52, "ChildContent", (RenderFragment)(cell => cell.AddContent(53, context.PlanName)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(54);
                row.AddAttribute(55, "DataLabel", "Login");
                row.AddAttribute(56, "ChildContent", (RenderFragment)(cell => cell.AddContent(57, context.SKU)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(58);
                row.AddAttribute(59, "DataLabel", "ProgramName");
                row.AddAttribute(60, "ChildContent", (RenderFragment)(cell => cell.AddContent(61, context.ProgramName)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(62);
                row.AddAttribute(63, "Class", "text-center");
                row.AddAttribute(64, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTooltip>(65);
                    cell.AddAttribute(66, "Text", "Stages");
                    cell.AddAttribute(67, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<MudButton>(68);
                        tooltip.AddAttribute(69, "Variant", Variant.Filled);
                        tooltip.AddAttribute(70, "EndIcon", Icons.Material.Filled.ArrowRightAlt);
                        tooltip.AddAttribute(71, "Color", Color.Primary);
                        tooltip.AddAttribute(72, "Size", Size.Small);
                        // Passes the plan's Id as text to OnClickEdit.
                        tooltip.AddAttribute(73, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickEdit(context.Id.ToString())));
                        tooltip.AddAttribute(74, "ChildContent", (RenderFragment)(button => button.AddContent(75, "Stages")));
                        tooltip.CloseComponent();
                    }));
                    cell.CloseComponent();

                    cell.OpenComponent<MudTooltip>(76);
                    cell.AddAttribute(77, "Text", "Delete");
                    cell.AddAttribute(78, "Class", "");
                    cell.AddAttribute(79, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<MudIconButton>(80);
                        tooltip.AddAttribute(81, "Class", "mx-2");
                        tooltip.AddAttribute(82, "Icon", Icons.Material.Filled.Delete);
                        tooltip.AddAttribute(83, "Color", Color.Error);
                        tooltip.AddAttribute(84, "Size", Size.Small);
                        // Delete goes through the confirmation in DeletePlan before anything is
                        // sent.
                        tooltip.AddAttribute(85, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeletePlan(context.Id.ToString())));
                        tooltip.CloseComponent();
                    }));
                    cell.CloseComponent();
                }));
                row.CloseComponent();
            }));
            // The pager works out its page count from the TotalItems that ServerReload returned.
            builder.AddAttribute(86, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(87);
                pager.AddAttribute(88, "RowsPerPageString", Resource.Rows_Per_Page);
                pager.CloseComponent();
            }));
            builder.AddAttribute(89, "FooterContent", (RenderFragment)(footer => { }));
            // Stores the rendered MudTable in Table once it exists. Table is therefore only usable
            // from event handlers and later renders, not during the first BuildRenderTree.
            builder.AddComponentReferenceCapture(90, value => Table = (MudTable<PlanDto>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders one sortable header cell. OpenRegion gives each call its own sequence space, so
        /// the inner numbers 0 to 6 repeat across the three calls without clashing.
        /// </summary>
        private static void AddSortableHeader(RenderTreeBuilder header, int sequence, string sortLabel, string text, SortDirection? initialDirection)
        {
            header.OpenRegion(sequence);
            header.OpenComponent<MudTh>(0);
            header.AddAttribute(1, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<PlanDto>>(2);
                th.AddAttribute(3, "SortLabel", sortLabel);
                // InitialDirection is added only when given, so the other columns start unsorted.
                if (initialDirection.HasValue)
                    th.AddAttribute(4, "InitialDirection", initialDirection.Value);
                th.AddAttribute(5, "ChildContent", (RenderFragment)(label => label.AddContent(6, text)));
                th.CloseComponent();
            }));
            header.CloseComponent();
            header.CloseRegion();
        }


    }
}
