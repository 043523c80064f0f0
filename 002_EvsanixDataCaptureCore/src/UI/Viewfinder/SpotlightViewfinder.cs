/*
 * Binding for SDCSpotlightViewfinder. It has the same three size-setting methods and the same
 * SizeWithUnitAndAspect readback as RectangularViewfinder. It also has write-only background,
 * enabled-border and disabled-border colors. There is no public constructor, so an instance is
 * wrapped from an existing native handle. Every member sends one message to Handle and nothing is
 * cached on the managed side, so each read of SizeWithUnitAndAspect asks the native object again.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Common.Geometry;
using UIKit;
namespace Evsanix.DataCapture.Core.UI.Viewfinder
{
    [Register("SDCSpotlightViewfinder", true)]
    public sealed class SpotlightViewfinder : NSObject, IViewfinder, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static SpotlightViewfinder()
        {
            // Resolved once by name; ClassHandle hands this pointer to the runtime for type
            // mapping.
            class_ptr = Class.GetHandle("SDCSpotlightViewfinder");
        }

        protected SpotlightViewfinder(NSObjectFlag t) : base(t)
        {
        }

        protected internal SpotlightViewfinder(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }

        [Export("setHeight:aspectRatio:")]
        public void SetHeightAndAspectRatio(FloatWithUnit height, nfloat widthToHeightAspectRatio)
        {
            // Passes the FloatWithUnit height and the nfloat ratio by value, with no range checks,
            // through the helper typed for a struct followed by an nfloat.
            Messaging.void_objc_msgSend_FloatWithUnit_nfloat(Handle, Selector.GetHandle("setHeight:aspectRatio:"), height, widthToHeightAspectRatio);
        }

        [Export("setSize:")]
        public void SetSize(SizeWithUnit size)
        {
            Messaging.void_objc_msgSend_SizeWithUnit(Handle, Selector.GetHandle("setSize:"), size);
        }

        [Export("setWidth:aspectRatio:")]
        public void SetWidthAndAspectRatio(FloatWithUnit width, nfloat heightToWidthAspectRatio)
        {
            // Same helper and argument shape as SetHeightAndAspectRatio, and only the selector
            // differs, so passing values to the wrong one of the two methods still compiles.
            Messaging.void_objc_msgSend_FloatWithUnit_nfloat(Handle, Selector.GetHandle("setWidth:aspectRatio:"), width, heightToWidthAspectRatio);
        }

        public UIColor BackgroundColor
        {
            [Export("setBackgroundColor:", ArgumentSemantic.Strong)]
            set
            {
                // A null color becomes nil; the strong semantic means the native property keeps
                // the color it receives.
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setBackgroundColor:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public UIColor DisabledBorderColor
        {
            [Export("setDisabledBorderColor:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setDisabledBorderColor:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public UIColor EnabledBorderColor
        {
            [Export("setEnabledBorderColor:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setEnabledBorderColor:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public SizeWithUnitAndAspect SizeWithUnitAndAspect
        {
            [Export("sizeWithUnitAndAspect")]
            get
            {
                // Wraps the returned native object with GetNSObject, reusing an existing managed
                // wrapper if one exists and returning null for nil.
                return Runtime.GetNSObject<SizeWithUnitAndAspect>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("sizeWithUnitAndAspect")));
            }
        }
    }
}
