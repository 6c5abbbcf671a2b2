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

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        private string SearchString { get; set; }
        private MudTable<CreateOrEditPlanStageDto> Table { get; set; }

        private void RowClickEvent(TableRowClickEventArgs<CreateOrEditPlanStageDto> arg)
        {
            MudDialog.Close(DialogResult.Ok(arg.Item));
        }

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
                    text.AddAttribute(6, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M12,12.75c1.63,0,3.07,0.39,4.24,0.9c1.08,0.48,1.76,1.56,1.76,2.73L18,18H6l0-1.61c0-1.18,0.68-2.26,1.76-2.73 C8.93,13.14,10.37,12.75,12,12.75z M4,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C2,12.1,2.9,13,4,13z M5.13,14.1 C4.76,14.04,4.39,14,4,14c-0.99,0-1.93,0.21-2.78,0.58C0.48,14.9,0,15.62,0,16.43V18l4.5,0v-1.61C4.5,15.56,4.73,14.78,5.13,14.1z M20,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C18,12.1,18.9,13,20,13z M24,16.43c0-0.81-0.48-1.53-1.22-1.85 C21.93,14.21,20.99,14,20,14c-0.39,0-0.76,0.04-1.13,0.1c0.4,0.68,0.63,1.46,0.63,2.29V18l4.5,0V16.43z M12,6c1.66,0,3,1.34,3,3 c0,1.66-1.34,3-3,3s-3-1.34-3-3C9,7.34,10.34,6,12,6z\"/></g>");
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
                    container.OpenComponent<MudTable<CreateOrEditPlanStageDto>>(12);
                    container.AddAttribute(13, "Items", (IEnumerable<CreateOrEditPlanStageDto>)PlanStages);
                    container.AddAttribute(14, "Striped", true);
                    container.AddAttribute(15, "Dense", true);
                    container.AddAttribute(16, "Hover", true);
                    container.AddAttribute(17, "FixedHeader", true);
                    container.AddAttribute(18, "FixedFooter", true);
                    container.AddAttribute(19, "RowClass", "cursor-pointer");
                    container.AddAttribute(20, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<CreateOrEditPlanStageDto>>(this, RowClickEvent));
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
                    container.AddAttribute(53, "RowTemplate", (RenderFragment<CreateOrEditPlanStageDto>)(context => row =>
                    {
                        row.OpenComponent<MudTd>(54);
                        row.AddAttribute(55, "DataLabel", "Stage Name");
                        row.AddAttribute(56, "ChildContent", (RenderFragment)(cell => cell.AddContent(57, context.StageName)));
                        row.CloseComponent();

                        row.OpenComponent<MudTd>(58);
                        row.AddAttribute(59, "DataLabel", "Initial Balance");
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
                    container.AddAttribute(70, "PagerContent", (RenderFragment)(pager =>
                    {
                        pager.OpenComponent<MudTablePager>(71);
                        pager.AddAttribute(72, "RowsPerPageString", Resource.Rows_Per_Page);
                        pager.CloseComponent();
                    }));
                    container.AddAttribute(73, "FooterContent", (RenderFragment)(footer => { }));
                    container.AddComponentReferenceCapture(74, value => Table = (MudTable<CreateOrEditPlanStageDto>)value);
                    container.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
