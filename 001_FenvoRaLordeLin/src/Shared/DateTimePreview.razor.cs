/*
 * Renders an optional date as a span in day, full month name and year form, using the current
 * culture, or the literal N/A when no date is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FenvoRa.LordeLin.Shared
{
    public class DateTimePreview : ComponentBase
    {
        [Parameter]
        public DateTime? Date { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Date.HasValue)
            {
                builder.AddMarkupContent(0, "<span>N/A</span>");
                return;
            }

            builder.OpenElement(1, "span");
            builder.AddContent(2, Date.Value.ToString("dd MMMM yyyy"));
            builder.CloseElement();
        }
    }
}
