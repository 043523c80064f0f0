/*
 * Binding for SDCTapToFocus with no public constructor, so instances come only from wrapping an
 * existing native handle. An instance can be used wherever an IFocusGesture is expected.
 */
using System;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.UI.Gestures
{
    [Register("SDCTapToFocus", true)]
    public sealed class TapToFocus : NSObject, IFocusGesture, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static TapToFocus()
        {
            class_ptr = Class.GetHandle("SDCTapToFocus");
        }

        protected TapToFocus(NSObjectFlag t) : base(t)
        {
        }

        protected internal TapToFocus(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }
    }
}
