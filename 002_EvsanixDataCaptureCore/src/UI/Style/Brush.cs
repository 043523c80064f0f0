/*
 * Binding for the native SDCBrush, which combines a fill color, a stroke color and a stroke width.
 * A brush can be created empty, created from those three values, or taken from the class-level
 * transparentBrush. The fill and stroke colors are fetched from the native object on every access
 * rather than cached on the managed side. The class implements NSObject only, with none of the
 * capture interfaces used by the other bindings.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;
using UIKit;

namespace Evsanix.DataCapture.Core.UI.Style
{
    [Register("SDCBrush", true)]
    public sealed class Brush : NSObject
    {
        private static readonly IntPtr class_ptr;

        static Brush()
        {
            class_ptr = Class.GetHandle("SDCBrush");
        }

        [Export("init")]
        public Brush() : base(NSObjectFlag.Empty)
        {
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected Brush(NSObjectFlag t) : base(t)
        {
        }

        protected internal Brush(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithFillColor:strokeColor:strokeWidth:")]
        public Brush(UIColor fillColor, UIColor strokeColor, nfloat strokeWidth) : base(NSObjectFlag.Empty)
        {
            // Null colors are sent as IntPtr.Zero (nil), and strokeWidth is passed by value as
            // nfloat. This matches the IntPtr_IntPtr_nfloat messaging signature of this
            // three-argument selector. The returned pointer becomes this object's handle.
            InitializeHandle(
                Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr_nfloat(
                    Handle,
                    Selector.GetHandle("initWithFillColor:strokeColor:strokeWidth:"),
                    fillColor == null ? IntPtr.Zero : fillColor.Handle,
                    strokeColor == null ? IntPtr.Zero : strokeColor.Handle,
                    strokeWidth),
                "initWithFillColor:strokeColor:strokeWidth:");
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }

        public UIColor FillColor
        {
            [Export("fillColor")]
            get
            {
                // GetNSObject reuses or creates the managed UIColor wrapper for the returned
                // handle and gives null when the native getter returns nil.
                return Runtime.GetNSObject<UIColor>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("fillColor")));
            }
        }

        public UIColor StrokeColor
        {
            [Export("strokeColor")]
            get
            {
                return Runtime.GetNSObject<UIColor>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("strokeColor")));
            }
        }

        public static Brush TransparentBrush
        {
            [Export("transparentBrush")]
            get
            {
                // Sent to class_ptr rather than Handle because transparentBrush is called on the
                // class, not an instance. Each read wraps whatever object the native side returns.
                return Runtime.GetNSObject<Brush>(Messaging.IntPtr_objc_msgSend(class_ptr, Selector.GetHandle("transparentBrush")));
            }
        }
    }
}
