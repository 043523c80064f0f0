/*
 * Managed binding for the native SDCZoomGesture that can be created with init and used wherever an
 * IZoomGesture is expected.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.UI.Gestures
{
    [Register("SDCZoomGesture", true)]
    public sealed class ZoomGesture : NSObject, IZoomGesture, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static ZoomGesture()
        {
            // Resolves the native class by name once per process; ClassHandle reports it so the
            // runtime maps this type to that class.
            class_ptr = Class.GetHandle("SDCZoomGesture");
        }

        [Export("init")]
        public ZoomGesture() : base(NSObjectFlag.Empty)
        {
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected ZoomGesture(NSObjectFlag t) : base(t)
        {
        }

        protected internal ZoomGesture(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }
    }
}
