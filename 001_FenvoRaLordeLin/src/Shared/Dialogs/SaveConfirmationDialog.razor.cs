/*
 * A save confirmation dialog, built by hand with the render tree API. The dialog instance comes in
 * as a cascading parameter. It renders a localized question with a Cancel button and a
 * primary-coloured Save button. Save closes the dialog with Ok(true); Cancel ends it as cancelled,
 * and a caller awaiting the result tells the two apart this way.
 */
using System;
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dialogs
{
    public class SaveConfirmationDialog : ComponentBase
    {
        /// <summary>
        /// Provided by the MudBlazor dialog host; Submit and Cancel both act on this instance to
        /// end the dialog.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// Ok(true) means the user agreed to save; Cancel produces a cancelled result rather than
        /// Ok(false).
        /// </summary>
        void Submit() => MudDialog.Close(DialogResult.Ok(true));
        void Cancel() => MudDialog.Cancel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Literal sequence numbers let Blazor's diff line up frames between renders; they must
            // stay unique and unchanged.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(2);
                content.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, Resource.Are_you_sure_you_want_to_save_this_record)));
                content.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(6);
                actions.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, Resource.Cancel)));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(10);
                // Primary colour, unlike the warning colour on the delete dialog, marks a
                // non-destructive confirmation.
                actions.AddAttribute(11, "Color", Color.Primary);
                actions.AddAttribute(12, "Variant", Variant.Filled);
                actions.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actions.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, Resource.Save)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
