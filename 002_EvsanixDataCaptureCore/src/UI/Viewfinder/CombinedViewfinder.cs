/*
 * Binding for SDCCombinedViewfinder, which takes other IViewfinder instances through add and
 * remove calls. It has no public constructor, so instances come from existing native handles.
 * Adding, removing and clearing are each forwarded as a single native message. The managed side
 * keeps no list of its own, so which viewfinders are held is known only to the native object.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Common.Geometry;

namespace Evsanix.DataCapture.Core.UI.Viewfinder
{
    [Register("SDCCombinedViewfinder", true)]
    public sealed class CombinedViewfinder : NSObject, IViewfinder, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static CombinedViewfinder()
        {
            class_ptr = Class.GetHandle("SDCCombinedViewfinder");
        }

        protected CombinedViewfinder(NSObjectFlag t) : base(t)
        {
        }

        protected internal CombinedViewfinder(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }

        [Export("addViewfinder:")]
        public void AddViewfinder(IViewfinder viewfinder)
        {
            // A null viewfinder is sent as IntPtr.Zero, that is nil; nothing is checked on the
            // managed side.
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("addViewfinder:"), viewfinder == null ? IntPtr.Zero : viewfinder.Handle);
        }

        [Export("addViewfinder:withPointOfInterest:")]
        public void AddViewfinder(IViewfinder viewfinder, PointWithUnit pointOfInterest)
        {
            // Like the single-argument overload, but it also passes a PointWithUnit struct by
            // value, through a messaging helper whose signature carries that struct after the
            // object pointer.
            Messaging.void_objc_msgSend_IntPtr_PointWithUnit(Handle, Selector.GetHandle("addViewfinder:withPointOfInterest:"), viewfinder == null ? IntPtr.Zero : viewfinder.Handle, pointOfInterest);
        }

        [Export("removeAll")]
        public void RemoveAll()
        {
            Messaging.void_objc_msgSend(Handle, Selector.GetHandle("removeAll"));
        }

        [Export("removeViewfinder:")]
        public void RemoveViewfinder(IViewfinder viewfinder)
        {
            // Sends the viewfinder's handle, or nil for null; the managed side does not check
            // whether that viewfinder was ever added.
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("removeViewfinder:"), viewfinder == null ? IntPtr.Zero : viewfinder.Handle);
        }
    }
}
