/*
 * Renders a fixed delete-confirmation pop-up inside the dialog instance that MudBlazor cascades to
 * it, and reports the user's choice back through that instance. The message and both button labels
 * come from the shared resource strings. Only the red Delete button produces an Ok(true) result;
 * the Cancel button cancels the dialog.
 */
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dialogs
{
    public class DeleteConfirmationDialog : ComponentBase
    {
        [CascadingParameter]
        MudDialogInstance? MudDialog { get; set; }

        /// <summary>
        /// Closes the dialog with Ok(true), so a caller awaiting the result sees it as not
        /// cancelled, with data true. Both handlers assume the dialog was opened through the dialog
        /// service, because a null cascaded instance would throw here.
        /// </summary>
        void Submit() => MudDialog!.Close(DialogResult.Ok(true));
        void Cancel() => MudDialog!.Cancel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            // Shows a close control in the title bar and caps the pop-up's width at the
            // extra-small size.
            builder.AddAttribute(1, "Options", new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall });
            builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(3);
                content.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(5, Resource.Do_you_really_want_to_delete_this_record)));
                content.CloseComponent();
            }));
            builder.AddAttribute(6, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(7);
                actions.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Resource.Cancel)));
                actions.CloseComponent();
                actions.AddMarkupContent(11, "\n        ");
                actions.OpenComponent<MudButton>(12);
                actions.AddAttribute(13, "Color", Color.Error);
                actions.AddAttribute(14, "Variant", Variant.Filled);
                actions.AddAttribute(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actions.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, Resource.Delete)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
