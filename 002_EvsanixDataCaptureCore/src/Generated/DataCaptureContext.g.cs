using System;
using System.Threading.Tasks;
using ApiDefinition;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Common;
using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.License;
using Evsanix.DataCapture.Core.Source;

namespace Evsanix.DataCapture.Core.Capture
{
    /// <summary>
    /// Generated from the DataCaptureContext definition.
    /// </summary>
    [Register("SDCDataCaptureContext", true)]
    public partial class DataCaptureContext : NSObject
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCDataCaptureContext");

        public override IntPtr ClassHandle => class_ptr;

        protected DataCaptureContext(NSObjectFlag t) : base(t) { }

        protected internal DataCaptureContext(IntPtr handle) : base(handle) { }

        [Export("initWithLicenseKey:externalId:deviceName:")]
        internal DataCaptureContext(string licenseKey, string externalId, string deviceName) : base(NSObjectFlag.Empty)
        {
            var nsLicenseKey = NSString.CreateNative(licenseKey);
            var nsExternalId = NSString.CreateNative(externalId);
            var nsDeviceName = NSString.CreateNative(deviceName);
            InitializeHandle(Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr(Handle, Selector.GetHandle("initWithLicenseKey:externalId:deviceName:"), nsLicenseKey, nsExternalId, nsDeviceName), "initWithLicenseKey:externalId:deviceName:");
            NSString.ReleaseNative(nsLicenseKey);
            NSString.ReleaseNative(nsExternalId);
            NSString.ReleaseNative(nsDeviceName);
        }

        public static string DeviceId
        {
            [Export("deviceID")]
            get { return NSString.FromHandle(Messaging.IntPtr_objc_msgSend(class_ptr, Selector.GetHandle("deviceID"))); }
        }

        public IFrameSource FrameSource
        {
            [Export("frameSource")]
            get { return Runtime.GetNSObject(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("frameSource"))) as IFrameSource; }
        }

        public LicenseInfo LicenseInfo
        {
            [Export("licenseInfo")]
            get { return Runtime.GetNSObject<LicenseInfo>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("licenseInfo"))); }
        }

        [Export("addFrameListener:")]
        public void AddFrameListener(IDataCaptureContextFrameListener listener)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("addFrameListener:"), listener.Handle);
        }

        [Export("addListener:")]
        public void AddListener(IDataCaptureContextListener listener)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("addListener:"), listener.Handle);
        }

        [Export("addMode:")]
        public void AddMode(IDataCaptureMode mode)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("addMode:"), mode.Handle);
        }

        [Export("dispose")]
        public void Release()
        {
            Messaging.void_objc_msgSend(Handle, Selector.GetHandle("dispose"));
        }

        [Export("removeAllModes")]
        public void RemoveAllModes()
        {
            Messaging.void_objc_msgSend(Handle, Selector.GetHandle("removeAllModes"));
        }

        [Export("removeFrameListener:")]
        public void RemoveFrameListener(IDataCaptureContextFrameListener listener)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("removeFrameListener:"), listener.Handle);
        }

        [Export("removeListener:")]
        public void RemoveListener(IDataCaptureContextListener listener)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("removeListener:"), listener.Handle);
        }

        [Export("removeMode:")]
        public void RemoveMode(IDataCaptureMode mode)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("removeMode:"), mode.Handle);
        }

        [Export("setFrameSource:completionHandler:")]
        internal unsafe void SetFrameSource(IFrameSource frameSource, Action completionHandler)
        {
            BlockLiteral* block_ptr_completionHandler = null;
            BlockLiteral block_completionHandler;
            if (completionHandler != null)
            {
                block_completionHandler = new BlockLiteral();
                block_ptr_completionHandler = &block_completionHandler;
                block_completionHandler.SetupBlockUnsafe(Trampolines.SDAction.Handler, completionHandler);
            }

            Messaging.void_objc_msgSend_IntPtr_IntPtr(Handle, Selector.GetHandle("setFrameSource:completionHandler:"), frameSource == null ? IntPtr.Zero : ((INativeObject)frameSource).Handle, (IntPtr)block_ptr_completionHandler);

            if (block_ptr_completionHandler != null)
            {
                block_ptr_completionHandler->CleanupBlock();
            }
        }

        public Task SetFrameSourceAsync(IFrameSource frameSource)
        {
            var tcs = new TaskCompletionSource<bool>();
            SetFrameSource(frameSource, () => tcs.SetResult(true));
            return tcs.Task;
        }
    }

    public sealed partial class DataCaptureContextBuilder
    {
        public DataCaptureContext Build()
        {
            return new DataCaptureContext(licenseKey, externalId, deviceName);
        }
    }

    [Register("SDCDataCaptureVersion", true)]
    public partial class DataCaptureVersion : NSObject
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCDataCaptureVersion");

        public override IntPtr ClassHandle => class_ptr;

        protected internal DataCaptureVersion(IntPtr handle) : base(handle) { }

        public static string Version
        {
            [Export("version")]
            get { return NSString.FromHandle(Messaging.IntPtr_objc_msgSend(class_ptr, Selector.GetHandle("version"))); }
        }
    }

    /// <summary>
    /// Generated from the DataCaptureContextListener protocol.
    /// </summary>
    public interface IDataCaptureContextListener : INativeObject, IDisposable
    {
        [Export("context:didChangeFrameSource:")]
        void OnFrameSourceChanged(DataCaptureContext context, IFrameSource frameSource);

        [Export("context:didAddMode:")]
        void OnModeAdded(DataCaptureContext context, IDataCaptureMode mode);

        [Export("context:didRemoveMode:")]
        void OnModeRemoved(DataCaptureContext context, IDataCaptureMode mode);

        [Export("didStartObservingContext:")]
        void OnObservationStarted(DataCaptureContext context);

        [Export("didStopObservingContext:")]
        void OnObservationStopped(DataCaptureContext context);

        [Export("context:didChangeStatus:")]
        void OnStatusChanged(DataCaptureContext context, ContextStatus newStatus);
    }

    /// <summary>
    /// Generated from the DataCaptureContextFrameListener protocol.
    /// </summary>
    public interface IDataCaptureContextFrameListener : INativeObject, IDisposable
    {
        [Export("context:willProcessFrame:")]
        void OnFrameProcessingStarted(DataCaptureContext context, IFrameData frameData);

        [Export("context:didProcessFrame:")]
        void OnFrameProcessingFinished(DataCaptureContext context, IFrameData frameData);
    }

    /// <summary>
    /// Generated from the DataCaptureMode protocol.
    /// </summary>
    public interface IDataCaptureMode : INativeObject, IDisposable
    {
        [Export("context")]
        DataCaptureContext Context { get; }

        [Export("enabled")]
        bool Enabled { get; set; }
    }
}

namespace Evsanix.DataCapture.Core.Component
{
    /// <summary>
    /// Generated from the DataCaptureComponent protocol.
    /// </summary>
    public interface IDataCaptureComponent : INativeObject, IDisposable
    {
        [Export("componentId")]
        string ComponentId { get; }
    }
}

namespace Evsanix.DataCapture.Core.Data
{
    using Evsanix.DataCapture.Core.Common.Graphics;

    /// <summary>
    /// Generated from the FrameData protocol.
    /// </summary>
    public interface IFrameData : INativeObject, IDisposable
    {
        [Export("imageBuffers")]
        ImageBuffer[] ImageBuffers { get; }
    }
}

namespace Evsanix.DataCapture.Core.Json
{
}

namespace Evsanix.DataCapture.Core.Serialization
{
}

namespace ObjCRuntime
{
    /// <summary>
    /// Generated: the trampolines that let native code call the managed delegates of blocks.
    /// </summary>
    static partial class Trampolines
    {
        internal delegate void DAction(IntPtr block);

        internal static class SDAction
        {
            internal static readonly DAction Handler = Invoke;

            static void Invoke(IntPtr block)
            {
                var del = BlockLiteral.GetTarget<Action>(block);
                if (del != null)
                {
                    del();
                }
            }
        }
    }
}
