using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiDefinition;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Barcode.Capture;
using Evsanix.DataCapture.Barcode.Data;
using Evsanix.DataCapture.Core.Capture;
using Evsanix.DataCapture.Core.Common.Geometry;
using Evsanix.DataCapture.Core.Data;

namespace ApiDefinition
{
    /// <summary>
    /// Generated: the typed objc_msgSend entry points this library calls, one per signature.
    /// </summary>
    static class Messaging
    {
        public static void void_objc_msgSend(IntPtr receiver, IntPtr selector) { Runtime.Send(receiver, selector); }
        public static void void_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_IntPtr_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2) { Runtime.Send(receiver, selector, arg1, arg2); }
        public static void void_objc_msgSend_IntPtr_IntPtr_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3) { Runtime.Send(receiver, selector, arg1, arg2, arg3); }
        public static void void_objc_msgSend_IntPtr_bool(IntPtr receiver, IntPtr selector, IntPtr arg1, bool arg2) { Runtime.Send(receiver, selector, arg1, arg2); }
        public static void void_objc_msgSend_bool(IntPtr receiver, IntPtr selector, bool arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_nuint(IntPtr receiver, IntPtr selector, nuint arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_nint_bool(IntPtr receiver, IntPtr selector, nint arg1, bool arg2) { Runtime.Send(receiver, selector, arg1, arg2); }
        public static void void_objc_msgSend_Double(IntPtr receiver, IntPtr selector, double arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_PointWithUnit(IntPtr receiver, IntPtr selector, PointWithUnit arg1) { Runtime.Send(receiver, selector, arg1); }
        public static IntPtr IntPtr_objc_msgSend(IntPtr receiver, IntPtr selector) { return (IntPtr)(Runtime.Send(receiver, selector) ?? IntPtr.Zero); }
        public static IntPtr IntPtr_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1) { return (IntPtr)(Runtime.Send(receiver, selector, arg1) ?? IntPtr.Zero); }
        public static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2) { return (IntPtr)(Runtime.Send(receiver, selector, arg1, arg2) ?? IntPtr.Zero); }
        public static IntPtr IntPtr_objc_msgSend_nint(IntPtr receiver, IntPtr selector, nint arg1) { return (IntPtr)(Runtime.Send(receiver, selector, arg1) ?? IntPtr.Zero); }
        public static bool bool_objc_msgSend(IntPtr receiver, IntPtr selector) { return (bool)Runtime.Send(receiver, selector); }
    }
}

namespace ObjCRuntime
{
    static class Trampolines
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

namespace Evsanix.DataCapture.Barcode.Data
{
    public enum Symbology : long
    {
        Ean13Upca = 0,
        Upce = 1,
        Ean8 = 2,
        Code39 = 3,
        Code93 = 4,
        Code128 = 5,
        Code11 = 6,
        Codabar = 7,
        InterleavedTwoOfFive = 8,
        Qr = 9,
        DataMatrix = 10,
        Pdf417 = 11,
        Aztec = 12
    }

    [Flags]
    public enum CompositeType : ulong
    {
        None = 0,
        A = 1,
        B = 2,
        C = 4
    }

    [Flags]
    public enum Checksum : ulong
    {
        None = 0,
        Mod10 = 1,
        Mod11 = 2,
        Mod16 = 4,
        Mod43 = 8,
        Mod47 = 16,
        Mod103 = 32
    }

    public sealed partial class Barcode
    {
        protected internal Barcode(IntPtr handle) : base(handle) { }

        public string Data
        {
            [Export("data")]
            get { return NSString.FromHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("data"))); }
        }
    }
}

namespace Evsanix.DataCapture.Barcode.Feedback
{
    [Register("SDCBarcodeCaptureFeedback", true)]
    public sealed class BarcodeCaptureFeedback : NSObject
    {
        protected internal BarcodeCaptureFeedback(IntPtr handle) : base(handle) { }
    }
}

namespace Evsanix.DataCapture.Barcode.Capture
{
    /// <summary>
    /// Generated from the BarcodeCaptureListener protocol.
    /// </summary>
    public interface IBarcodeCaptureListener : INativeObject, IDisposable
    {
        [Export("barcodeCapture:didScanInSession:frameData:")]
        void OnBarcodeScanned(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData);

        [Export("barcodeCapture:didUpdateSession:frameData:")]
        void OnSessionUpdated(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData);

        [Export("didStartObservingBarcodeCapture:")]
        void OnObservationStarted(BarcodeCapture barcodeCapture);

        [Export("didStopObservingBarcodeCapture:")]
        void OnObservationStopped(BarcodeCapture barcodeCapture);
    }

    public abstract partial class BarcodeCaptureListener
    {
        public abstract void OnBarcodeScanned(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData);

        public abstract void OnSessionUpdated(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData);

        public abstract void OnObservationStarted(BarcodeCapture barcodeCapture);

        public abstract void OnObservationStopped(BarcodeCapture barcodeCapture);
    }

    public sealed partial class BarcodeCapture
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCBarcodeCapture");

        public override IntPtr ClassHandle => class_ptr;

        protected BarcodeCapture(NSObjectFlag t) : base(t) { }

        protected internal BarcodeCapture(IntPtr handle) : base(handle) { }

        /// <summary>
        /// The new mode is added to the context.
        /// </summary>
        [Export("barcodeCaptureWithContext:settings:")]
        public static BarcodeCapture Create(DataCaptureContext context, BarcodeCaptureSettings settings)
        {
            return Runtime.GetNSObject<BarcodeCapture>(Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr(class_ptr, Selector.GetHandle("barcodeCaptureWithContext:settings:"), context == null ? IntPtr.Zero : context.Handle, settings.Handle));
        }

        public DataCaptureContext Context
        {
            [Export("context")]
            get { return Runtime.GetNSObject<DataCaptureContext>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("context"))); }
        }

        bool IDataCaptureMode.Enabled
        {
            [Export("isEnabled")]
            get { return Messaging.bool_objc_msgSend(Handle, Selector.GetHandle("isEnabled")); }
            set { Enabled = value; }
        }

        public Task ApplySettingsAsync(BarcodeCaptureSettings settings)
        {
            var tcs = new TaskCompletionSource<bool>();
            ApplySettings(settings, () => tcs.SetResult(true));
            return tcs.Task;
        }

        [Export("updateFromJSONString:")]
        public bool TryUpdateFromJson(string json, out string error)
        {
            var nsJson = NSString.CreateNative(json);
            error = NSString.FromHandle(Messaging.IntPtr_objc_msgSend_IntPtr(Handle, Selector.GetHandle("updateFromJSONString:"), nsJson));
            NSString.ReleaseNative(nsJson);
            return error == null;
        }
    }

    public sealed partial class BarcodeCaptureSession
    {
        protected internal BarcodeCaptureSession(IntPtr handle) : base(handle) { }

        public IList<Data.Barcode> NewlyRecognizedBarcodes
        {
            [Export("newlyRecognizedBarcodes")]
            get { return NSArray.ArrayFromHandle<Data.Barcode>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("newlyRecognizedBarcodes"))); }
        }
    }

    public sealed partial class BarcodeCaptureSettings
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCBarcodeCaptureSettings");

        public override IntPtr ClassHandle => class_ptr;

        [Export("init")]
        public BarcodeCaptureSettings() : base(NSObjectFlag.Empty)
        {
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected internal BarcodeCaptureSettings(IntPtr handle) : base(handle) { }

        [Export("settingsForSymbology:")]
        public SymbologySettings GetSymbologySettings(Symbology symbology)
        {
            return Runtime.GetNSObject<SymbologySettings>(Messaging.IntPtr_objc_msgSend_nint(Handle, Selector.GetHandle("settingsForSymbology:"), (nint)(long)symbology));
        }

        public ICollection<Symbology> EnabledSymbologies
        {
            [Export("enabledSymbologies")]
            get { return Runtime.GetNSObject<NSSet>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("enabledSymbologies"))).ToArray<NSNumber>().Select(n => (Symbology)n.Int32Value).ToList(); }
        }
    }
}

namespace Evsanix.DataCapture.Barcode.Tracking.Capture
{
    /// <summary>
    /// Generated from the BarcodeTrackingListener protocol.
    /// </summary>
    public interface IBarcodeTrackingListener : INativeObject, IDisposable
    {
        [Export("barcodeTracking:didUpdate:frameData:")]
        void OnSessionUpdated(BarcodeTracking barcodeTracking, BarcodeTrackingSession session, IFrameData frameData);

        [Export("didStartObservingBarcodeTracking:")]
        void OnObservationStarted(BarcodeTracking barcodeTracking);

        [Export("didStopObservingBarcodeTracking:")]
        void OnObservationStopped(BarcodeTracking barcodeTracking);
    }

    public abstract partial class BarcodeTrackingListener
    {
        public abstract void OnSessionUpdated(BarcodeTracking barcodeTracking, BarcodeTrackingSession session, IFrameData frameData);

        public abstract void OnObservationStarted(BarcodeTracking barcodeTracking);

        public abstract void OnObservationStopped(BarcodeTracking barcodeTracking);
    }

    public sealed partial class BarcodeTracking
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCBarcodeTracking");

        public override IntPtr ClassHandle => class_ptr;

        protected BarcodeTracking(NSObjectFlag t) : base(t) { }

        protected internal BarcodeTracking(IntPtr handle) : base(handle) { }

        [Export("barcodeTrackingWithContext:settings:")]
        public static BarcodeTracking Create(DataCaptureContext context, BarcodeTrackingSettings settings)
        {
            return Runtime.GetNSObject<BarcodeTracking>(Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr(class_ptr, Selector.GetHandle("barcodeTrackingWithContext:settings:"), context == null ? IntPtr.Zero : context.Handle, settings.Handle));
        }

        public DataCaptureContext Context
        {
            [Export("context")]
            get { return Runtime.GetNSObject<DataCaptureContext>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("context"))); }
        }

        bool IDataCaptureMode.Enabled
        {
            [Export("isEnabled")]
            get { return Messaging.bool_objc_msgSend(Handle, Selector.GetHandle("isEnabled")); }
            set { Enabled = value; }
        }

        public Task ApplySettingsAsync(BarcodeTrackingSettings settings)
        {
            var tcs = new TaskCompletionSource<bool>();
            ApplySettings(settings, () => tcs.SetResult(true));
            return tcs.Task;
        }

        [Export("updateFromJSONString:")]
        public bool TryUpdateFromJson(string json, out string error)
        {
            var nsJson = NSString.CreateNative(json);
            error = NSString.FromHandle(Messaging.IntPtr_objc_msgSend_IntPtr(Handle, Selector.GetHandle("updateFromJSONString:"), nsJson));
            NSString.ReleaseNative(nsJson);
            return error == null;
        }
    }

    public sealed partial class BarcodeTrackingSettings
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCBarcodeTrackingSettings");

        public override IntPtr ClassHandle => class_ptr;

        [Export("init")]
        public BarcodeTrackingSettings() : base(NSObjectFlag.Empty)
        {
            InitializeHandle(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("init")), "init");
        }

        protected internal BarcodeTrackingSettings(IntPtr handle) : base(handle) { }

        public ICollection<Symbology> EnabledSymbologies
        {
            [Export("enabledSymbologies")]
            get { return Runtime.GetNSObject<NSSet>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("enabledSymbologies"))).ToArray<NSNumber>().Select(n => (Symbology)n.Int32Value).ToList(); }
        }
    }
}

namespace Evsanix.DataCapture.Barcode.UI.Overlay
{
    using Evsanix.DataCapture.Core.UI;
    using Evsanix.DataCapture.Core.UI.Overlay;
    using Evsanix.DataCapture.Core.UI.Style;
    using Evsanix.DataCapture.Core.UI.Viewfinder;

    /// <summary>
    /// Generated: shows a barcode capture mode's viewfinder and codes on a data capture view.
    /// </summary>
    [Register("SDCBarcodeCaptureOverlay", true)]
    public sealed class BarcodeCaptureOverlay : NSObject, IDataCaptureOverlay
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCBarcodeCaptureOverlay");

        public override IntPtr ClassHandle => class_ptr;

        protected internal BarcodeCaptureOverlay(IntPtr handle) : base(handle) { }

        /// <summary>
        /// The overlay is added to the view.
        /// </summary>
        [Export("overlayWithBarcodeCapture:forDataCaptureView:")]
        public static BarcodeCaptureOverlay Create(BarcodeCapture barcodeCapture, DataCaptureView view)
        {
            return Runtime.GetNSObject<BarcodeCaptureOverlay>(Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr(class_ptr, Selector.GetHandle("overlayWithBarcodeCapture:forDataCaptureView:"), barcodeCapture.Handle, view == null ? IntPtr.Zero : view.Handle));
        }

        public IViewfinder Viewfinder
        {
            [Export("viewfinder")]
            get { return Runtime.GetNSObject(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("viewfinder"))) as IViewfinder; }
            [Export("setViewfinder:")]
            set { Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setViewfinder:"), value == null ? IntPtr.Zero : value.Handle); }
        }

        public Brush Brush
        {
            [Export("brush")]
            get { return Runtime.GetNSObject<Brush>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("brush"))); }
            [Export("setBrush:")]
            set { Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("setBrush:"), value == null ? IntPtr.Zero : value.Handle); }
        }
    }
}
