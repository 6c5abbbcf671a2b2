/*
 * Renders an indeterminate progress bar in the primary colour, shown or hidden through the Visible
 * parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared;

public class GlobalSpinner : ComponentBase
{
    /// <summary>
    /// Defaults to false, so the bar stays hidden unless a parent passes true.
    /// </summary>
    [Parameter] public bool Visible { get; set; } = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // This style block is not scoped. While the component is rendered, it removes the margin
        // from every MudProgressLinear on the page, not only this one.
        builder.AddMarkupContent(0, "<style>\n    .mud-progress-linear {\n        margin: 0 !important;\n    }\n</style>\n\n");
        builder.OpenComponent<MudProgressLinear>(1);
        builder.AddComponentParameter(2, "Color", Color.Primary);
        // Visibility is switched rather than display, so the hidden bar keeps its space and
        // showing it does not shift the layout.
        builder.AddComponentParameter(3, "Style", Visible ? "visibility:visible" : "visibility:hidden");
        builder.AddComponentParameter(4, "Indeterminate", true);
        builder.AddComponentParameter(5, "Class", "my-7");
        builder.CloseComponent();
    }
}
