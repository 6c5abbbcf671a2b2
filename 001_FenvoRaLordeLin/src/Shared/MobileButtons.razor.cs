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

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudHidden>(0);
            __builder.AddComponentParameter(1, "Breakpoint", Breakpoint.SmAndUp);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudGrid>(3);
                __builder2.AddComponentParameter(4, "Spacing", 0);
                __builder2.AddAttribute(5, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<MudItem>(6);
                    __builder3.AddComponentParameter(7, "xs", 3);
                    __builder3.AddAttribute(8, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudToggleIconButton>(9);
                        __builder4.AddComponentParameter(10, "Toggled", AppStateManager.PlayAudio);
                        __builder4.AddComponentParameter(11, "ToggledChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>(this, OnSoundToggledChanged));
                        __builder4.AddComponentParameter(12, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M12,2C6.48,2,2,6.48,2,12s4.48,10,10,10s10-4.48,10-10S17.52,2,12,2z M12,20c-4.41,0-8-3.59-8-8s3.59-8,8-8s8,3.59,8,8 S16.41,20,12,20z M9.5,16.5l7-4.5l-7-4.5V16.5z\"/></g>");
                        __builder4.AddComponentParameter(13, "Color", Color.Info);
                        __builder4.AddAttribute(14, "title", AppStateManager.PlayAudio ? Resource.Stop : Resource.Play);
                        __builder4.AddComponentParameter(15, "ToggledIcon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M12,2C6.48,2,2,6.48,2,12c0,5.52,4.48,10,10,10s10-4.48,10-10C22,6.48,17.52,2,12,2z M12,20c-4.42,0-8-3.58-8-8s3.58-8,8-8 s8,3.58,8,8S16.42,20,12,20z M16,16H8V8h8V16z\"/>");
                        __builder4.AddComponentParameter(16, "ToggledColor", Color.Secondary);
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
