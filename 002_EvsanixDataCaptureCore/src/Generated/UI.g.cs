using System;
using ApiDefinition;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using UIKit;

using Evsanix.DataCapture.Core.Capture;
using Evsanix.DataCapture.Core.UI.Control;
using Evsanix.DataCapture.Core.UI.Gestures;
using Evsanix.DataCapture.Core.UI.Overlay;

namespace Evsanix.DataCapture.Core.UI.Control
{
    public interface IControl : INativeObject, IDisposable { }
}

namespace Evsanix.DataCapture.Core.UI.Overlay
{
    public interface IDataCaptureOverlay : INativeObject, IDisposable { }
}

namespace Evsanix.DataCapture.Core.UI.Gestures
{
    public interface IFocusGesture : INativeObject, IDisposable { }

    public interface IZoomGesture : INativeObject, IDisposable { }
}

namespace Evsanix.DataCapture.Core.UI.Viewfinder
{
    public interface IViewfinder : INativeObject, IDisposable { }
}

namespace Evsanix.DataCapture.Core.UI
{
    /// <summary>
    /// Generated from the DataCaptureViewListener protocol; its one method is optional.
    /// </summary>
    public interface IDataCaptureViewListener : INativeObject, IDisposable
    {
        [Export("dataCaptureView:didChangeSize:orientation:")]
        void OnSizeChanged(DataCaptureView view, CGSize size, UIInterfaceOrientation orientation) { }
    }

    /// <summary>
    /// Generated: the view that shows what a context's frame source sees, with overlays, controls
    /// and gestures on top.
    /// </summary>
    [Register("SDCDataCaptureView", true)]
    public partial class DataCaptureView : UIView
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCDataCaptureView");

        public override IntPtr ClassHandle => class_ptr;

        [Export("dataCaptureViewForContext:frame:")]
        public static DataCaptureView Create(DataCaptureContext context, CGRect frame)
        {
            var view = Runtime.GetNSObject<DataCaptureView>(Messaging.IntPtr_objc_msgSend_IntPtr_CGRect(class_ptr, Selector.GetHandle("dataCaptureViewForContext:frame:"), context == null ? IntPtr.Zero : context.Handle, frame));
            view.Frame = frame;
            return view;
        }

        public DataCaptureContext DataCaptureContext
        {
            [Export("context")]
            get { return Runtime.GetNSObject<DataCaptureContext>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("context"))); }
            [Export("setContext:")]
            set { Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setContext:"), value == null ? IntPtr.Zero : value.Handle); }
        }

        public IFocusGesture FocusGesture
        {
            [Export("focusGesture")]
            get { return Runtime.GetNSObject(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("focusGesture"))) as IFocusGesture; }
            [Export("setFocusGesture:")]
            set { Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setFocusGesture:"), value == null ? IntPtr.Zero : value.Handle); }
        }

        public IZoomGesture ZoomGesture
        {
            [Export("zoomGesture")]
            get { return Runtime.GetNSObject(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("zoomGesture"))) as IZoomGesture; }
            [Export("setZoomGesture:")]
            set { Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setZoomGesture:"), value == null ? IntPtr.Zero : value.Handle); }
        }

        public nuint OverlayCount
        {
            [Export("overlayCount")]
            get { return Messaging.nuint_objc_msgSend(Handle, Selector.GetHandle("overlayCount")); }
        }

        public nuint ControlCount
        {
            [Export("controlCount")]
            get { return Messaging.nuint_objc_msgSend(Handle, Selector.GetHandle("controlCount")); }
        }

        [Export("addOverlay:")]
        public void AddOverlay(IDataCaptureOverlay overlay)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("addOverlay:"), overlay.Handle);
        }

        [Export("removeOverlay:")]
        public void RemoveOverlay(IDataCaptureOverlay overlay)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("removeOverlay:"), overlay.Handle);
        }

        [Export("addControl:")]
        public void AddControl(IControl control)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("addControl:"), control.Handle);
        }

        [Export("removeControl:")]
        public void RemoveControl(IControl control)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("removeControl:"), control.Handle);
        }

        [Export("addListener:")]
        public void AddListener(IDataCaptureViewListener listener)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("addListener:"), listener.Handle);
        }

        [Export("removeListener:")]
        public void RemoveListener(IDataCaptureViewListener listener)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("removeListener:"), listener.Handle);
        }
    }
}
