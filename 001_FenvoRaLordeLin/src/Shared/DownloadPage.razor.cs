/*
 * Serves the /download page as a static component with no parameters, state or handlers, so every
 * visit renders the same markup. A header strip shows a download icon beside the Downloads title.
 * Below it, a wrapping list area holds one card. The card lays out the platform image, a two-line
 * label and an icon button in a row. The button's Href leads straight to the installer, so no code
 * in this component runs on click.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    [Route("/download")]
    public class DownloadPage : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Header strip; the class list sets rounding, margins, padding and the shared
            // components background for the header card.
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Class", "rounded-lg ma-4 pa-1 components-bg pointer-events-none");
            builder.AddComponentParameter(2, "Elevation", 0);
            builder.AddComponentParameter(3, "ChildContent", new RenderFragment(headerContent =>
            {
                // The row stack keeps icon and title side by side with spacing 1. The title's
                // paper uses align-self-center so the text lines up with the middle of the icon.
                headerContent.OpenComponent<MudStack>(4);
                headerContent.AddComponentParameter(5, "Row", true);
                headerContent.AddComponentParameter(6, "Spacing", 1);
                headerContent.AddComponentParameter(7, "ChildContent", new RenderFragment(stackContent =>
                {
                    stackContent.OpenComponent<MudPaper>(8);
                    stackContent.AddComponentParameter(9, "Class", "bg-t mt-2");
                    stackContent.AddComponentParameter(10, "Elevation", 0);
                    stackContent.AddComponentParameter(11, "ChildContent", new RenderFragment(iconContent =>
                    {
                        iconContent.OpenComponent<MudIcon>(12);
                        iconContent.AddComponentParameter(13, "Icon", Icons.Material.Filled.Download);
                        iconContent.AddComponentParameter(14, "Color", Color.Secondary);
                        iconContent.AddComponentParameter(15, "Size", Size.Medium);
                        iconContent.CloseComponent();
                    }));
                    stackContent.CloseComponent();

                    stackContent.OpenComponent<MudPaper>(17);
                    stackContent.AddComponentParameter(18, "Class", "bg-t align-self-center");
                    stackContent.AddComponentParameter(19, "Elevation", 0);
                    stackContent.AddComponentParameter(20, "ChildContent", new RenderFragment(titleContent =>
                    {
                        titleContent.OpenComponent<MudText>(21);
                        titleContent.AddComponentParameter(22, "Typo", Typo.h6);
                        titleContent.AddComponentParameter(23, "Color", Color.Secondary);
                        titleContent.AddComponentParameter(24, "ChildContent",
                            new RenderFragment(textContent => textContent.AddContent(25, "Downloads")));
                        titleContent.CloseComponent();
                    }));
                    stackContent.CloseComponent();
                }));
                headerContent.CloseComponent();
            }));
            builder.CloseComponent();

            // List area whose flex-wrap classes let further cards flow onto new lines when a row
            // fills; it currently holds one card.
            builder.OpenComponent<MudPaper>(27);
            builder.AddComponentParameter(28, "Class", "d-flex flex-wrap space-between pa-4 bg-t");
            builder.AddComponentParameter(29, "Elevation", 0);
            builder.AddComponentParameter(30, "ChildContent", new RenderFragment(listContent =>
            {
                listContent.OpenComponent<MudPaper>(31);
                listContent.AddComponentParameter(32, "Elevation", 0);
                listContent.AddComponentParameter(33, "Class", "bg-t");
                listContent.AddComponentParameter(34, "ChildContent", new RenderFragment(columnContent =>
                {
                    // Column stack of download cards. Another download would be a further MudPaper
                    // block inside this fragment, with sequence numbers not already used in it.
                    columnContent.OpenComponent<MudStack>(35);
                    columnContent.AddComponentParameter(36, "ChildContent", new RenderFragment(stackContent =>
                    {
                        stackContent.OpenComponent<MudPaper>(37);
                        stackContent.AddComponentParameter(38, "Class", "pa-4 ma-2 components-bg");
                        stackContent.AddComponentParameter(39, "Elevation", 0);
                        stackContent.AddComponentParameter(40, "ChildContent", new RenderFragment(cardContent =>
                        {
                            cardContent.OpenComponent<MudStack>(41);
                            cardContent.AddComponentParameter(42, "Row", true);
                            cardContent.AddComponentParameter(43, "ChildContent", new RenderFragment(rowContent =>
                            {
                                // The avatar's child fragment gets its own builder, so its
                                // sequence numbers restart at 0 without clashing with those around
                                // it. Size is added after ChildContent, and that order does not
                                // matter because the component receives its parameters as one set.
                                rowContent.OpenComponent<MudAvatar>(44);
                                rowContent.AddComponentParameter(45, "ChildContent", new RenderFragment(avatarContent =>
                                {
                                    avatarContent.OpenComponent<MudImage>(0);
                                    avatarContent.AddComponentParameter(1, "Src", "/images/mt4.png");
                                    avatarContent.CloseComponent();
                                }));
                                rowContent.AddComponentParameter(46, "Size", Size.Large);
                                rowContent.CloseComponent();

                                // Justify.Center with zero spacing keeps the two label lines as a
                                // tight pair, centred vertically beside the image.
                                rowContent.OpenComponent<MudStack>(48);
                                rowContent.AddComponentParameter(49, "Justify", Justify.Center);
                                rowContent.AddComponentParameter(50, "Spacing", 0);
                                rowContent.AddComponentParameter(51, "ChildContent", new RenderFragment(labelContent =>
                                {
                                    labelContent.OpenComponent<MudText>(52);
                                    labelContent.AddComponentParameter(53, "Color", Color.Secondary);
                                    labelContent.AddComponentParameter(54, "Class", "bold");
                                    labelContent.AddComponentParameter(55, "Typo", Typo.body1);
                                    labelContent.AddComponentParameter(56, "ChildContent",
                                        new RenderFragment(textContent => textContent.AddContent(57, "NWM MT4")));
                                    labelContent.CloseComponent();

                                    labelContent.OpenComponent<MudText>(59);
                                    labelContent.AddComponentParameter(60, "Color", Color.Secondary);
                                    labelContent.AddComponentParameter(61, "Typo", Typo.body2);
                                    labelContent.AddComponentParameter(62, "ChildContent",
                                        new RenderFragment(textContent => textContent.AddContent(63, "Download Mesa MT4 Platform")));
                                    labelContent.CloseComponent();
                                }));
                                rowContent.CloseComponent();

                                // An icon button with an Href renders as a link, so clicking
                                // navigates straight to the installer; changing the download
                                // target means editing this Href alone.
                                rowContent.OpenComponent<MudIconButton>(65);
                                rowContent.AddComponentParameter(66, "Href", "https://203.0.113.10/mesa.exe");
                                rowContent.AddComponentParameter(67, "Icon", Icons.Material.Filled.ArrowOutward);
                                rowContent.AddComponentParameter(68, "Class", "align-self-center");
                                rowContent.AddComponentParameter(69, "Color", Color.Secondary);
                                rowContent.AddComponentParameter(70, "Size", Size.Medium);
                                rowContent.CloseComponent();
                            }));
                            cardContent.CloseComponent();
                        }));
                        stackContent.CloseComponent();
                    }));
                    columnContent.CloseComponent();
                }));
                listContent.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
