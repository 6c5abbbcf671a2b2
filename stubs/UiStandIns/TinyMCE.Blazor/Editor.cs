/*
 * Stand-in for TinyMCE.Blazor's Editor (the package is not served here): a plain HTML text area
 * holding Value, raising ValueChanged with the text when it changes. Conf and ApiKey are taken
 * and not used; the text is the message's HTML as typed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TinyMCE.Blazor
{
    public class Editor : ComponentBase
    {
        [Parameter] public Dictionary<string, object> Conf { get; set; }

        [Parameter] public string ApiKey { get; set; }

        [Parameter] public string Value { get; set; }

        [Parameter] public EventCallback<string> ValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "textarea");
            builder.AddAttribute(1, "class", "tinymce-stand-in");
            builder.AddAttribute(2, "rows", 12);
            builder.AddAttribute(3, "style", "width: 100%;");
            builder.AddAttribute(4, "value", Value);
            builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => ValueChanged.InvokeAsync(value), Value));
            builder.CloseElement();
        }
    }
}
