/*
 * Binding for SDCLaserlineViewfinder with write-only settings for its enabled color, disabled
 * color and width. It has no public constructor, so instances come from existing native handles.
 * Each setter sends one native message. Colors go as object handles, with nil for null, and the
 * width goes as a FloatWithUnit struct passed by value.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Common.Geometry;
using UIKit;

namespace Evsanix.DataCapture.Core.UI.Viewfinder
{
    [Register("SDCLaserlineViewfinder", true)]
    public sealed class LaserlineViewfinder : NSObject, IViewfinder, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static LaserlineViewfinder()
        {
            class_ptr = Class.GetHandle("SDCLaserlineViewfinder");
        }

        protected LaserlineViewfinder(NSObjectFlag t) : base(t)
        {
        }

        protected internal LaserlineViewfinder(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }

        public UIColor DisabledColor
        {
            [Export("setDisabledColor:", ArgumentSemantic.Strong)]
            set
            {
                // Null becomes nil at the native setter; the color is declared strong, so the
                // native property keeps a reference to it.
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setDisabledColor:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public UIColor EnabledColor
        {
            [Export("setEnabledColor:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setEnabledColor:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public FloatWithUnit Width
        {
            [Export("setWidth:", ArgumentSemantic.Assign)]
            set
            {
                // Declared Assign because FloatWithUnit is a value type that is copied into the
                // message, unlike the retained UIColor arguments of the color setters.
                Messaging.void_objc_msgSend_FloatWithUnit(Handle, Selector.GetHandle("setWidth:"), value);
            }
        }
    }
}
