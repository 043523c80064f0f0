/*
 * Managed binding for the native SDCViewfinder that offers init-based construction and use as an
 * IViewfinder.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;
namespace Evsanix.DataCapture.Core.UI.Viewfinder
{
    [Register("SDCViewfinder", true)]
    public sealed class Viewfinder : NSObject, IViewfinder, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static Viewfinder()
        {
            class_ptr = Class.GetHandle("SDCViewfinder");
        }

        [Export("init")]
        public Viewfinder() : base(NSObjectFlag.Empty)
        {
            // The base constructor with NSObjectFlag.Empty leaves initialization to this line.
            // This line sends init to Handle, and InitializeHandle stores the result as the native
            // handle.
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected Viewfinder(NSObjectFlag t) : base(t)
        {
        }

        protected internal Viewfinder(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }
    }
}
