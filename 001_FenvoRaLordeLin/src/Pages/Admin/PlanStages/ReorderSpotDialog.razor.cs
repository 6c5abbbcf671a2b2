/*
 * Shows a plan's stages in a drag-and-drop list so they can be reordered, then saves the new
 * order. OnInitializedAsync loads the stages for planId into _dropzoneItems, tags each one with
 * the zone identifier "Stages" and refreshes the container. The render tree binds that list to a
 * MudDropContainer that places items by their Selector, and each drop calls ItemUpdated, which
 * rewrites the stage numbers in the list. Submit sorts by stage, copies the items into fresh DTOs
 * and sends them in one call, closing the dialog with Ok(true) on success.
 */
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using System.Linq.Expressions;

namespace FenvoRa.LordeLin.Pages.Admin.PlanStages
{
    public class ReorderSpotDialog : ComponentBase
    {
        /// <summary>
        /// Plan whose stages GetPlanStages fetches; it is read only during initialization.
        /// </summary>
        [Parameter] public string planId { get; set; }

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default!;

        [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = default!;

        [Inject] private NavigationManager NavigationManager { get; set; } = default!;

        [Inject] private ISnackbar Snackbar { get; set; } = default!;

        [Inject] private IPlanStageClient PlanStageClient { get; set; } = default!;

        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }
        /// <summary>
        /// Set while Submit waits on the server and bound to the button's Disabled, so a second
        /// click cannot start another request; it is reset only on an error response, because
        /// success closes the dialog.
        /// </summary>
        private bool IsSubmitting { get; set; } = false;
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree once the container has rendered.
        /// </summary>
        MudDropContainer<CreateOrEditPlanStageDto> _container;
        /// <summary>
        /// The one list shared by the drop container and Submit; each item's Selector names the
        /// drop zone it sits in, and stage holds its position.
        /// </summary>
        List<CreateOrEditPlanStageDto> _dropzoneItems = new();



        protected override async Task OnInitializedAsync()
        {
            await LoadStages();
            RefreshContainer();
        }

        private async Task LoadStages()
        {
            // On an error response the list stays empty, so the dialog shows no stages.
            var response = await PlanStageClient.GetPlanStages(planId);
            if (response.IsSuccessStatusCode)
            {
                _dropzoneItems = response.Payload;
                // Every item starts in "Stages", the identifier of the only MudDropZone rendered,
                // because ItemsSelector draws an item only in the zone whose Identifier equals its
                // Selector.
                _dropzoneItems.ForEach(item => item.Selector = "Stages");
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }
        }
        /// <summary>
        /// Runs after each drop: records the target zone on the item, then has UpdateOrder renumber
        /// the stage values across the list around the dropped position.
        /// </summary>
        private void ItemUpdated(MudItemDropInfo<CreateOrEditPlanStageDto> dropItem)
        {
            dropItem.Item!.Selector = dropItem.DropzoneIdentifier;

            // The offset is the count of items in "Stages" when the target zone is "2", and 0
            // otherwise. A drop into "Stages" gives 0; a drop into "2" while 5 items sit in
            // "Stages" gives 5.
            int indx = dropItem.DropzoneIdentifier == "2"
                ? _dropzoneItems.Count(x => x.Selector == "Stages")
                : 0;

            _dropzoneItems.UpdateOrder(dropItem, item => item.stage, indx);
        }
        /// <summary>
        /// StateHasChanged queues a render with the loaded items, and Refresh makes the container
        /// rebuild its zones from _dropzoneItems.
        /// </summary>
        private void RefreshContainer()
        {
            StateHasChanged();
            _container.Refresh();
        }

        private async Task Submit()
        {
           IsSubmitting = true;

            // Sorting by stage sends the stages in their new order; the new DTO instances carry
            // only Id, stage, StageName and Selector.
            var orderedList = _dropzoneItems
                .OrderBy(x => x.stage)
                .Select(item => new CreateOrEditPlanStageDto
                {
                    Id = item.Id,
                    stage = item.stage,
                    StageName = item.StageName,
                    Selector = item.Selector
                })
                .ToList();
            var response = await PlanStageClient.UpdateOrder(orderedList);
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add(response.Payload, Severity.Success);
                // Ok(true) tells the opener that the order was saved.
                MudDialog.Close(DialogResult.Ok(true));
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
                IsSubmitting = false;
            }

        }

        /// <summary>
        /// Each sequence number is a fixed constant at its call site, so the renderer can match
        /// frames between renders; gaps in the numbering do no harm.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudDropContainer<CreateOrEditPlanStageDto>>(2);
                content.AddAttribute(3, "Items", _dropzoneItems);
                // Decides zone membership: an item is drawn in a zone only when its Selector
                // equals that zone's Identifier.
                content.AddAttribute(4, "ItemsSelector", new Func<CreateOrEditPlanStageDto, string, bool>((item, dropzone) => item.Selector == dropzone));
                content.AddAttribute(5, "ItemDropped", EventCallback.Factory.Create<MudItemDropInfo<CreateOrEditPlanStageDto>>(this, ItemUpdated));
                content.AddAttribute(6, "Class", "d-flex flex-wrap flex-grow-1");
                content.AddAttribute(7, "Style", "min-width:480px;width:100%;min-height:480px;overflow-y:scroll");
                content.AddAttribute(8, "ChildContent", (RenderFragment)(paperContent =>
                {
                    paperContent.OpenComponent<MudPaper>(9);
                    paperContent.AddAttribute(10, "Class", "ma-2 flex-grow-1");
                    paperContent.AddAttribute(11, "Outlined", true);
                    paperContent.AddAttribute(12, "ChildContent", (RenderFragment)(listContent =>
                    {
                        listContent.OpenComponent<MudList<string>>(13);
                        listContent.AddAttribute(15, "Class", "d-flex flex-column mud-height-full");
                        listContent.AddAttribute(16, "ChildContent", (RenderFragment)(zoneContent =>
                        {
                            zoneContent.OpenComponent<MudDropZone<CreateOrEditPlanStageDto>>(17);
                            zoneContent.AddAttribute(18, "Identifier", "Stages");
                            zoneContent.AddAttribute(19, "Class", "flex-grow-1");
                            zoneContent.AddAttribute(20, "AllowReorder", true);
                            zoneContent.CloseComponent();
                        }));
                        listContent.CloseComponent();
                    }));
                    paperContent.CloseComponent();
                }));
                content.AddAttribute(21, "ItemRenderer", (RenderFragment<CreateOrEditPlanStageDto>)(context => itemContent =>
                {
                    itemContent.OpenComponent<MudListItem<string>>(22);
                    // Shows the current stage number, so the renumbering done by a drop is visible
                    // after the next render.
                    itemContent.AddAttribute(23, "Text", $"{context.StageName} (order: {context.stage})");
                    itemContent.AddAttribute(24, "Style", "border-bottom: 1px solid var(--mud-palette-lines-inputs);");
                    itemContent.CloseComponent();
                }));
                content.AddComponentReferenceCapture(25, value => _container = (MudDropContainer<CreateOrEditPlanStageDto>)value);
                content.CloseComponent();

                content.OpenComponent<MudButton>(27);
                content.AddAttribute(28, "Color", Color.Primary);
                content.AddAttribute(29, "Variant", Variant.Filled);
                content.AddAttribute(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                content.AddAttribute(31, "Disabled", IsSubmitting);
                content.AddAttribute(32, "FullWidth", true);
                content.AddAttribute(33, "Class", "mx-2");
                content.AddAttribute(34, "Style", "width:480px");
                content.AddAttribute(35, "ChildContent", (RenderFragment)(buttonContent =>
                {
                    buttonContent.AddContent(36, "Submit");
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

    }
}
