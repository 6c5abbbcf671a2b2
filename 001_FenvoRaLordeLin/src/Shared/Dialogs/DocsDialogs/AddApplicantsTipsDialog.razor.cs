/*
 * Shows a read-only dialog that renders each entry of a fixed tips list as an h4 heading, with
 * dividers between entries. Its single button closes the dialog with an Ok result of true. The
 * array is static, so every instance shows the same text. Nothing is collected from the user, and
 * the result only tells the caller that the dialog was acknowledged.
 */
using FenvoRa.AppResources;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dialogs.DocsDialogs;

public class AddApplicantsTipsDialog : ComponentBase
{
    /// <summary>
    /// Array order is the display order, and the first entry gets no divider and no top margin.
    /// </summary>
    private static readonly string[] Tips =
    {
        "This is a sample form for military enlistment.",
        "This form contains conditional validation rules.",
        "Validation Rule #2: Social security number cannot have consecutive digits, e.g., 123456789.",
        "Validation Rule #3: 111111111 is not a valid social security number.",
        "Validation Rule #4: 333333333 is not a valid social security number.",
        "Validation Rule #5: Social security number must contain exactly 9 digits.",
        "Validation Rule #6: Social security number cannot contain characters.",
        "Validation Rule #8: Only individuals aged between 18 and 28 are eligible for enlisting.",
        "Validation Rule #9: Only individuals weighing between 50 and 200 with a normal BMI are eligible for enlisting."
    };

    /// <summary>
    /// MudBlazor sets this when the component is shown as a dialog, and Submit needs it to close.
    /// </summary>
    [CascadingParameter]
    MudDialogInstance MudDialog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(2);
            content.AddAttribute(3, "ChildContent", (RenderFragment)(text =>
            {
                // Sequence numbers 4 to 9 repeat on every pass, which the renderer accepts inside
                // a loop. Only the first item skips the divider and the mt-4 spacing, so nine tips
                // produce eight dividers.
                for (var i = 0; i < Tips.Length; i++)
                {
                    // Copied into a local because the ChildContent lambda runs later during
                    // rendering, and capturing i instead would see its final value, Tips.Length,
                    // and index out of range.
                    var tip = Tips[i];
                    if (i > 0)
                    {
                        text.OpenComponent<MudDivider>(4);
                        text.CloseComponent();
                    }
                    text.OpenComponent<MudElement>(5);
                    text.AddAttribute(6, "HtmlTag", "h4");
                    if (i > 0)
                        text.AddAttribute(7, "Class", "mt-4");
                    text.AddAttribute(8, "ChildContent", (RenderFragment)(element => element.AddContent(9, tip)));
                    text.CloseComponent();
                }
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(10, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(11);
            actions.AddAttribute(12, "Color", Color.Info);
            actions.AddAttribute(13, "Variant", Variant.Filled);
            actions.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            // The label text comes from the Resource class rather than being fixed here.
            actions.AddAttribute(15, "ChildContent", (RenderFragment)(label => label.AddContent(16, Resource.Got_it)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Closes with Ok(true), so the caller can tell an acknowledgement apart from a cancelled
    /// dialog. No other data is returned.
    /// </summary>
    void Submit() 
    {
        MudDialog.Close(DialogResult.Ok(true));
    }
}
