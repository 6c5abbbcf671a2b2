/*
 * Shows each item of a caller-supplied list as a closable chip whose content comes from
 * ItemTemplate. Closing a chip removes that item from the same list instance the parent passed in,
 * then raises OnValuesChanged without any data. The parent therefore sees the change through its
 * own reference and uses the callback only as a signal to react.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Threading.Tasks;
using System.Linq;

namespace FenvoRa.LordeLin.Shared
{
    public class MultipleValuesSelector<TItem> : ComponentBase
    {
        [Parameter]
        public RenderFragment<TItem> ItemTemplate { get; set; }

        [Parameter]
        public IList<TItem> Items { get; set; }
        [Parameter]
        public EventCallback OnValuesChanged { get; set; }

        async Task RemoveItem(TItem item)
        {
            // IList.Remove deletes the first element equal to the item, so when the list holds
            // equal duplicates, closing any of their chips removes the earliest one.
            Items.Remove(item);
            // The untyped EventCallback carries no data, so null is passed. Awaiting it lets the
            // parent's handler finish before this method returns.
            await OnValuesChanged.InvokeAsync(null);
        }

        /// <summary>
        /// Empties the shared list in place and sends the same data-less notification as
        /// RemoveItem.
        /// </summary>
        async Task ClearItems()
        {
            Items.Clear();
            await OnValuesChanged.InvokeAsync(null);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // An empty list renders nothing at all.
            if (Items.Any())
            {
                foreach (var item in Items)
                {
                    builder.OpenComponent<MudChip<string>>(0);
                    builder.AddComponentParameter(1, "Color", Color.Error);
                    // foreach gives each pass a fresh item variable, so each chip's close handler
                    // removes the item it displays.
                    builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create<MudChip<string>>(this, () => RemoveItem(item)));
                    builder.AddAttribute(3, "ChildContent", (RenderFragment)((chip) => {
                        chip.AddContent(4, ItemTemplate(item));
                    }
                    ));
                    builder.CloseComponent();
                }
            }
        }
    }
}
