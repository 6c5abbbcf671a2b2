/*
 * Shown inside the main layout for an address no page answers.
 */
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class _404 : ComponentBase
    {
        /// <summary>
        /// The sequence numbers run 0 to 9 across the outer builder and the nested fragments, and
        /// each literal is used once.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h4);
            builder.AddAttribute(2, "Class", "ma-4");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, Resource.Sorry_there_s_nothing_at_this_address)));
            builder.CloseComponent();

            builder.OpenComponent<MudLink>(5);
            // A plain "/" link leads back to the app's root page.
            builder.AddAttribute(6, "Href", "/");
            builder.AddAttribute(7, "Class", "ma-4");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(link => link.AddContent(9, Resource.Home)));
            // Each OpenComponent needs its own CloseComponent before the next sibling is opened.
            builder.CloseComponent();
        }
    }
}
