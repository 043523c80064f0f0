/*
 * Managed binding for the native SDCDataCaptureOverlay that offers only init-based construction
 * and usable as an IDataCaptureOverlay.
 */
using System;
using ApiDefinition;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.UI.Overlay
{
    [Register("SDCDataCaptureOverlay", true)]
    public sealed class DataCaptureOverlay : NSObject, IDataCaptureOverlay, INativeObject, IDisposable
    {
        private static readonly IntPtr class_ptr;

        static DataCaptureOverlay()
        {
            class_ptr = Class.GetHandle("SDCDataCaptureOverlay");
        }

        [Export("init")]
        public DataCaptureOverlay() : base(NSObjectFlag.Empty)
        {
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected DataCaptureOverlay(NSObjectFlag t) : base(t)
        {
        }

        protected internal DataCaptureOverlay(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Overridden so the runtime resolves the SDCDataCaptureOverlay class looked up in the
        /// static constructor, not the class of a base type.
        /// </summary>
        public override IntPtr ClassHandle
        {
            get { return class_ptr; }
        }
    }
}
