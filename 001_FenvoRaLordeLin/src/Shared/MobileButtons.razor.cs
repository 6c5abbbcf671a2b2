using FenvoRa.LordeLin.Contracts.Managers;
using FenvoRa.LordeLin.Contracts.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using FenvoRa.AppResources;

namespace FenvoRa.LordeLin.Shared
{
    public class MobileButtons : ComponentBase
    {
        [Inject] private INavigationService NavigationService { get; set; }
        [Inject] private IAppStateManager AppStateManager { get; set; }

        void OnSoundToggledChanged(bool toggled)
        {
            AppStateManager.PlayAudio = toggled;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudHidden>(0);
            builder.AddComponentParameter(1, "Breakpoint", Breakpoint.SmAndUp);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)((hidden) => {
                hidden.OpenComponent<MudGrid>(3);
                hidden.AddComponentParameter(4, "Spacing", 0);
                hidden.AddAttribute(5, "ChildContent", (RenderFragment)((grid) => {
                    grid.OpenComponent<MudItem>(6);
                    grid.AddComponentParameter(7, "xs", 3);
                    grid.AddAttribute(8, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<MudToggleIconButton>(9);
                        item.AddComponentParameter(10, "Toggled", AppStateManager.PlayAudio);
                        item.AddComponentParameter(11, "ToggledChanged", EventCallback.Factory.Create<bool>(this, OnSoundToggledChanged));
                        item.AddComponentParameter(12, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M12,2C6.48,2,2,6.48,2,12s4.48,10,10,10s10-4.48,10-10S17.52,2,12,2z M12,20c-4.41,0-8-3.59-8-8s3.59-8,8-8s8,3.59,8,8 S16.41,20,12,20z M9.5,16.5l7-4.5l-7-4.5V16.5z\"/></g>");
                        item.AddComponentParameter(13, "Color", Color.Info);
                        item.AddAttribute(14, "title", AppStateManager.PlayAudio ? Resource.Stop : Resource.Play);
                        item.AddComponentParameter(15, "ToggledIcon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M12,2C6.48,2,2,6.48,2,12c0,5.52,4.48,10,10,10s10-4.48,10-10C22,6.48,17.52,2,12,2z M12,20c-4.42,0-8-3.58-8-8s3.58-8,8-8 s8,3.58,8,8S16.42,20,12,20z M16,16H8V8h8V16z\"/>");
                        item.AddComponentParameter(16, "ToggledColor", Color.Secondary);
                        item.CloseComponent();
                    }
                    ));
                    grid.CloseComponent();
                }
                ));
                hidden.CloseComponent();
            }
            ));
            builder.CloseComponent();
        }
    }
}
