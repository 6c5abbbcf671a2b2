/*
 * Shows KYC images (front, back and selfie) in a dialog with pan and zoom. On initialization it
 * parses the KycData JSON into one URL per image and picks a first image to show. Rendering then
 * adds zoom buttons, a slider and a Panzoom component wrapping an img bound to ImgSrc. The
 * rendered component is captured into _panzoom, which every zoom handler and the property setters
 * call, so they only work once the UI has rendered. The slider drives Panzoom's scale through
 * RangeValue, while button and wheel zooms read the scale back into the slider's field.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BlazorPanzoom;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Text.Json;

namespace FenvoRa.LordeLin.Shared.Dialogs
{
    public class ViewKycImageDialog : ComponentBase
    {
        /// <summary>
        /// CSS added as raw markup ahead of the dialog. It frames .panzoom-parent and sizes the
        /// .panzoom box to 400 by 400 pixels. These class names must match the ones set on the div
        /// elements in BuildRenderTree.
        /// </summary>
        private const string PanzoomStyles =
            "<style>\n.panzoom-parent {\n    position: relative;\n    box-shadow: inset 0 0 5px rgba(223, 212, 212, 0.5);\n    margin: 30px;\n    padding: 80px;\n    border: 20px solid black;\n    border-radius: 5px;\n}\n.panzoom {\n    width:  400px;\n    height:  400px;;\n    position: relative;\n}\n.panzoom img {\n    display: block;\n    padding: 20px;\n    margin: 0 auto;\n    }\n</style>\n";

        /// <summary>
        /// Set by the component reference capture during rendering; it is null until the Panzoom
        /// component has rendered.
        /// </summary>
        private Panzoom _panzoom;

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        [Parameter] public string Id { get; set; }
        /// <summary>
        /// A JSON object whose FrontImage, BackImage and Selfie entries are nested objects; only
        /// their FileUrl fields are read by LoadImagesFromData.
        /// </summary>
        [Parameter] public string KycData { get; set; }

        /// <summary>
        /// An empty string means no image of that kind was found; ViewImage and the initial choice
        /// both test with IsNullOrEmpty.
        /// </summary>
        protected string SelfieImageSrc = "";
        protected string FrontImageImageSrc = "";
        protected string BackImageImageSrc = "";
        protected string ImgSrc = "";
        /// <summary>
        /// Backing field for the slider, starting at scale 1. Handlers that read the scale back
        /// write this field directly, so they do not call ZoomAsync again through the setter.
        /// </summary>
        private double _rangeValue = 1;
        /// <summary>
        /// While true, the dialog content renders nothing and the action bar shows only Close.
        /// </summary>
        private bool _loading = true;
        /// <summary>
        /// The setter runs from the slider's ValueChanged and passes the value to Panzoom as an
        /// absolute scale.
        /// </summary>
        private double RangeValue
        {
            get => _rangeValue;
            set
            {
                _rangeValue = value;
                _panzoom.ZoomAsync(value);
            }
        }
        private bool _panEnabled = true;
        /// <summary>
        /// Setting this pushes new options to Panzoom, with panning disabled when the value is
        /// false.
        /// </summary>
        private bool PanEnabled
        {
            get => _panEnabled;
            set
            {
                _panEnabled = value;
                _panzoom.SetOptionsAsync(new PanzoomOptions
                {
                    DisablePan = !_panEnabled
                });
            }
        }

        /// <summary>
        /// Panzoom decides the size of the zoom step; the resulting scale is then read back so the
        /// slider matches it.
        /// </summary>
        private async Task OnZoomInClick(MouseEventArgs args)
        {
            await _panzoom.ZoomInAsync();
            await UpdateSlider();
        }

        private async Task OnZoomOutClick(MouseEventArgs args)
        {
            await _panzoom.ZoomOutAsync();
            await UpdateSlider();
        }

        private async Task OnResetClick(MouseEventArgs args)
        {
            await _panzoom.ResetAsync();
            await UpdateSlider();
        }

        /// <summary>
        /// The handlers are EventCallbacks bound to this component, so Blazor rerenders after they
        /// finish and the slider picks up the new Value.
        /// </summary>
        private async Task UpdateSlider()
        {
            _rangeValue = await _panzoom.GetScaleAsync();
        }

        private void Close() => MudDialog.Close(DialogResult.Ok(true));


        /// <summary>
        /// LoadImagesFromData returns an already completed task, so the await continues at once and
        /// _loading is false before the first render ends.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            await LoadImagesFromData();
            _loading = false;
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Image numbers: 1 is front, 2 is back and 3 is selfie. A missing image leaves the current
        /// ImgSrc as it is, and any other number only triggers a rerender.
        /// </summary>
        private Action<MouseEventArgs> ViewImage(int image)
        {
            switch (image)
            {
                case 1:
                    if (!string.IsNullOrEmpty(FrontImageImageSrc))
                    {
                        ImgSrc = FrontImageImageSrc;
                    }

                    break;

                case 2:
                    if (!string.IsNullOrEmpty(BackImageImageSrc))
                    {
                        ImgSrc = BackImageImageSrc;
                    }

                    break;

                case 3:
                    if (!string.IsNullOrEmpty(SelfieImageSrc))
                    {
                        ImgSrc = SelfieImageSrc;
                    }
                    break;
            }
            // Queues a rerender on the renderer's context so the img picks up the new src.
            InvokeAsync(StateHasChanged);
            return default;
        }
        /// <summary>
        /// Example: {"FrontImage":{"FileUrl":"a.jpg"},"Selfie":{"FileUrl":"b.jpg"}} gives front
        /// "a.jpg", selfie "b.jpg" and back "". Each nested value is turned back into JSON text
        /// with ToString and then parsed as a string-to-string map. If any nested field is not a
        /// string, that parse throws, and so does malformed KycData.
        /// </summary>
        private Task LoadImagesFromData()
        {
            if (!string.IsNullOrEmpty(KycData))
            {
                var kycData = JsonSerializer.Deserialize<Dictionary<string, object>>(KycData);
                if (kycData != null && kycData.ContainsKey("BackImage"))
                {
                    var backImageDetails = JsonSerializer.Deserialize<Dictionary<string, string>>(kycData["BackImage"].ToString());
                    if (backImageDetails != null && backImageDetails.ContainsKey("FileUrl"))
                    {
                        BackImageImageSrc = backImageDetails["FileUrl"];
                    }
                }
                if (kycData != null && kycData.ContainsKey("Selfie"))
                {
                    var selfieDetails = JsonSerializer.Deserialize<Dictionary<string, string>>(kycData["Selfie"].ToString());
                    if (selfieDetails != null && selfieDetails.ContainsKey("FileUrl"))
                    {
                        SelfieImageSrc = selfieDetails["FileUrl"];
                    }
                }
                if (kycData != null && kycData.ContainsKey("FrontImage"))
                {
                    var frontImageDetails = JsonSerializer.Deserialize<Dictionary<string, string>>(kycData["FrontImage"].ToString());
                    if (frontImageDetails != null && frontImageDetails.ContainsKey("FileUrl"))
                    {
                        FrontImageImageSrc = frontImageDetails["FileUrl"];
                    }
                }
                // Fallback order is front, then selfie, then back; if all three are empty, ImgSrc
                // becomes "". When KycData is empty, ImgSrc keeps its initial "".
                ImgSrc = !string.IsNullOrEmpty(FrontImageImageSrc) ? FrontImageImageSrc
                    : !string.IsNullOrEmpty(SelfieImageSrc) ? SelfieImageSrc
                    : BackImageImageSrc;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// With WheelMode.Custom, wheel events come here instead of being handled by Panzoom
        /// itself. Only Shift plus wheel zooms; a plain wheel is ignored.
        /// </summary>
        private async Task OnWheel(CustomWheelEventArgs args)
        {
            if (!args.ShiftKey)
            {
                return;
            }

            await _panzoom.ZoomWithWheelAsync(args);

            // Brings the slider field in line with the scale the wheel produced.
            _rangeValue = await _panzoom.GetScaleAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, PanzoomStyles);
            builder.OpenComponent<MudBlazor.MudDialog>(1);
            builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
            {
                // An early return leaves the content empty, so no Panzoom is captured while
                // loading.
                if (_loading)
                {
                    return;
                }

                content.OpenComponent<MudPaper>(3);
                content.AddAttribute(4, "Elevation", 2);
                content.AddAttribute(5, "Rounded", "true");
                content.AddAttribute(6, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudGrid>(7);
                    paper.AddAttribute(8, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(9);
                        grid.AddAttribute(10, "xs", 12);
                        grid.AddAttribute(11, "sm", 4);
                        grid.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudButton>(13);
                            item.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnZoomInClick));
                            item.AddAttribute(15, "Color", Color.Primary);
                            item.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, "Zoom in")));
                            item.CloseComponent();

                            item.OpenComponent<MudButton>(18);
                            item.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnZoomOutClick));
                            item.AddAttribute(20, "Color", Color.Primary);
                            item.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, "Zoom out")));
                            item.CloseComponent();

                            item.OpenComponent<MudButton>(23);
                            item.AddAttribute(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnResetClick));
                            item.AddAttribute(25, "Color", Color.Primary);
                            item.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, "Reset")));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(28);
                        grid.AddAttribute(29, "xs", 12);
                        grid.AddAttribute(30, "sm", 4);
                        grid.AddAttribute(31, "ChildContent", (RenderFragment)(item =>
                        {
                            // The slider runs from 0.1 to 4.0 in steps of 0.1. Immediate updates
                            // the value while dragging, so the zoom follows the thumb.
                            item.OpenComponent<MudSlider<double>>(32);
                            item.AddAttribute(33, "TickMarks", true);
                            item.AddAttribute(34, "TicksPlacement", "TicksPlacement.On");
                            item.AddAttribute(35, "Min", 0.1);
                            item.AddAttribute(36, "Max", 4.0);
                            item.AddAttribute(37, "Step", 0.1);
                            item.AddAttribute(38, "Immediate", true);
                            item.AddAttribute(39, "Value", RangeValue);
                            // Writing through the property rather than the field is what sends the
                            // zoom to Panzoom.
                            item.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<double>(this, (double value) => RangeValue = value));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }));
                    paper.CloseComponent();
                }));
                content.CloseComponent();

                content.OpenElement(41, "div");
                content.AddAttribute(42, "class", "panzoom-parent");
                content.OpenComponent<Panzoom>(43);
                content.AddAttribute(44, "PanzoomOptions", new PanzoomOptions { Canvas = true });
                content.AddAttribute(45, "WheelMode", WheelMode.Custom);
                content.AddAttribute(46, "OnWheel", EventCallback.Factory.Create<CustomWheelEventArgs>(this, OnWheel));
                // Panzoom passes itself as the context. The captured reference to the inner div
                // gives it the element to transform.
                content.AddAttribute(47, "ChildContent", (RenderFragment<Panzoom>)(context => panzoomContent =>
                {
                    panzoomContent.OpenElement(48, "div");
                    panzoomContent.AddAttribute(49, "class", "panzoom");
                    panzoomContent.AddElementReferenceCapture(50, reference => context.ElementReference = reference);
                    panzoomContent.OpenElement(51, "img");
                    panzoomContent.AddAttribute(52, "style", "width: 100%; height: 100%;");
                    panzoomContent.AddAttribute(53, "src", ImgSrc);
                    panzoomContent.AddAttribute(54, "alt", "image");
                    panzoomContent.CloseElement();
                    panzoomContent.CloseElement();
                }));
                // Stores the rendered Panzoom component for the zoom handlers and property
                // setters.
                content.AddComponentReferenceCapture(55, component => _panzoom = (Panzoom)component);
                content.CloseComponent();
                content.CloseElement();
            }));
            builder.AddAttribute(56, "DialogActions", (RenderFragment)(actions =>
            {
                // The three view buttons appear only after loading; Close is always shown.
                if (!_loading)
                {
                    actions.OpenComponent<MudButton>(57);
                    // The lambda discards ViewImage's return value; the number picks the image per
                    // ViewImage's switch.
                    actions.AddAttribute(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewImage(3)));
                    actions.AddAttribute(59, "Color", Color.Primary);
                    actions.AddAttribute(60, "ChildContent", (RenderFragment)(text => text.AddContent(61, "View Selfie")));
                    actions.CloseComponent();

                    actions.OpenComponent<MudButton>(62);
                    actions.AddAttribute(63, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewImage(1)));
                    actions.AddAttribute(64, "Color", Color.Primary);
                    actions.AddAttribute(65, "ChildContent", (RenderFragment)(text => text.AddContent(66, "View Front")));
                    actions.CloseComponent();

                    actions.OpenComponent<MudButton>(67);
                    actions.AddAttribute(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewImage(2)));
                    actions.AddAttribute(69, "Color", Color.Primary);
                    actions.AddAttribute(70, "ChildContent", (RenderFragment)(text => text.AddContent(71, "View Back")));
                    actions.CloseComponent();
                }

                actions.OpenComponent<MudButton>(72);
                actions.AddAttribute(73, "Color", Color.Primary);
                // Close returns Ok(true) whichever image was viewed.
                actions.AddAttribute(74, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
                actions.AddAttribute(75, "ChildContent", (RenderFragment)(text => text.AddContent(76, "Close")));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
