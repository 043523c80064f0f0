/*
 * Binding for SDCRectangularViewfinder. Its size can be set three ways: with an explicit
 * SizeWithUnit, with a height and an aspect ratio, or with a width and an aspect ratio. The colors
 * are write-only setters. The size can be read back as a SizeWithUnitAndAspect object. There is no
 * public constructor, and every member sends one message straight to the native instance without
 * caching anything.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Common.Geometry;
using UIKit;

namespace Evsanix.DataCapture.Core.UI.Viewfinder
{
    [Register("SDCRectangularViewfinder", true)]
    public sealed class RectangularViewfinder : NSObject, IViewfinder, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static RectangularViewfinder()
        {
            class_ptr = Class.GetHandle("SDCRectangularViewfinder");
        }

        protected RectangularViewfinder(NSObjectFlag t) : base(t)
        {
        }

        protected internal RectangularViewfinder(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }

        [Export("setHeight:aspectRatio:")]
        public void SetHeightAndAspectRatio(FloatWithUnit height, nfloat widthToHeightAspectRatio)
        {
            // Height goes as a FloatWithUnit struct and the ratio as nfloat, both by value and
            // without validation on this side, through a helper typed for exactly that pair.
            Messaging.void_objc_msgSend_FloatWithUnit_nfloat(Handle, Selector.GetHandle("setHeight:aspectRatio:"), height, widthToHeightAspectRatio);
        }

        [Export("setSize:")]
        public void SetSize(SizeWithUnit size)
        {
            // The whole SizeWithUnit struct is passed by value through its own messaging helper,
            // in place of the ratio-based forms.
            Messaging.void_objc_msgSend_SizeWithUnit(Handle, Selector.GetHandle("setSize:"), size);
        }

        [Export("setWidth:aspectRatio:")]
        public void SetWidthAndAspectRatio(FloatWithUnit width, nfloat heightToWidthAspectRatio)
        {
            // Uses the same messaging helper signature as SetHeightAndAspectRatio, and only the
            // selector differs, so passing values to the wrong one of the two methods still
            // compiles.
            Messaging.void_objc_msgSend_FloatWithUnit_nfloat(Handle, Selector.GetHandle("setWidth:aspectRatio:"), width, heightToWidthAspectRatio);
        }

        public UIColor Color
        {
            [Export("setColor:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setColor:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public UIColor DisabledColor
        {
            [Export("setDisabledColor:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setDisabledColor:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public SizeWithUnitAndAspect SizeWithUnitAndAspect
        {
            [Export("sizeWithUnitAndAspect")]
            get
            {
                // The size setters take structs, but the size comes back as a native object
                // wrapped by GetNSObject, which gives null if the native getter returns nil.
                return Runtime.GetNSObject<SizeWithUnitAndAspect>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("sizeWithUnitAndAspect")));
            }
        }
    }
}
