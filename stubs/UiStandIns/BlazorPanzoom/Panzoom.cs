/*
 * Stand-in for BlazorPanzoom's Panzoom component (the package is not served here), with only the
 * members the KYC image dialog uses. It zooms and pans its content itself, with a CSS transform on
 * a wrapper around the content: zoom in/out by a step, to a given scale or with the wheel (in the
 * WheelMode.Custom mode the wheel is handed to OnWheel), reset, and drag to pan unless DisablePan.
 * With PanzoomOptions.Canvas the drag may start anywhere on the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorPanzoom
{
    public class Panzoom : ComponentBase
    {
        private const double Step = 0.3;
        private const double MinScale = 0.125;
        private const double MaxScale = 4;

        private double _scale = 1;
        private double _x;
        private double _y;
        private (double X, double Y)? _dragFrom;

        [Parameter] public PanzoomOptions PanzoomOptions { get; set; } = new();

        [Parameter] public WheelMode WheelMode { get; set; } = WheelMode.None;

        [Parameter] public EventCallback<CustomWheelEventArgs> OnWheel { get; set; }

        [Parameter] public RenderFragment<Panzoom> ChildContent { get; set; }

        /// <summary>
        /// The element the content marks as the one zoomed.
        /// </summary>
        public ElementReference ElementReference { get; set; }

        public Task ZoomAsync(double scale)
        {
            _scale = Math.Clamp(scale, MinScale, MaxScale);
            return Changed();
        }

        public Task ZoomInAsync() => ZoomAsync(_scale * Math.Exp(Step));

        public Task ZoomOutAsync() => ZoomAsync(_scale * Math.Exp(-Step));

        public Task ZoomWithWheelAsync(CustomWheelEventArgs args) =>
            ZoomAsync(_scale * Math.Exp((args.DeltaY < 0 ? 1 : -1) * Step / 3));

        public Task ResetAsync()
        {
            _scale = 1;
            _x = _y = 0;
            return Changed();
        }

        public ValueTask<double> GetScaleAsync() => ValueTask.FromResult(_scale);

        public Task SetOptionsAsync(PanzoomOptions options)
        {
            PanzoomOptions.DisablePan = options.DisablePan ?? PanzoomOptions.DisablePan;
            PanzoomOptions.Canvas = options.Canvas ?? PanzoomOptions.Canvas;
            return Task.CompletedTask;
        }

        private Task Changed() => InvokeAsync(StateHasChanged);

        private async Task Wheel(WheelEventArgs e)
        {
            var args = new CustomWheelEventArgs { DeltaX = e.DeltaX, DeltaY = e.DeltaY, ShiftKey = e.ShiftKey };
            if (WheelMode == WheelMode.Custom)
                await OnWheel.InvokeAsync(args);
            else if (WheelMode == WheelMode.ZoomWithWheel)
                await ZoomWithWheelAsync(args);
        }

        private void PointerDown(PointerEventArgs e)
        {
            if (PanzoomOptions.DisablePan != true)
                _dragFrom = (e.ClientX, e.ClientY);
        }

        private void PointerMove(PointerEventArgs e)
        {
            if (_dragFrom is not { } from)
                return;
            _x += (e.ClientX - from.X) / _scale;
            _y += (e.ClientY - from.Y) / _scale;
            _dragFrom = (e.ClientX, e.ClientY);
        }

        private void PointerUp(PointerEventArgs e) => _dragFrom = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var canvas = PanzoomOptions.Canvas == true;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "overflow: hidden; touch-action: none; user-select: none;" + (canvas ? " cursor: move;" : string.Empty));
            builder.AddAttribute(2, "onwheel", EventCallback.Factory.Create<WheelEventArgs>(this, Wheel));
            builder.AddEventPreventDefaultAttribute(3, "ondragstart", true);
            if (canvas)
                AddPanEvents(builder, 4);
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "panzoom-transform");
            builder.AddAttribute(10, "style", FormattableString.Invariant(
                $"display: inline-block; transform-origin: 50% 50%; transform: scale({_scale}) translate({_x}px, {_y}px);") + (canvas ? string.Empty : " cursor: move;"));
            if (!canvas)
                AddPanEvents(builder, 11);
            builder.AddContent(15, ChildContent?.Invoke(this));
            builder.CloseElement();
            builder.CloseElement();
        }

        private void AddPanEvents(RenderTreeBuilder builder, int sequence)
        {
            builder.AddAttribute(sequence, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, PointerDown));
            builder.AddAttribute(sequence + 1, "onpointermove", EventCallback.Factory.Create<PointerEventArgs>(this, PointerMove));
            builder.AddAttribute(sequence + 2, "onpointerup", EventCallback.Factory.Create<PointerEventArgs>(this, PointerUp));
            builder.AddAttribute(sequence + 3, "onpointerleave", EventCallback.Factory.Create<PointerEventArgs>(this, PointerUp));
        }
    }

    /// <summary>
    /// Stand-in for BlazorPanzoom's options: only those the KYC image dialog sets.
    /// </summary>
    public class PanzoomOptions
    {
        public bool? Canvas { get; set; }
        public bool? DisablePan { get; set; }
    }

    /// <summary>
    /// Stand-in for BlazorPanzoom's wheel modes.
    /// </summary>
    public enum WheelMode
    {
        None,
        ZoomWithWheel,
        Custom
    }

    /// <summary>
    /// Stand-in for BlazorPanzoom's wheel event given to OnWheel.
    /// </summary>
    public class CustomWheelEventArgs
    {
        public double DeltaX { get; set; }
        public double DeltaY { get; set; }
        public bool ShiftKey { get; set; }
    }
}
