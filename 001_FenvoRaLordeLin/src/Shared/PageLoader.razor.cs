/*
 * A centred spinner shown while a page waits, such as while the router checks authorization.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class PageLoader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-center pa-8");
            builder.OpenComponent<MudProgressCircular>(2);
            builder.AddAttribute(3, "Color", Color.Primary);
            builder.AddAttribute(4, "Indeterminate", true);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
