/*
 * Renders the brand mark as a link to the site root. The link holds a 36-pixel logo, picked by the
 * IsDarkMode parameter and shown at every screen size. After it comes a letter-spaced title shown
 * only on medium and wider screens. The title and both logo paths start from built-in defaults. At
 * initialization they are replaced by the AppSettings keys AppTitle, DarkLogo and LightLogo when
 * those keys exist.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class AppLogo : ComponentBase
    {
        [Parameter] public bool IsDarkMode { get; set; }

        [Inject]
        public IConfiguration Configuration { get; set; }

        /// <summary>
        /// A Title passed by a parent is overwritten by AppTitle during initialization, because
        /// parameters are set before OnInitializedAsync runs.
        /// </summary>
        [Parameter]
        public string Title { get; set; } = "Northwind Markets";

        /// <summary>
        /// Both defaults point to the same file, so the image changes with dark mode only when
        /// configuration supplies different paths.
        /// </summary>
        public string LightLogo { get; set; } = "/brand/ttt_logo-light.svg";
        public string DarkLogo { get; set; } = "/brand/ttt_logo-light.svg";

        protected override Task OnInitializedAsync()
        {
            // The configuration indexer returns null for a missing key, so only absent keys keep
            // the default; a key present with an empty value still replaces it.
            if (Configuration.GetSection("AppSettings")["AppTitle"] != null)
            {
                Title = Configuration.GetSection("AppSettings")["AppTitle"];
            }

            if (Configuration.GetSection("AppSettings")["DarkLogo"] != null)
            {
                DarkLogo = Configuration.GetSection("AppSettings")["DarkLogo"];
            }

            if (Configuration.GetSection("AppSettings")["LightLogo"] != null)
            {
                LightLogo = Configuration.GetSection("AppSettings")["LightLogo"];
            }

            // Nothing here awaits, so the configured values are already in place when the
            // component first renders.
            return base.OnInitializedAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudLink>(0);
            builder.AddComponentParameter(1, "Href", "/");
            builder.AddComponentParameter(2, "ChildContent", new RenderFragment(linkContent =>
            {
                // With Invert set, MudHidden shows its content only at the given breakpoint;
                // Always keeps the image visible at every size.
                linkContent.OpenComponent<MudHidden>(3);
                linkContent.AddComponentParameter(4, "Invert", true);
                linkContent.AddComponentParameter(5, "Breakpoint", Breakpoint.Always);
                linkContent.AddComponentParameter(6, "ChildContent", new RenderFragment(hiddenContent =>
                {
                    hiddenContent.OpenElement(7, "img");
                    hiddenContent.AddAttribute(8, "height", "36");
                    hiddenContent.AddAttribute(9, "width", "36");
                    hiddenContent.AddAttribute(10, "src", IsDarkMode ? DarkLogo : LightLogo);
                    hiddenContent.CloseElement();
                }));
                linkContent.CloseComponent();
            }));
            builder.CloseComponent();

            // Inverted MdAndUp shows the title only from medium screens up, leaving just the logo
            // on small screens.
            builder.OpenComponent<MudHidden>(12);
            builder.AddComponentParameter(13, "Invert", true);
            builder.AddComponentParameter(14, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddComponentParameter(15, "ChildContent", new RenderFragment(hiddenContent =>
            {
                hiddenContent.OpenComponent<MudText>(16);
                hiddenContent.AddComponentParameter(17, "Typo", Typo.h6);
                hiddenContent.AddComponentParameter(18, "Class", "ml-4");
                hiddenContent.AddComponentParameter(19, "Style", "letter-spacing: .5rem; font-weight: 600; margin-left: 12px; font-size: 24px; user-select: none;");
                hiddenContent.AddComponentParameter(20, "ChildContent",
                    new RenderFragment(textContent => textContent.AddContent(21, Title)));
                hiddenContent.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
