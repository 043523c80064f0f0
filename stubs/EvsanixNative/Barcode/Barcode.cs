// Stand-in for the native barcode SDK (the library that 003_EvsanixDataCaptureBarcode binds): barcode
// capture and tracking modes with their listeners, settings, symbology settings, sessions and overlay.
// It has no decoder: a mode is only handed frames by a licensed context, and no license is accepted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Common.Geometry;
using Evsanix.DataCapture.Core.Data;

namespace EvsanixNative
{
    /// <summary>What capture and tracking share: listeners, settings, and JSON updates.</summary>
    public abstract class SDCBarcodeMode : SDCDataCaptureMode
    {
        protected readonly List<IntPtr> listeners = new List<IntPtr>();
        public SDCBarcodeCaptureSettings Settings;
        public IntPtr Feedback;
        public PointWithUnit PointOfInterest;

        protected abstract string StartedSelector { get; }
        protected abstract string StoppedSelector { get; }

        protected T Init<T>(SDCDataCaptureContext context, SDCBarcodeCaptureSettings settings) where T : SDCBarcodeMode
        {
            Settings = settings;
            context?.AddMode(this);
            return (T)this;
        }

        [Export("addListener:")]
        public void AddListener(IntPtr listener)
        {
            if (listeners.Contains(listener)) return;
            listeners.Add(listener);
            Send(listener, StartedSelector, Handle);
        }

        [Export("removeListener:")]
        public void RemoveListener(IntPtr listener)
        {
            if (listeners.Remove(listener)) Send(listener, StoppedSelector, Handle);
        }

        [Export("applySettings:completionHandler:")]
        public void ApplySettings(SDCBarcodeCaptureSettings settings, IntPtr completionHandler)
        {
            Settings = settings;
            if (completionHandler != IntPtr.Zero) BlockLiteral.Invoke(completionHandler);
        }

        [Export("setFeedback:")] public void SetFeedback(IntPtr feedback) { Feedback = feedback; }
        [Export("setPointOfInterest:")] public void SetPointOfInterest(PointWithUnit point) { PointOfInterest = point; }

        /// <summary>Takes "enabled" from a JSON object; returns the error message, or null.</summary>
        [Export("updateFromJSONString:")]
        public string UpdateFromJson(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object) return "The JSON is not an object.";
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Name != "enabled") return "Unknown key '" + p.Name + "'.";
                    if (p.Value.ValueKind != JsonValueKind.True && p.Value.ValueKind != JsonValueKind.False) return "Bad value for 'enabled': " + p.Value.GetRawText() + ".";
                }
                if (doc.RootElement.TryGetProperty("enabled", out var enabled)) IsEnabled = enabled.GetBoolean();
                return null;
            }
            catch (JsonException e)
            {
                return "Invalid JSON: " + e.Message;
            }
        }
    }

    public class SDCBarcodeCapture : SDCBarcodeMode
    {
        protected override string StartedSelector => "didStartObservingBarcodeCapture:";
        protected override string StoppedSelector => "didStopObservingBarcodeCapture:";

        [Export("barcodeCaptureWithContext:settings:")]
        public static SDCBarcodeCapture Create(SDCDataCaptureContext context, SDCBarcodeCaptureSettings settings) { return new SDCBarcodeCapture().Init<SDCBarcodeCapture>(context, settings); }

        /// <summary>Without a decoder no code is recognized, so a frame only updates the session.</summary>
        public override void ProcessFrame(IFrameData frame)
        {
            var session = new SDCBarcodeCaptureSession();
            foreach (var l in listeners.ToArray()) Send(l, "barcodeCapture:didUpdateSession:frameData:", Handle, session.Handle, frame.Handle);
        }
    }

    public class SDCBarcodeTracking : SDCBarcodeMode
    {
        protected override string StartedSelector => "didStartObservingBarcodeTracking:";
        protected override string StoppedSelector => "didStopObservingBarcodeTracking:";

        [Export("barcodeTrackingWithContext:settings:")]
        public static SDCBarcodeTracking Create(SDCDataCaptureContext context, SDCBarcodeCaptureSettings settings) { return new SDCBarcodeTracking().Init<SDCBarcodeTracking>(context, settings); }

        public override void ProcessFrame(IFrameData frame)
        {
            var session = new SDCBarcodeTrackingSession();
            foreach (var l in listeners.ToArray()) Send(l, "barcodeTracking:didUpdate:frameData:", Handle, session.Handle, frame.Handle);
        }
    }

    public class SDCBarcodeCaptureSession : SDCObject
    {
        private readonly List<SDCBarcode> newlyRecognized = new List<SDCBarcode>();

        [Export("newlyRecognizedBarcodes")] public NSArray NewlyRecognizedBarcodes() { return new NSArray(newlyRecognized.ToArray()); }
        [Export("reset")] public void Reset() { newlyRecognized.Clear(); }
    }

    public class SDCBarcodeTrackingSession : SDCObject { }

    public class SDCBarcode : SDCObject
    {
        [Export("data")] public string Data { get; set; }
    }

    /// <summary>Which symbologies are enabled is held by each symbology's settings.</summary>
    public class SDCBarcodeCaptureSettings : SDCObject
    {
        private readonly Dictionary<nint, SDCSymbologySettings> symbologies = new Dictionary<nint, SDCSymbologySettings>();
        private readonly Dictionary<string, NSObject> properties = new Dictionary<string, NSObject>();
        public nuint EnabledCompositeTypes;
        public double CodeDuplicateFilter;
        public IntPtr LocationSelection;

        [Export("settingsForSymbology:")]
        public SDCSymbologySettings SettingsForSymbology(nint symbology)
        {
            if (!symbologies.TryGetValue(symbology, out var s)) symbologies[symbology] = s = new SDCSymbologySettings();
            return s;
        }

        [Export("setSymbology:enabled:")] public void SetSymbologyEnabled(nint symbology, bool enabled) { SettingsForSymbology(symbology).Enabled = enabled; }

        [Export("enableSymbologies:")]
        public void EnableSymbologies(NSSet symbologies) { foreach (var n in symbologies.ToArray<NSNumber>()) SetSymbologyEnabled(n.Int32Value, true); }

        [Export("enabledSymbologies")]
        public NSSet EnabledSymbologies() { return new NSSet(symbologies.Where(s => s.Value.Enabled).OrderBy(s => s.Key).Select(s => (NSObject)new NSNumber((int)s.Key)).ToArray()); }

        [Export("enableSymbologiesForCompositeTypes:")] public void EnableCompositeTypes(nuint types) { EnabledCompositeTypes |= types; }
        [Export("setEnabledCompositeTypes:")] public void SetEnabledCompositeTypes(nuint types) { EnabledCompositeTypes = types; }
        [Export("setCodeDuplicateFilter:")] public void SetCodeDuplicateFilter(double seconds) { CodeDuplicateFilter = seconds; }
        [Export("setLocationSelection:")] public void SetLocationSelection(IntPtr selection) { LocationSelection = selection; }
        [Export("setValue:forProperty:")] public void SetValue(NSObject value, string name) { properties[name] = value; }
    }

    public class SDCBarcodeTrackingSettings : SDCBarcodeCaptureSettings { }

    public class SDCSymbologySettings : SDCObject
    {
        private readonly HashSet<string> extensions = new HashSet<string>();
        public bool Enabled, ColorInvertedEnabled;
        public nuint Checksums;
        public short[] ActiveSymbolCounts;

        [Export("setEnabled:")] public void SetEnabled(bool enabled) { Enabled = enabled; }
        [Export("setColorInvertedEnabled:")] public void SetColorInvertedEnabled(bool enabled) { ColorInvertedEnabled = enabled; }
        [Export("setChecksums:")] public void SetChecksums(nuint checksums) { Checksums = checksums; }
        [Export("setActiveSymbolCounts:")] public void SetActiveSymbolCounts(NSSet counts) { ActiveSymbolCounts = counts?.ToArray<NSNumber>().Select(n => (short)n.Int32Value).Distinct().ToArray(); }

        [Export("setExtension:enabled:")]
        public void SetExtensionEnabled(string extension, bool enabled) { if (enabled) extensions.Add(extension); else extensions.Remove(extension); }
    }

    /// <summary>Created on a view, it is one of the view's overlays.</summary>
    public class SDCBarcodeCaptureOverlay : SDCObject
    {
        [Export("viewfinder")] public IntPtr Viewfinder { get; set; }
        [Export("setViewfinder:")] public void SetViewfinder(IntPtr viewfinder) { Viewfinder = viewfinder; }
        [Export("brush")] public IntPtr Brush { get; set; }
        [Export("setBrush:")] public void SetBrush(IntPtr brush) { Brush = brush; }

        [Export("overlayWithBarcodeCapture:forDataCaptureView:")]
        public static SDCBarcodeCaptureOverlay Create(SDCBarcodeCapture capture, SDCDataCaptureView view)
        {
            var overlay = new SDCBarcodeCaptureOverlay();
            view?.AddOverlay(overlay.Handle);
            return overlay;
        }
    }
}
