/*
 * Binding for SDCSwipeToZoom with no public constructor, so managed code gets instances only by
 * wrapping an existing native handle. An instance can be used wherever an IZoomGesture is
 * expected.
 */
using System;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.UI.Gestures
{
    [Register("SDCSwipeToZoom", true)]
    public sealed class SwipeToZoom : NSObject, IZoomGesture, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static SwipeToZoom()
        {
            class_ptr = Class.GetHandle("SDCSwipeToZoom");
        }

        protected SwipeToZoom(NSObjectFlag t) : base(t)
        {
        }

        protected internal SwipeToZoom(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }
    }
}
