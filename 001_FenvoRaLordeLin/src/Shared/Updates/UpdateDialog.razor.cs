/*
 * Builds the update notice in code: a MudDialog with a bold heading, a three-line message and an
 * action area holding a single Ok button. Clicking the button runs Submit, which closes the
 * cascaded dialog instance with an Ok result. UpdateDetector awaits that result and then reloads
 * the page, so the button is the only way past the notice.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

using System.Net.Http;
using System.Timers;

namespace FenvoRa.LordeLin.Shared.Updates;

public partial class UpdateDialog : ComponentBase
{
    /// <summary>
    /// Supplied only when the dialog is shown through IDialogService; Submit relies on it to close
    /// itself.
    /// </summary>
    [CascadingParameter] MudDialogInstance MudDialog { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "Class", "components-bg rounded-lg");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(3);
            content.AddAttribute(4, "Typo", Typo.subtitle1);
            content.AddAttribute(5, "Color", Color.Secondary);
            content.AddAttribute(6, "Class", "bold");
            content.AddAttribute(7, "ChildContent", (RenderFragment)(title =>
                title.AddMarkupContent(8, "🚀 Exciting News! A Fresh Dashboard Experience Awaits!")));
            content.CloseComponent();

            content.OpenComponent<MudText>(9);
            content.AddAttribute(10, "Class", "pt-2");
            content.AddAttribute(11, "Typo", Typo.body2);
            content.AddAttribute(12, "Color", Color.Secondary);
            content.AddAttribute(13, "ChildContent", (RenderFragment)(message =>
                message.AddMarkupContent(14,
                    "We're thrilled to introduce the latest version of our app! 🌟 <br>\n" +
                    "Click 'Ok' to dive into a world of new features and improvements. <br>\n" +
                    "Your dashboard experience is about to get even better!! ✨")));
            content.CloseComponent();

            content.OpenComponent<MudSpacer>(15);
            content.CloseComponent();
        }));
        builder.AddAttribute(16, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudPaper>(17);
            actions.AddAttribute(18, "Class", "bg-t pa-4");
            actions.AddAttribute(19, "Elevation", 0);
            actions.AddAttribute(20, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudButton>(21);
                paper.AddAttribute(22, "Class", "box-bg rounded-lg");
                // Because the callback is created with this component as its receiver, the
                // component is notified to re-render after the click is handled.
                paper.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                paper.AddAttribute(24, "ChildContent", (RenderFragment)(label => label.AddContent(25, "Ok")));
                paper.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void Submit()
    {
        // UpdateDetector only waits for the result to complete and never reads the true value, so
        // any close reloads the page.
        MudDialog.Close(DialogResult.Ok(true));

    }
}
