/*
 * Shows a 200-pixel avatar preview and, in one case, a small warning button that removes the
 * avatar given by AvatarUri. AvatarImageSrc takes precedence over AvatarUri. When both are blank,
 * the bundled /user.png is shown. Pressing the button resets AvatarUri inside this component and
 * then raises OnAvatarCleared so the parent is told.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared
{
    public class AvatarViewer : ComponentBase
    {
        [Parameter]
        public string AvatarUri { get; set; }

        [Parameter]
        public string AvatarImageSrc { get; set; }

        [Parameter]
        public EventCallback OnAvatarCleared { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-center mb-4");
            builder.OpenComponent<MudAvatar>(2);
            builder.AddComponentParameter(3, "Style", "height: 200px; width: 200px;");
            builder.AddComponentParameter(4, "ChildContent", new RenderFragment(avatarContent =>
            {
                // Blank here means null, empty or whitespace; only when both inputs are blank does
                // the default picture appear.
                if (string.IsNullOrWhiteSpace(AvatarImageSrc) && string.IsNullOrWhiteSpace(AvatarUri))
                {
                    avatarContent.OpenComponent<MudImage>(5);
                    avatarContent.AddComponentParameter(6, "Src", "/user.png");
                    avatarContent.CloseComponent();
                }
                else
                {
                    avatarContent.OpenComponent<MudImage>(7);
                    // The ?? operator checks only for null, so a non-null but blank AvatarImageSrc
                    // is passed through as the source instead of AvatarUri.
                    avatarContent.AddComponentParameter(8, "Src", AvatarImageSrc ?? AvatarUri);
                    avatarContent.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // The remove button appears only when a URI is set and no image source is, so it never
            // shows while an AvatarImageSrc is displayed.
            if (!string.IsNullOrWhiteSpace(AvatarUri) && string.IsNullOrWhiteSpace(AvatarImageSrc))
            {
                builder.OpenComponent<MudText>(9);
                builder.AddComponentParameter(10, "Align", Align.Center);
                builder.AddComponentParameter(11, "ChildContent", new RenderFragment(textContent =>
                {
                    textContent.OpenComponent<MudFab>(12);
                    textContent.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                    {
                        // Clearing first makes the preview fall back to the default picture when
                        // the callback's re-render runs. If the parent keeps passing its old
                        // AvatarUri, its next render restores it.
                        AvatarUri = null;
                        await OnAvatarCleared.InvokeAsync();
                    }));
                    textContent.AddComponentParameter(14, "Color", Color.Warning);
                    textContent.AddComponentParameter(15, "Size", Size.Small);
                    textContent.AddComponentParameter(16, "StartIcon", Icons.Material.Filled.Remove);
                    textContent.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
