/*
 * The foot of the drawer: the app's title from the settings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class DrawerFooterCard : ComponentBase
    {
        [Inject] private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            // An elevation of 0 draws the card flat, with no shadow.
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Class", "ma-4 box-bg");
            // The text sits two fragments deep, inside the card and then its content. Each nested
            // OpenComponent is closed inside its own lambda.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardContent>(4);
                card.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudText>(6);
                    content.AddAttribute(7, "Typo", Typo.caption);
                    // The colon walks into the AppSettings section to reach AppTitle. A missing
                    // key gives null, which renders as empty text. The value is read again on
                    // every render.
                    content.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, Configuration["AppSettings:AppTitle"])));
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
