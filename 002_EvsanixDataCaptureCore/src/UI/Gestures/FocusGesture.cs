/*
 * Managed binding for the native SDCFocusGesture that can be created with init and passed wherever
 * an IFocusGesture is expected.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.UI.Gestures
{
    [Register("SDCFocusGesture", true)]
    public sealed class FocusGesture : NSObject, IFocusGesture, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static FocusGesture()
        {
            class_ptr = Class.GetHandle("SDCFocusGesture");
        }

        [Export("init")]
        public FocusGesture() : base(NSObjectFlag.Empty)
        {
            // Sends init to the handle prepared by the NSObjectFlag.Empty base constructor;
            // InitializeHandle stores the result as this object's native handle.
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected FocusGesture(NSObjectFlag t) : base(t)
        {
        }

        protected internal FocusGesture(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }
    }
}
