// Stand-in for the native data capture core SDK (the library that 002_EvsanixDataCaptureCore binds):
// the context, its status and license, modes and the SDK version. It accepts no license key: every
// context is created with its license refused, and without a license it hands no frame to its modes.
using System;
using System.Collections.Generic;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.License;
using Evsanix.DataCapture.Core.Source;

namespace EvsanixNative
{
    /// <summary>The root of the native classes: alloc, init, and sending messages to other objects.</summary>
    public class SDCObject : NSObject
    {
        [Export("init")]
        public SDCObject Init() { return this; }

        public static object Send(IntPtr receiver, string selector, params object[] args)
        {
            return Runtime.Send(receiver, Selector.GetHandle(selector), args);
        }

        public static NSError Error(nint code, string description)
        {
            var userInfo = new NSMutableDictionary();
            userInfo.Add(NSError.LocalizedDescriptionKey, new NSString(description));
            return NSError.FromDomain(new NSString("SDCErrorDomain"), code, userInfo);
        }
    }

    public class SDCContextStatus : SDCObject
    {
        [Export("message")] public string Message { get; set; }
        [Export("code")] public nuint Code { get; set; }
        [Export("isValid")] public bool IsValid { get; set; }
    }

    public class SDCLicenseInfo : SDCObject
    {
        [Export("expiration")] public Expiration Expiration { get; set; }
    }

    public class SDCDataCaptureVersion : SDCObject
    {
        [Export("version")]
        public static string Version() { return typeof(SDCDataCaptureVersion).Assembly.GetName().Version.ToString(); }
    }

    /// <summary>What every mode has: its context, and whether it is enabled.</summary>
    public abstract class SDCDataCaptureMode : SDCObject
    {
        [Export("context")] public SDCDataCaptureContext Context { get; set; }
        [Export("isEnabled")] public bool IsEnabled { get; set; } = true;
        [Export("setEnabled:")] public void SetEnabled(bool enabled) { IsEnabled = enabled; }

        public abstract void ProcessFrame(IFrameData frame);
    }

    public class SDCDataCaptureContext : SDCObject, IFrameSourceListener
    {
        private static readonly string deviceId = Guid.NewGuid().ToString("N");
        private readonly List<IntPtr> listeners = new List<IntPtr>();
        private readonly List<IntPtr> frameListeners = new List<IntPtr>();
        private readonly List<SDCDataCaptureMode> modes = new List<SDCDataCaptureMode>();
        private SDCContextStatus status;
        private SDCLicenseInfo licenseInfo;
        private IntPtr frameSource;

        [Export("deviceID")]
        public static string DeviceId() { return deviceId; }

        /// <summary>No key is accepted, whatever it is: the license is refused.</summary>
        [Export("initWithLicenseKey:externalId:deviceName:")]
        public SDCDataCaptureContext Init(string licenseKey, string externalId, string deviceName)
        {
            status = new SDCContextStatus { Code = 1, IsValid = false, Message = string.IsNullOrEmpty(licenseKey) ? "License refused: no license key was given." : "License refused: this SDK accepts no license key." };
            licenseInfo = new SDCLicenseInfo { Expiration = Expiration.NotAvailable };
            return this;
        }

        [Export("frameSource")] public IntPtr FrameSource() { return frameSource; }
        [Export("licenseInfo")] public SDCLicenseInfo LicenseInfo() { return licenseInfo; }

        [Export("addListener:")]
        public void AddListener(IntPtr listener)
        {
            if (listeners.Contains(listener)) return;
            listeners.Add(listener);
            Send(listener, "didStartObservingContext:", Handle);
            Send(listener, "context:didChangeStatus:", Handle, status.Handle);
        }

        [Export("removeListener:")]
        public void RemoveListener(IntPtr listener)
        {
            if (listeners.Remove(listener)) Send(listener, "didStopObservingContext:", Handle);
        }

        [Export("addFrameListener:")]
        public void AddFrameListener(IntPtr listener) { if (!frameListeners.Contains(listener)) frameListeners.Add(listener); }

        [Export("removeFrameListener:")]
        public void RemoveFrameListener(IntPtr listener) { frameListeners.Remove(listener); }

        /// <summary>A mode belongs to one context: adding it here takes it from its old one.</summary>
        [Export("addMode:")]
        public void AddMode(SDCDataCaptureMode mode)
        {
            if (modes.Contains(mode)) return;
            if (mode.Context != null) mode.Context.RemoveMode(mode);
            modes.Add(mode);
            mode.Context = this;
            foreach (var l in listeners.ToArray()) Send(l, "context:didAddMode:", Handle, mode.Handle);
        }

        [Export("removeMode:")]
        public void RemoveMode(SDCDataCaptureMode mode)
        {
            if (!modes.Remove(mode)) return;
            mode.Context = null;
            foreach (var l in listeners.ToArray()) Send(l, "context:didRemoveMode:", Handle, mode.Handle);
        }

        [Export("removeAllModes")]
        public void RemoveAllModes() { foreach (var m in modes.ToArray()) RemoveMode(m); }

        /// <summary>The context listens to its frame source for frames.</summary>
        [Export("setFrameSource:completionHandler:")]
        public void SetFrameSource(IntPtr source, IntPtr completionHandler)
        {
            if (source != frameSource)
            {
                (Runtime.GetNSObject(frameSource) as IFrameSource)?.RemoveListener(this);
                frameSource = source;
                (Runtime.GetNSObject(frameSource) as IFrameSource)?.AddListener(this);
                foreach (var l in listeners.ToArray()) Send(l, "context:didChangeFrameSource:", Handle, source);
            }
            if (completionHandler != IntPtr.Zero) BlockLiteral.Invoke(completionHandler);
        }

        [Export("dispose")]
        public void Dispose_() { SetFrameSource(IntPtr.Zero, IntPtr.Zero); RemoveAllModes(); }

        /// <summary>Without a valid license no frame is processed: no mode and no frame listener sees it.</summary>
        public void OnFrameOutput(IFrameSource source, IFrameData frame)
        {
            if (!status.IsValid) return;
            foreach (var l in frameListeners.ToArray()) Send(l, "context:willProcessFrame:", Handle, frame.Handle);
            foreach (var m in modes.ToArray()) if (m.IsEnabled) m.ProcessFrame(frame);
            foreach (var l in frameListeners.ToArray()) Send(l, "context:didProcessFrame:", Handle, frame.Handle);
        }

        public void OnObservationStarted(IFrameSource source) { }
        public void OnObservationStopped(IFrameSource source) { }
        public void OnStateChanged(IFrameSource source, FrameSourceState state) { }
    }
}
