/*
 * Shows a modal form that collects a free-text reason and a hard-violation checkbox. Both values
 * live in two private fields that are bound two-way to the inputs. Clicking Submit closes the
 * dialog with an Ok result holding a ViolationDto built from those fields. Only the Submit button
 * in this code produces that DTO for the caller that opened the dialog.
 */
using FenvoRa.Application.Shared.Performance;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dialogs;
public class ViolationDialogue : ComponentBase
{
    /// <summary>
    /// MudBlazor supplies this when the component is shown as a dialog, and Submit needs it to
    /// close, so the component only works when opened that way.
    /// </summary>
    [CascadingParameter] 
    MudDialogInstance MudDialogInstance { get; set; }

    /// <summary>
    /// Starts as null, and isHardViolation starts as false, for each new dialog. An untouched form
    /// therefore returns a null Description and an IsHard of false.
    /// </summary>
    private string description;
    private bool isHardViolation;

    /// <summary>
    /// The sequence numbers are fixed constants that the renderer uses to match frames between
    /// renders, so new attributes need numbers that are unique and in source order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudForm>(2);
            content.AddAttribute(3, "ChildContent", (RenderFragment)(form =>
            {
                form.OpenComponent<MudPaper>(4);
                form.AddAttribute(5, "Class", "pa-4 bg-t");
                form.AddAttribute(6, "Elevation", 0);
                form.AddAttribute(7, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudTextField<string>>(8);
                    paper.AddAttribute(9, "Label", "Reason");
                    paper.AddAttribute(10, "AutoGrow", true);
                    paper.AddAttribute(11, "Lines", 5);
                    paper.AddAttribute(12, "MaxLines", 10);
                    paper.AddAttribute(13, "Variant", Variant.Outlined);
                    // Immediate pushes each keystroke into description instead of waiting for the
                    // field to lose focus, so clicking Submit straight after typing still sends
                    // the latest text.
                    paper.AddAttribute(14, "Immediate", true);
                    paper.AddAttribute(15, "Value", description);
                    // Value plus ValueChanged form a two-way binding: the callback writes the
                    // field, and because it is created with this as its receiver, the component
                    // re-renders so Value shows the new text.
                    paper.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => description = value));
                    paper.CloseComponent();

                    paper.OpenComponent<MudCheckBox<bool>>(17);
                    paper.AddAttribute(18, "Color", Color.Primary);
                    paper.AddAttribute(19, "Value", isHardViolation);
                    paper.AddAttribute(20, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => isHardViolation = value));
                    paper.AddAttribute(21, "ChildContent", (RenderFragment)(label => label.AddContent(22, "Hard Violation")));
                    paper.CloseComponent();
                }));
                form.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(23, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(24);
            actions.AddAttribute(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            actions.AddAttribute(26, "Color", Color.Primary);
            actions.AddAttribute(27, "Variant", Variant.Filled);
            actions.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, "Submit")));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Copies the current field values into a new ViolationDto and closes the dialog with it as the
    /// Ok result that the caller receives.
    /// </summary>
    void Submit() {
        MudDialogInstance.Close(DialogResult.Ok(new ViolationDto() {Description = description, IsHard = isHardViolation}));
    } 
}
