/*
 * Renders a confirmation pop-up whose message, confirm-button label and confirm-button colour are
 * supplied by the caller as parameters. Only the Cancel label is fixed, taken from the shared
 * resources. It reports back through the cascaded MudBlazor dialog instance: the confirm button
 * closes it with Ok(true), and Cancel cancels it. Unlike the delete dialog, it passes no options
 * to MudDialog, so that component's defaults apply.
 */
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dialogs
{
    public class GenericDialog : ComponentBase
    {
        #region Parameters

        /// <summary>
        /// The null! initialisers only silence nullable warnings. The caller is expected to set
        /// both texts when it shows the dialog.
        /// </summary>
        [Parameter] public string ContentText { get; set; } = null!;
        [Parameter] public string ButtonText { get; set; } = null!;
        /// <summary>
        /// Passed straight to the confirm button. If the caller leaves it unset, it keeps the
        /// enum's default value.
        /// </summary>
        [Parameter] public Color Color { get; set; }

        #endregion

        [CascadingParameter]
        MudDialogInstance? MudDialog { get; set; }

        /// <summary>
        /// Works like the delete dialog: it returns Ok(true) on confirm and needs a non-null
        /// cascaded instance, so the dialog must be opened through the dialog service.
        /// </summary>
        void Submit() => MudDialog!.Close(DialogResult.Ok(true));

        void Cancel() => MudDialog!.Cancel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(2);
                content.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, ContentText)));
                content.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(6);
                actions.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, Resource.Cancel)));
                actions.CloseComponent();
                actions.AddMarkupContent(10, "\n        ");
                actions.OpenComponent<MudButton>(11);
                actions.AddAttribute(12, "Color", Color);
                actions.AddAttribute(13, "Variant", Variant.Filled);
                actions.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actions.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, ButtonText)));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
