/*
 * Covers the page with a dark overlay and a spinner while a long action runs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class AppOverlay : ComponentBase
    {
        [Parameter] public bool OverlayVisible { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudOverlay>(0);
            // The overlay is always in the render tree, and only its visibility follows
            // OverlayVisible. Toggling the parameter shows or hides it without re-creating the
            // component.
            builder.AddAttribute(1, "Visible", OverlayVisible);
            builder.AddAttribute(2, "DarkBackground", true);
            // With Absolute off, the overlay covers the whole viewport rather than only its parent
            // element.
            builder.AddAttribute(3, "Absolute", false);
            // A z-index of 9999 places it above any element with a lower stacking value.
            builder.AddAttribute(4, "ZIndex", 9999);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(overlay =>
            {
                overlay.OpenComponent<MudProgressCircular>(6);
                overlay.AddAttribute(7, "Color", Color.Primary);
                // Indeterminate spins with no progress value, since the length of the action isn't
                // known.
                overlay.AddAttribute(8, "Indeterminate", true);
                overlay.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
