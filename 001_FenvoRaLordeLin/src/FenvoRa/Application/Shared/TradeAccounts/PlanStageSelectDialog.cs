/*
 * Renders a modal picker of plan stages: a MudBlazor dialog whose body is a striped, paged
 * MudTable with one row per entry in PlanStages. Clicking any row closes the dialog with that
 * row's DTO as the result, and Cancel closes it with a canceled result, so the code that opened
 * the dialog awaits one of these two outcomes. The dialog instance arrives as a cascading
 * parameter, which exists only when the component is shown through MudBlazor's dialog service. The
 * table instance is captured into a property during rendering.
 */
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Collections.Generic;

namespace FenvoRa.Application.Shared.TradeAccounts
{
    public class PlanStageSelectDialog : ComponentBase
    {
        private int _selectedRowNumber = -1;

        [Parameter]
        public List<CreateOrEditPlanStageDto> PlanStages { get; set; }
        [Parameter]
        public CreateOrEditPlanStageDto SelectedItem { get; set; }

        /// <summary>
        /// Supplied by the hosting dialog. RowClickEvent and Cancel both call it, so if this
        /// component is rendered outside a dialog it stays null and either call would throw.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        private string SearchString { get; set; }
        /// <summary>
        /// Assigned by the reference capture at the end of the table's render, so it is null until
        /// the first render completes.
        /// </summary>
        private MudTable<CreateOrEditPlanStageDto> Table { get; set; }

        /// <summary>
        /// Wraps the clicked row's item in DialogResult.Ok, so the caller reads it from the
        /// result's Data. The dialog closes on the first click, so only one stage can be picked.
        /// </summary>
        private void RowClickEvent(TableRowClickEventArgs<CreateOrEditPlanStageDto> arg)
        {
            MudDialog.Close(DialogResult.Ok(arg.Item));
        }

        /// <summary>
        /// Closes with a canceled result, which lets the caller tell a dismissal apart from a
        /// selection.
        /// </summary>
        void Cancel() => MudDialog.Cancel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudText>(2);
                title.AddAttribute(3, "Typo", Typo.h6);
                title.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenComponent<MudIcon>(5);
                    text.AddAttribute(6, "Icon", Icons.Material.Filled.Groups);
                    text.AddAttribute(7, "Class", "mr-3 mb-n1");
                    text.CloseComponent();
                    text.AddMarkupContent(8, "\n            Select a Stage\n        ");
                }));
                title.CloseComponent();
            }));
            builder.AddAttribute(9, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudContainer>(10);
                content.AddAttribute(11, "ChildContent", (RenderFragment)(container =>
                {
                    // Items is the whole in-memory list, so paging runs on the client over
                    // PlanStages as given.
                    container.OpenComponent<MudTable<CreateOrEditPlanStageDto>>(12);
                    container.AddAttribute(13, "Items", PlanStages);
                    container.AddAttribute(14, "Striped", true);
                    container.AddAttribute(15, "Dense", true);
                    container.AddAttribute(16, "Hover", true);
                    container.AddAttribute(17, "FixedHeader", true);
                    container.AddAttribute(18, "FixedFooter", true);
                    container.AddAttribute(19, "RowClass", "cursor-pointer");
                    // Creating the callback with this as the receiver makes the component
                    // re-render after the handler runs, although here the handler closes the
                    // dialog.
                    container.AddAttribute(20, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<CreateOrEditPlanStageDto>>(this, RowClickEvent));
                    // Four header cells are defined here, and RowTemplate fills four cells per row
                    // in the same order. Adding or moving a column means changing both places.
                    container.AddAttribute(21, "HeaderContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<MudTh>(29);
                        header.AddAttribute(30, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudTableSortLabel<CreateOrEditPlanStageDto>>(31);
                            cell.AddAttribute(32, "SortLabel", "StageName");
                            cell.AddAttribute(33, "ChildContent", (RenderFragment)(label => label.AddContent(34, "Stage Name")));
                            cell.CloseComponent();
                        }));
                        header.CloseComponent();

                        header.OpenComponent<MudTh>(35);
                        header.AddAttribute(36, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudTableSortLabel<CreateOrEditPlanStageDto>>(37);
                            cell.AddAttribute(38, "SortLabel", "InitialBalance");
                            cell.AddAttribute(39, "ChildContent", (RenderFragment)(label => label.AddContent(40, "Initial Balnace")));
                            cell.CloseComponent();
                        }));
                        header.CloseComponent();

                        header.OpenComponent<MudTh>(41);
                        header.AddAttribute(42, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudTableSortLabel<CreateOrEditPlanStageDto>>(43);
                            cell.AddAttribute(44, "SortLabel", "Is Funded?");
                            cell.AddAttribute(45, "ChildContent", (RenderFragment)(label => label.AddContent(46, "Is Funded?")));
                            cell.CloseComponent();
                        }));
                        header.CloseComponent();

                        header.OpenComponent<MudTh>(47);
                        header.AddAttribute(48, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudTableSortLabel<CreateOrEditPlanStageDto>>(49);
                            cell.AddAttribute(50, "SortLabel", "Terminal Type");
                            cell.AddAttribute(51, "ChildContent", (RenderFragment)(label => label.AddContent(52, "Terminal Type")));
                            cell.CloseComponent();
                        }));
                        header.CloseComponent();
                    }));
                    // context is the DTO for the row being rendered. DataLabel gives the caption
                    // MudTable shows beside each value when it switches to its stacked
                    // small-screen layout.
                    container.AddAttribute(53, "RowTemplate", (RenderFragment<CreateOrEditPlanStageDto>)(context => row =>
                    {
                        row.OpenComponent<MudTd>(54);
                        row.AddAttribute(55, "DataLabel", "Stage Name");
                        row.AddAttribute(56, "ChildContent", (RenderFragment)(cell => cell.AddContent(57, context.StageName)));
                        row.CloseComponent();

                        row.OpenComponent<MudTd>(58);
                        row.AddAttribute(59, "DataLabel", "Initial Balance");
                        // Values that are not strings, such as InitialBalance and IsFunded, go
                        // through the object overload of AddContent. They appear in their default
                        // text form, with no number formatting applied.
                        row.AddAttribute(60, "ChildContent", (RenderFragment)(cell => cell.AddContent(61, context.InitialBalance)));
                        row.CloseComponent();

                        row.OpenComponent<MudTd>(62);
                        row.AddAttribute(63, "DataLabel", "Is Funded?");
                        row.AddAttribute(64, "ChildContent", (RenderFragment)(cell => cell.AddContent(65, context.IsFunded)));
                        row.CloseComponent();

                        row.OpenComponent<MudTd>(66);
                        row.AddAttribute(67, "DataLabel", "Terminal Type");
                        row.AddAttribute(68, "ChildContent", (RenderFragment)(cell => cell.AddContent(69, context.BrokerType)));
                        row.CloseComponent();
                    }));
                    // The pager's rows-per-page caption comes from the localized resources.
                    container.AddAttribute(70, "PagerContent", (RenderFragment)(pager =>
                    {
                        pager.OpenComponent<MudTablePager>(71);
                        pager.AddAttribute(72, "RowsPerPageString", Resource.Rows_Per_Page);
                        pager.CloseComponent();
                    }));
                    container.AddAttribute(73, "FooterContent", (RenderFragment)(footer => { }));
                    // Runs after the table is rendered and stores the live instance, which gives
                    // code in this class access to the table's state.
                    container.AddComponentReferenceCapture(74, value => Table = (MudTable<CreateOrEditPlanStageDto>)value);
                    container.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
