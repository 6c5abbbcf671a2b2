/*
 * Builds the offline notice in code: a MudDialog whose DialogContent holds a bold subtitle
 * heading, a body message and a spacer. It has no DialogActions, so there is no button. Combined
 * with the options passed by OfflineDetector, it can only be closed from code once the health
 * check succeeds. The sequence numbers are fixed constants, so the renderer can match frames
 * across renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Updates;

public partial class OfflineDialog : ComponentBase
{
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
                title.AddMarkupContent(8, "🚧 We are currently offline!")));
            content.CloseComponent();

            content.OpenComponent<MudText>(9);
            content.AddAttribute(10, "Class", "pt-2");
            content.AddAttribute(11, "Typo", Typo.body2);
            content.AddAttribute(12, "Color", Color.Secondary);
            content.AddAttribute(13, "ChildContent", (RenderFragment)(message =>
                message.AddMarkupContent(14, "Please wait a moment while we re-establish connection. ⌛\uFE0F")));
            content.CloseComponent();

            content.OpenComponent<MudSpacer>(15);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
