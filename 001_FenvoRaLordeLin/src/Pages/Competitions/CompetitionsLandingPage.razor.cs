/*
 * Renders a static competitions landing page by building the Blazor render tree directly in C#
 * instead of from Razor markup. BuildRenderTree emits three top-level blocks in order: a
 * featured-competition banner, an "Ongoing Competitions" heading bar, and a grid of three event
 * cards (ended, ongoing, upcoming). Every text, image path, countdown and status is a literal, so
 * the page looks the same on every render and reads no data. OnInitialized runs once per component
 * instance and hands a two-level breadcrumb trail to the injected breadcrumb service, which is the
 * only state this component shares with the rest of the app.
 */
using System.Collections.Generic;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Competitions
{
    /// <summary>
    /// The route template has no parameters, so the router matches only the exact /competitions
    /// path and passes no route values to this page.
    /// </summary>
    [Route("/competitions")]
    public class CompetitionsLandingPage : ComponentBase
    {
        /// <summary>
        /// MudBlazor's icon constants are SVG markup strings, so they can be const here. TimerIcon
        /// goes on the banner's countdown badge, NorthEastIcon on the banner's View button, and
        /// ChevronRightIcon on all three card buttons.
        /// </summary>
        private const string TimerIcon = Icons.Material.Filled.Timer;
        private const string NorthEastIcon = Icons.Material.Filled.ArrowOutward;
        private const string ChevronRightIcon = Icons.Material.Filled.KeyboardArrowRight;

        /// <summary>
        /// Blazor sets this injected property after construction and before OnInitialized runs, so
        /// OnInitialized can use it directly. If no IBreadcrumbService is registered, the component
        /// fails to be created rather than running with a null service.
        /// </summary>
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }

        /// <summary>
        /// Every OpenComponent must be matched by a CloseComponent on the same builder inside the
        /// same fragment, or the frame tree is malformed. Sequence numbers 0 through 246 each
        /// appear exactly once and increase in source order. Blazor's diff matches frames by these
        /// numbers, so they must stay fixed literals tied to their source position and never be
        /// computed at runtime. When adding frames, use unused numbers that keep the source order
        /// increasing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Featured competition header
            builder.OpenComponent<MudGrid>(0);
            builder.AddComponentParameter(1, "Class", "pa-4");
            // The ChildContent lambdas are not run here. Each one is invoked later, when that
            // child component renders, and receives its own builder (grid, item, row, and so on).
            // Nested frames must therefore be added through the lambda's parameter, not through
            // the outer builder.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(3);
                // Only xs is set, and a breakpoint value also applies to every larger breakpoint.
                // With 12 of the grid's 12 columns, the banner is full width at every screen size.
                grid.AddComponentParameter(4, "xs", 12);
                grid.AddAttribute(5, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudPaper>(6);
                    // This is a flex row with a gap between its children. Its two MudPaper
                    // children both use flex-auto, so they share the row width: the left one holds
                    // the label and countdown, the right one holds the title, description and
                    // button.
                    item.AddComponentParameter(7, "Class", "d-flex justify-start flex-grow-1 gap-4 bg-t");
                    item.AddComponentParameter(8, "Width", "100%");
                    // Elevation 0 removes the paper's shadow, so this paper and the other
                    // zero-elevation papers act as plain layout boxes.
                    item.AddComponentParameter(9, "Elevation", 0);
                    item.AddAttribute(10, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<MudPaper>(11);
                        row.AddComponentParameter(12, "Class", "flex-auto bg-t");
                        row.AddComponentParameter(13, "Elevation", 0);
                        row.AddAttribute(14, "ChildContent", (RenderFragment)(left =>
                        {
                            // This is a vertical stack, MudStack's default direction. It stacks
                            // the title, the "Ends In" caption and the countdown badge.
                            left.OpenComponent<MudStack>(15);
                            left.AddComponentParameter(16, "Spacing", 2);
                            left.AddComponentParameter(17, "Class", "pa-2");
                            left.AddAttribute(18, "ChildContent", (RenderFragment)(stack =>
                            {
                                stack.OpenComponent<MudPaper>(19);
                                stack.AddComponentParameter(20, "Class", "bg-t");
                                stack.AddComponentParameter(21, "Elevation", 0);
                                stack.AddAttribute(22, "ChildContent", (RenderFragment)(paper =>
                                {
                                    paper.OpenComponent<MudText>(23);
                                    paper.AddComponentParameter(24, "Typo", Typo.h6);
                                    paper.AddComponentParameter(25, "Class", "bolder");
                                    paper.AddComponentParameter(26, "Color", Color.Secondary);
                                    // AddMarkupContent inserts the string as raw HTML, so the <br>
                                    // becomes a line break and the heading spans two lines.
                                    // AddContent would HTML-encode it and show the tag as visible
                                    // text.
                                    paper.AddAttribute(27, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(28, "Featured <br>Competition")));
                                    paper.CloseComponent();
                                }));
                                stack.CloseComponent();
                                // These whitespace-only markup frames hold no visible content.
                                // Inside a flex container such as MudStack, whitespace-only text
                                // between children is not rendered, so they do not change the
                                // spacing.
                                stack.AddMarkupContent(29, "\n                    ");

                                stack.OpenComponent<MudPaper>(30);
                                stack.AddComponentParameter(31, "Class", "bg-t");
                                stack.AddComponentParameter(32, "Elevation", 0);
                                stack.AddAttribute(33, "ChildContent", (RenderFragment)(paper =>
                                {
                                    paper.OpenComponent<MudText>(34);
                                    paper.AddComponentParameter(35, "Typo", Typo.button);
                                    paper.AddComponentParameter(36, "Color", Color.Secondary);
                                    // AddContent HTML-encodes its text, which is why plain labels
                                    // like this one use it instead of AddMarkupContent.
                                    paper.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, "Ends In")));
                                    paper.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(39, "\n                    ");

                                stack.OpenComponent<MudPaper>(40);
                                stack.AddComponentParameter(41, "Class", "bg-t");
                                stack.AddComponentParameter(42, "Elevation", 0);
                                stack.AddAttribute(43, "ChildContent", (RenderFragment)(paper =>
                                {
                                    paper.OpenComponent<MudButton>(44);
                                    // The button is disabled so it shows as a styled,
                                    // non-clickable badge. The "15 DAYS" label is fixed text, not
                                    // derived from any date, so it never counts down.
                                    paper.AddComponentParameter(45, "Disabled", true);
                                    paper.AddComponentParameter(46, "Class", "rounded-lg");
                                    paper.AddComponentParameter(47, "Variant", Variant.Filled);
                                    // EndIcon puts the timer icon after the label text.
                                    paper.AddComponentParameter(48, "EndIcon", TimerIcon);
                                    paper.AddComponentParameter(49, "Color", Color.Primary);
                                    paper.AddAttribute(50, "ChildContent", (RenderFragment)(text => text.AddContent(51, "15 DAYS")));
                                    paper.CloseComponent();
                                }));
                                stack.CloseComponent();
                            }));
                            left.CloseComponent();
                        }));
                        row.CloseComponent();
                        row.AddMarkupContent(52, "\n            ");

                        row.OpenComponent<MudPaper>(53);
                        // The components-bg class is shared with the heading bar and the card
                        // backgrounds, so changing that class changes all of them together.
                        row.AddComponentParameter(54, "Class", "flex-auto justify-start rounded-lg components-bg");
                        row.AddComponentParameter(55, "Elevation", 0);
                        row.AddAttribute(56, "ChildContent", (RenderFragment)(right =>
                        {
                            right.OpenComponent<MudStack>(57);
                            right.AddComponentParameter(58, "Spacing", 2);
                            right.AddComponentParameter(59, "Class", "pa-2");
                            right.AddAttribute(60, "ChildContent", (RenderFragment)(stack =>
                            {
                                stack.OpenComponent<MudStack>(61);
                                // Row true lays the trophy image and the title out side by side
                                // instead of stacked.
                                stack.AddComponentParameter(62, "Row", true);
                                stack.AddComponentParameter(63, "Spacing", 2);
                                stack.AddComponentParameter(64, "Class", "my-4");
                                stack.AddAttribute(65, "ChildContent", (RenderFragment)(title =>
                                {
                                    title.OpenComponent<MudPaper>(66);
                                    title.AddComponentParameter(67, "Class", "bg-t");
                                    title.AddComponentParameter(68, "Elevation", 0);
                                    title.AddAttribute(69, "ChildContent", (RenderFragment)(paper =>
                                    {
                                        paper.OpenComponent<MudImage>(70);
                                        // This path is root-relative. The flag and card image
                                        // paths further down have no leading slash, so the browser
                                        // resolves those against the document's base URI instead.
                                        paper.AddComponentParameter(71, "Src", "/images/trophy.png");
                                        paper.AddComponentParameter(72, "Elevation", 0);
                                        // The trophy is fixed at 40 by 40 pixels. The title paper
                                        // next to it centers itself against that height.
                                        paper.AddComponentParameter(73, "Width", 40);
                                        paper.AddComponentParameter(74, "Height", 40);
                                        paper.CloseComponent();
                                    }));
                                    title.CloseComponent();
                                    title.AddMarkupContent(75, "\n                        ");

                                    title.OpenComponent<MudPaper>(76);
                                    // align-self-center centers the title vertically against the
                                    // 40-pixel trophy in the row stack.
                                    title.AddComponentParameter(77, "Class", "align-self-center bg-t");
                                    title.AddComponentParameter(78, "Elevation", 0);
                                    title.AddAttribute(79, "ChildContent", (RenderFragment)(paper =>
                                    {
                                        paper.OpenComponent<MudText>(80);
                                        paper.AddComponentParameter(81, "Typo", Typo.h5);
                                        paper.AddComponentParameter(82, "Color", Color.Secondary);
                                        paper.AddComponentParameter(83, "Class", "bolder");
                                        paper.AddAttribute(84, "ChildContent", (RenderFragment)(text => text.AddContent(85, "January Competition")));
                                        paper.CloseComponent();
                                    }));
                                    title.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(86, "\n                    ");

                                stack.OpenComponent<MudPaper>(87);
                                stack.AddComponentParameter(88, "Class", "bg-t");
                                stack.AddComponentParameter(89, "Elevation", 0);
                                stack.AddAttribute(90, "ChildContent", (RenderFragment)(paper =>
                                {
                                    paper.OpenComponent<MudText>(91);
                                    paper.AddComponentParameter(92, "Color", Color.Secondary);
                                    paper.AddComponentParameter(93, "Typo", Typo.body2);
                                    // The inline style shrinks the text below the normal body2
                                    // size.
                                    paper.AddComponentParameter(94, "Style", "font-size:smaller;");
                                    // HTML collapses the embedded newlines and indentation to
                                    // single spaces, so only the two <br> tags break the
                                    // paragraph. The result is three lines. Because this is raw
                                    // markup, any literal < or & added to the text is parsed as
                                    // HTML.
                                    paper.AddAttribute(95, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(96, "\n                            Step into the exhilarating realm of Funding Competition! <br>\n                            Prepare yourself for an adventure that requires strategy, skill, and financial expertise, as traders from across the globe<br>\n                            unite to demonstrate their capabilities and vie for enticing prizes.\n                        ")));
                                    paper.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(97, "\n                    ");

                                stack.OpenComponent<MudPaper>(98);
                                stack.AddComponentParameter(99, "Class", "bg-t");
                                stack.AddComponentParameter(100, "Elevation", 0);
                                stack.AddAttribute(101, "ChildContent", (RenderFragment)(paper =>
                                {
                                    paper.OpenComponent<MudButton>(102);
                                    paper.AddComponentParameter(103, "Variant", Variant.Filled);
                                    // The north-east arrow icon appears after the "View" label.
                                    paper.AddComponentParameter(104, "EndIcon", NorthEastIcon);
                                    paper.AddComponentParameter(105, "Class", "bg-t");
                                    paper.AddComponentParameter(106, "Color", Color.Primary);
                                    paper.AddAttribute(107, "ChildContent", (RenderFragment)(text => text.AddContent(108, "View")));
                                    paper.CloseComponent();
                                }));
                                stack.CloseComponent();
                            }));
                            right.CloseComponent();
                        }));
                        row.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
            // Blank-line markup frames separate the three top-level blocks. Because they sit
            // between block-level elements, they render with no visible effect.
            builder.AddMarkupContent(109, "\n\n\n");

            // Ongoing competitions heading
            builder.OpenComponent<MudPaper>(110);
            builder.AddComponentParameter(111, "Class", "rounded-lg my-4 pa-2 justify-center components-bg pointer-events-none");
            builder.AddComponentParameter(112, "Elevation", 0);
            builder.AddAttribute(113, "ChildContent", (RenderFragment)(heading =>
            {
                heading.OpenComponent<MudStack>(114);
                // Row with justify-center places the flag and the heading text side by side,
                // centered horizontally in the bar.
                heading.AddComponentParameter(115, "Row", true);
                heading.AddComponentParameter(116, "Class", "justify-center");
                heading.AddAttribute(117, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudPaper>(118);
                    stack.AddComponentParameter(119, "Class", "bg-t");
                    stack.AddComponentParameter(120, "Elevation", 0);
                    stack.AddAttribute(121, "ChildContent", (RenderFragment)(paper =>
                    {
                        paper.OpenComponent<MudImage>(122);
                        paper.AddComponentParameter(123, "Src", "images/flag.png");
                        paper.AddComponentParameter(124, "Elevation", 0);
                        // The flag is 36 by 36 pixels, slightly smaller than the 40-pixel trophy
                        // in the banner.
                        paper.AddComponentParameter(125, "Width", 36);
                        paper.AddComponentParameter(126, "Height", 36);
                        paper.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(127, "\n        ");

                    stack.OpenComponent<MudPaper>(128);
                    stack.AddComponentParameter(129, "Class", "bg-t");
                    stack.AddComponentParameter(130, "Elevation", 0);
                    stack.AddAttribute(131, "ChildContent", (RenderFragment)(paper =>
                    {
                        paper.OpenComponent<MudText>(132);
                        paper.AddComponentParameter(133, "Typo", Typo.h5);
                        paper.AddComponentParameter(134, "Class", "bold");
                        paper.AddComponentParameter(135, "Color", Color.Secondary);
                        paper.AddAttribute(136, "ChildContent", (RenderFragment)(text => text.AddContent(137, "Ongoing Competitions")));
                        paper.CloseComponent();
                    }));
                    stack.CloseComponent();
                }));
                heading.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(138, "\n\n\n");

            // Competition cards
            builder.OpenComponent<MudGrid>(139);
            // pb-8 adds extra bottom padding below the card row on top of the pa-4 padding on all
            // sides.
            builder.AddComponentParameter(140, "Class", "pa-4 pb-8");
            builder.AddAttribute(141, "ChildContent", (RenderFragment)(grid =>
            {
                // Ended event
                grid.OpenComponent<MudItem>(142);
                // Each card spans 4 of 12 columns at every breakpoint. Three cards use 3 × 4 = 12
                // columns and fill exactly one row. A fourth card at xs 4 would wrap to a second
                // row.
                grid.AddComponentParameter(143, "xs", 4);
                grid.AddAttribute(144, "ChildContent", (RenderFragment)(item =>
                {
                    // The three cards share the same structure: a 200-pixel image, a title, an
                    // outlined status chip and an action button. Only the image, title, chip color
                    // and text, and the button's state differ between them.
                    item.OpenComponent<MudCard>(145);
                    item.AddComponentParameter(146, "Class", "rounded-xl components-bg");
                    item.AddAttribute(147, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardMedia>(148);
                        card.AddComponentParameter(149, "Image", "images/eventend.png");
                        // The media area is 200 pixels tall for all three cards, so the cards'
                        // image regions line up across the row.
                        card.AddComponentParameter(150, "Height", 200);
                        card.CloseComponent();
                        card.AddMarkupContent(151, "\n            ");

                        card.OpenComponent<MudCardContent>(152);
                        card.AddAttribute(153, "ChildContent", (RenderFragment)(content =>
                        {
                            content.OpenComponent<MudText>(154);
                            content.AddComponentParameter(155, "Color", Color.Secondary);
                            content.AddComponentParameter(156, "Typo", Typo.h5);
                            content.AddAttribute(157, "ChildContent", (RenderFragment)(text => text.AddContent(158, "December Event")));
                            content.CloseComponent();
                            content.AddMarkupContent(159, "\n                ");

                            // MudChip is generic over its value type, so a type argument is needed
                            // even though no Value is set. The chip's color marks the status:
                            // Error for ended, Success for ongoing, Info for upcoming.
                            content.OpenComponent<MudChip<string>>(160);
                            content.AddComponentParameter(161, "Variant", Variant.Outlined);
                            content.AddComponentParameter(162, "Size", Size.Small);
                            content.AddComponentParameter(163, "Color", Color.Error);
                            content.AddAttribute(164, "ChildContent", (RenderFragment)(text => text.AddContent(165, "Ended")));
                            content.CloseComponent();
                        }));
                        card.CloseComponent();
                        card.AddMarkupContent(166, "\n            ");

                        card.OpenComponent<MudCardActions>(167);
                        card.AddAttribute(168, "ChildContent", (RenderFragment)(actions =>
                        {
                            actions.OpenComponent<MudButton>(169);
                            // The button is disabled and repeats "Ended", so the past event offers
                            // no action.
                            actions.AddComponentParameter(170, "Disabled", true);
                            actions.AddComponentParameter(171, "Class", "rounded-lg");
                            actions.AddComponentParameter(172, "Variant", Variant.Filled);
                            actions.AddComponentParameter(173, "EndIcon", ChevronRightIcon);
                            actions.AddComponentParameter(174, "Color", Color.Primary);
                            actions.AddAttribute(175, "ChildContent", (RenderFragment)(text => text.AddContent(176, "Ended")));
                            actions.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(177, "\n    ");

                // Ongoing event
                grid.OpenComponent<MudItem>(178);
                grid.AddComponentParameter(179, "xs", 4);
                grid.AddAttribute(180, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCard>(181);
                    item.AddComponentParameter(182, "Class", "rounded-xl components-bg");
                    item.AddAttribute(183, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardMedia>(184);
                        // The ongoing event uses its own image, distinct from the ended and
                        // coming-soon images.
                        card.AddComponentParameter(185, "Image", "images/event.png");
                        card.AddComponentParameter(186, "Height", 200);
                        card.CloseComponent();
                        card.AddMarkupContent(187, "\n            ");

                        card.OpenComponent<MudCardContent>(188);
                        card.AddAttribute(189, "ChildContent", (RenderFragment)(content =>
                        {
                            content.OpenComponent<MudText>(190);
                            content.AddComponentParameter(191, "Color", Color.Secondary);
                            content.AddComponentParameter(192, "Typo", Typo.h5);
                            content.AddAttribute(193, "ChildContent", (RenderFragment)(text => text.AddContent(194, "January Event")));
                            content.CloseComponent();
                            content.AddMarkupContent(195, "\n                ");

                            content.OpenComponent<MudChip<string>>(196);
                            content.AddComponentParameter(197, "Variant", Variant.Outlined);
                            content.AddComponentParameter(198, "Size", Size.Small);
                            content.AddComponentParameter(199, "Color", Color.Success);
                            content.AddAttribute(200, "ChildContent", (RenderFragment)(text => text.AddContent(201, "Ongoing")));
                            content.CloseComponent();
                        }));
                        card.CloseComponent();
                        card.AddMarkupContent(202, "\n            ");

                        card.OpenComponent<MudCardActions>(203);
                        card.AddAttribute(204, "ChildContent", (RenderFragment)(actions =>
                        {
                            // This is the only enabled card button. It sets no Color, so it keeps
                            // MudBlazor's default button color, styled further by the
                            // components-bg class.
                            actions.OpenComponent<MudButton>(205);
                            actions.AddComponentParameter(206, "Class", "rounded-lg components-bg");
                            actions.AddComponentParameter(207, "Variant", Variant.Filled);
                            actions.AddComponentParameter(208, "EndIcon", ChevronRightIcon);
                            actions.AddAttribute(209, "ChildContent", (RenderFragment)(text => text.AddContent(210, "View")));
                            actions.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(211, "\n    ");

                // Upcoming event
                grid.OpenComponent<MudItem>(212);
                grid.AddComponentParameter(213, "xs", 4);
                grid.AddAttribute(214, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudCard>(215);
                    item.AddComponentParameter(216, "Class", "rounded-xl components-bg");
                    item.AddAttribute(217, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardMedia>(218);
                        card.AddComponentParameter(219, "Image", "images/comingsoon.png");
                        card.AddComponentParameter(220, "Height", 200);
                        card.CloseComponent();
                        card.AddMarkupContent(221, "\n            ");

                        card.OpenComponent<MudCardContent>(222);
                        card.AddAttribute(223, "ChildContent", (RenderFragment)(content =>
                        {
                            content.OpenComponent<MudText>(224);
                            content.AddComponentParameter(225, "Color", Color.Secondary);
                            content.AddComponentParameter(226, "Typo", Typo.h5);
                            content.AddAttribute(227, "ChildContent", (RenderFragment)(text => text.AddContent(228, "February Event")));
                            content.CloseComponent();
                            content.AddMarkupContent(229, "\n                ");

                            content.OpenComponent<MudChip<string>>(230);
                            content.AddComponentParameter(231, "Variant", Variant.Outlined);
                            content.AddComponentParameter(232, "Size", Size.Small);
                            content.AddComponentParameter(233, "Color", Color.Info);
                            content.AddAttribute(234, "ChildContent", (RenderFragment)(text => text.AddContent(235, "Coming Soon!")));
                            content.CloseComponent();
                        }));
                        card.CloseComponent();
                        card.AddMarkupContent(236, "\n            ");

                        card.OpenComponent<MudCardActions>(237);
                        card.AddAttribute(238, "ChildContent", (RenderFragment)(actions =>
                        {
                            actions.OpenComponent<MudButton>(239);
                            // The button is disabled with a "Not Available" label because the
                            // event has not started.
                            actions.AddComponentParameter(240, "Disabled", true);
                            actions.AddComponentParameter(241, "Class", "rounded-lg");
                            actions.AddComponentParameter(242, "Variant", Variant.Filled);
                            actions.AddComponentParameter(243, "EndIcon", ChevronRightIcon);
                            actions.AddComponentParameter(244, "Color", Color.Primary);
                            actions.AddAttribute(245, "ChildContent", (RenderFragment)(text => text.AddContent(246, "Not Available")));
                            actions.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Blazor runs this once per component instance, after injection and parameter setting and
        /// before the first render. Leaving the page and returning creates a new instance, which
        /// calls the service again with a freshly built list.
        /// </summary>
        protected override void OnInitialized()
        {
            // Two items are passed in order. The first is a home link to "/" whose label comes
            // from the Resource class, so it follows the app's resources. The second is the
            // current page, labelled with the literal "Competitions"; its disabled flag is true
            // and its href is only "#", so it is marked as not navigable.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new BreadcrumbItem(Resource.Home, href: "/"),
            new BreadcrumbItem("Competitions", href: "#", disabled: true)
        });
        }
    }
}
