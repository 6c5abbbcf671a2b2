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
            Items.Remove(item);
            await OnValuesChanged.InvokeAsync(null);
        }

        async Task ClearItems()
        {
            Items.Clear();
            await OnValuesChanged.InvokeAsync(null);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (Items.Any())
            {
                foreach (var item in Items)
                {
                    __builder.OpenComponent<MudChip<string>>(0);
                    __builder.AddComponentParameter(1, "Color", Color.Error);
                    __builder.AddComponentParameter(2, "OnClose", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::MudBlazor.MudChip<string>>(this, () => RemoveItem(item)));
                    __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) => {
                        __builder2.AddContent(4, ItemTemplate(item));
                    }
                    ));
                    __builder.CloseComponent();
                }
            }
        }
    }
}
