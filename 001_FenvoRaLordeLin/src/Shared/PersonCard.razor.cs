/*
 * The signed-in person at the head of the account menu: avatar, full name and job title.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    /// <summary>
    /// Draws a flat MudCard (Elevation 0) whose header pairs an avatar image with the name above
    /// the job title. All four values come from the parent as parameters.
    /// </summary>
    public class PersonCard : ComponentBase
    {
        [Parameter] public string FullName { get; set; }

        /// <summary>
        /// A null, empty or blank value falls back to /user.png.
        /// </summary>
        [Parameter] public string AvatarUri { get; set; }

        [Parameter] public string JobTitle { get; set; }

        /// <summary>
        /// CSS classes passed straight on to the MudCard.
        /// </summary>
        [Parameter] public string Class { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Class", Class);
            // ChildContent, CardHeaderAvatar and CardHeaderContent are MudBlazor slot parameters.
            // Each one is a RenderFragment lambda that writes into its own builder, and the
            // sequence numbers keep rising across the nested lambdas.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(4);
                card.AddAttribute(5, "CardHeaderAvatar", (RenderFragment)(avatar =>
                {
                    avatar.OpenComponent<MudAvatar>(6);
                    avatar.AddAttribute(7, "ChildContent", (RenderFragment)(image =>
                    {
                        image.OpenComponent<MudImage>(8);
                        // For example, an AvatarUri of "  " gives /user.png, while
                        // "/avatars/7.png" is used as is.
                        image.AddAttribute(9, "Src", string.IsNullOrWhiteSpace(AvatarUri) ? "/user.png" : AvatarUri);
                        image.CloseComponent();
                    }));
                    avatar.CloseComponent();
                }));
                card.AddAttribute(10, "CardHeaderContent", (RenderFragment)(content =>
                {
                    // The name comes first in body2 type, and the job title follows in the smaller
                    // caption type.
                    content.OpenComponent<MudText>(11);
                    content.AddAttribute(12, "Typo", Typo.body2);
                    content.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, FullName)));
                    content.CloseComponent();
                    content.OpenComponent<MudText>(15);
                    content.AddAttribute(16, "Typo", Typo.caption);
                    content.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, JobTitle)));
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
