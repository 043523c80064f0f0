/*
 * Managed binding for the native SDCControl class that exposes only construction and the native
 * class handle.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.UI.Control
{
    [Register("SDCControl", true)]
    public sealed class Control : NSObject, IControl, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static Control()
        {
            class_ptr = Class.GetHandle("SDCControl");
        }

        [Export("init")]
        public Control() : base(NSObjectFlag.Empty)
        {
            // The base constructor runs with NSObjectFlag.Empty so that this constructor sends
            // init to Handle itself. InitializeHandle then adopts the returned pointer, and the
            // selector name is passed along for error reporting.
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected Control(NSObjectFlag t) : base(t)
        {
        }

        protected internal Control(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }
    }
}
