/*
 * Shows a single sound toggle button, only on extra-small screens. MudHidden with the SmAndUp
 * breakpoint hides its content from the small breakpoint upward. The button reads and writes
 * AppStateManager.PlayAudio, which is shared app state. When the flag is true, the button shows a
 * secondary-coloured stop icon with a "Stop" tooltip. When it is false, it shows an info-coloured
 * play icon with a "Play" tooltip.
 */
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

        /// <summary>
        /// This only stores the new value. The callback's receiver is this component, so it
        /// re-renders afterwards and reads PlayAudio again for the icon and the tooltip.
        /// </summary>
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
                    // Three of the grid's twelve columns, so the button cell takes a quarter of
                    // the row.
                    grid.AddComponentParameter(7, "xs", 3);
                    grid.AddAttribute(8, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<MudToggleIconButton>(9);
                        item.AddComponentParameter(10, "Toggled", AppStateManager.PlayAudio);
                        item.AddComponentParameter(11, "ToggledChanged", EventCallback.Factory.Create<bool>(this, OnSoundToggledChanged));
                        item.AddComponentParameter(12, "Icon", Icons.Material.Outlined.PlayCircle);
                        item.AddComponentParameter(13, "Color", Color.Info);
                        // The tooltip is a plain HTML attribute computed on each render, so it
                        // follows the flag only as this component re-renders.
                        item.AddAttribute(14, "title", AppStateManager.PlayAudio ? Resource.Stop : Resource.Play);
                        item.AddComponentParameter(15, "ToggledIcon", Icons.Material.Outlined.StopCircle);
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
