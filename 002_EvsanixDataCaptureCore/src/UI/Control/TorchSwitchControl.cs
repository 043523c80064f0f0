/*
 * Managed binding for the native SDCTorchSwitchControl. Callers can create it and assign four
 * images: torch off and torch on, each in a plain and a pressed form. Each image property is
 * write-only. Its setter forwards the UIImage's native handle through objc_msgSend to the matching
 * setter selector. The images are therefore held by the native object and cannot be read back
 * through this class.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Common.Geometry;
using UIKit;

namespace Evsanix.DataCapture.Core.UI.Control
{
    [Register("SDCTorchSwitchControl", true)]
    public sealed class TorchSwitchControl : NSObject, IControl, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static TorchSwitchControl()
        {
            // Looks up the native class once by name; ClassHandle returns this pointer for every
            // instance.
            class_ptr = Class.GetHandle("SDCTorchSwitchControl");
        }

        [Export("init")]
        public TorchSwitchControl() : base(NSObjectFlag.Empty)
        {
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected TorchSwitchControl(NSObjectFlag t) : base(t)
        {
        }

        /// <summary>
        /// Wraps an existing native instance by its handle without sending init.
        /// </summary>
        protected internal TorchSwitchControl(IntPtr handle) : base(handle)
        {
        }

        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }

        public UIImage TorchOffImage
        {
            [Export("setTorchOffImage:", ArgumentSemantic.Strong)]
            set
            {
                // A null image is sent as IntPtr.Zero, which reaches the native setter as nil.
                // ArgumentSemantic.Strong declares that the native property keeps a strong
                // reference to the image. The same pattern repeats for the other three images.
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setTorchOffImage:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public UIImage TorchOffPressedImage
        {
            [Export("setTorchOffPressedImage:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setTorchOffPressedImage:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public UIImage TorchOnImage
        {
            [Export("setTorchOnImage:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setTorchOnImage:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }

        public UIImage TorchOnPressedImage
        {
            [Export("setTorchOnPressedImage:", ArgumentSemantic.Strong)]
            set
            {
                Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setTorchOnPressedImage:"), value == null ? IntPtr.Zero : value.Handle);
            }
        }
    }
}
