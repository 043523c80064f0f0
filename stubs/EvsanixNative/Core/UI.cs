// Stand-in for the native data capture core SDK's views: the data capture view with its overlays,
// controls, listeners and gestures, and the overlay, control, gesture, viewfinder, brush and
// location selection objects that go on it. Nothing is drawn.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

using Evsanix.DataCapture.Core.Common.Geometry;

namespace EvsanixNative
{
    public class SDCDataCaptureView : SDCObject
    {
        private readonly List<IntPtr> overlays = new List<IntPtr>();
        private readonly List<IntPtr> controls = new List<IntPtr>();
        private readonly List<IntPtr> listeners = new List<IntPtr>();

        [Export("dataCaptureViewForContext:frame:")]
        public static SDCDataCaptureView Create(IntPtr context, CGRect frame) { return new SDCDataCaptureView { Context = context }; }

        [Export("context")] public IntPtr Context { get; set; }
        [Export("setContext:")] public void SetContext(IntPtr context) { Context = context; }
        [Export("focusGesture")] public IntPtr FocusGesture { get; set; }
        [Export("setFocusGesture:")] public void SetFocusGesture(IntPtr gesture) { FocusGesture = gesture; }
        [Export("zoomGesture")] public IntPtr ZoomGesture { get; set; }
        [Export("setZoomGesture:")] public void SetZoomGesture(IntPtr gesture) { ZoomGesture = gesture; }
        [Export("overlayCount")] public nuint OverlayCount() { return (nuint)overlays.Count; }
        [Export("controlCount")] public nuint ControlCount() { return (nuint)controls.Count; }

        /// <summary>An overlay or control is on a view once, however often it is added.</summary>
        [Export("addOverlay:")] public void AddOverlay(IntPtr overlay) { if (!overlays.Contains(overlay)) overlays.Add(overlay); }
        [Export("removeOverlay:")] public void RemoveOverlay(IntPtr overlay) { overlays.Remove(overlay); }
        [Export("addControl:")] public void AddControl(IntPtr control) { if (!controls.Contains(control)) controls.Add(control); }
        [Export("removeControl:")] public void RemoveControl(IntPtr control) { controls.Remove(control); }
        [Export("addListener:")] public void AddListener(IntPtr listener) { if (!listeners.Contains(listener)) listeners.Add(listener); }
        [Export("removeListener:")] public void RemoveListener(IntPtr listener) { listeners.Remove(listener); }
    }

    public class SDCDataCaptureOverlay : SDCObject { }

    public class SDCControl : SDCObject { }

    public class SDCTorchSwitchControl : SDCObject
    {
        [Export("setTorchOffImage:")] public void SetTorchOffImage(UIImage image) { TorchOffImage = image; }
        [Export("setTorchOffPressedImage:")] public void SetTorchOffPressedImage(UIImage image) { TorchOffPressedImage = image; }
        [Export("setTorchOnImage:")] public void SetTorchOnImage(UIImage image) { TorchOnImage = image; }
        [Export("setTorchOnPressedImage:")] public void SetTorchOnPressedImage(UIImage image) { TorchOnPressedImage = image; }
        public UIImage TorchOffImage, TorchOffPressedImage, TorchOnImage, TorchOnPressedImage;
    }

    public class SDCFocusGesture : SDCObject { }

    public class SDCZoomGesture : SDCObject { }

    public class SDCViewfinder : SDCObject { }

    public class SDCBrush : SDCObject
    {
        [Export("fillColor")] public UIColor FillColor { get; set; }
        [Export("strokeColor")] public UIColor StrokeColor { get; set; }
        public nfloat StrokeWidth;

        [Export("initWithFillColor:strokeColor:strokeWidth:")]
        public SDCBrush Init(UIColor fillColor, UIColor strokeColor, nfloat strokeWidth)
        {
            FillColor = fillColor;
            StrokeColor = strokeColor;
            StrokeWidth = strokeWidth;
            return this;
        }

        [Export("transparentBrush")]
        public static SDCBrush TransparentBrush() { return new SDCBrush().Init(UIColor.Clear, UIColor.Clear, 0); }
    }

    public class SDCRectangularLocationSelection : SDCObject
    {
        public NormalizedQuadrilateral Quadrilateral;

        [Export("locationSelectionWithQuadrilateral:")]
        public static SDCRectangularLocationSelection Create(NormalizedQuadrilateral quadrilateral) { return new SDCRectangularLocationSelection { Quadrilateral = quadrilateral }; }
    }
}
