/*
 * Exercises the barcode capture bindings in xUnit tests. Each test builds contexts, cameras,
 * capture modes or views, drives them through their public calls, and checks both return values
 * and the ordered callback names that a Recorder collects. Recorder implements every listener
 * interface at once, so one instance can be attached to a context, a frame source, the torch and a
 * mode, and its Calls list becomes the assertion. Contexts come from NewContext, whose license the
 * tests expect to be refused. The last test runs Program.Main with the console redirected and
 * checks parts of its printed report.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;
using Xunit;

using Evsanix.DataCapture.Barcode.Capture;
using Evsanix.DataCapture.Barcode.Data;
using Evsanix.DataCapture.Barcode.Tracking.Capture;
using Evsanix.DataCapture.Barcode.UI.Overlay;
using Evsanix.DataCapture.Core.Area;
using Evsanix.DataCapture.Core.Capture;
using Evsanix.DataCapture.Core.Common;
using Evsanix.DataCapture.Core.Common.Geometry;
using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.Error;
using Evsanix.DataCapture.Core.License;
using Evsanix.DataCapture.Core.Source;
using Evsanix.DataCapture.Core.UI;
using Evsanix.DataCapture.Core.UI.Control;
using Evsanix.DataCapture.Core.UI.Gestures;
using Evsanix.DataCapture.Core.UI.Overlay;
using Evsanix.DataCapture.Core.UI.Style;
using Evsanix.DataCapture.Core.UI.Viewfinder;

namespace BindingTests
{
    /// <summary>Records every callback the libraries make to it, in order.</summary>
    class Recorder : NSObject, IDataCaptureContextListener, IDataCaptureContextFrameListener, IFrameSourceListener, ITorchListener, IBarcodeCaptureListener, IBarcodeTrackingListener
    {
        /// <summary>
        /// Every callback appends here in arrival order. Tests compare it to an exact array, so any
        /// extra, missing or reordered callback fails the assertion.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Holds only the latest status passed to OnStatusChanged, and keeps its default value
        /// until a context reports one.
        /// </summary>
        public ContextStatus Status;

        public void OnFrameSourceChanged(DataCaptureContext context, IFrameSource frameSource) { Calls.Add("FrameSourceChanged"); }
        public void OnModeAdded(DataCaptureContext context, IDataCaptureMode mode) { Calls.Add("ModeAdded"); }
        public void OnModeRemoved(DataCaptureContext context, IDataCaptureMode mode) { Calls.Add("ModeRemoved"); }
        /// <summary>
        /// The OnObservationStarted and OnObservationStopped overloads differ only by parameter
        /// type: context, frame source, capture or tracking. Each records a different name so
        /// assertions can tell which object fired.
        /// </summary>
        public void OnObservationStarted(DataCaptureContext context) { Calls.Add("ContextObservationStarted"); }
        public void OnObservationStopped(DataCaptureContext context) { Calls.Add("ContextObservationStopped"); }
        public void OnStatusChanged(DataCaptureContext context, ContextStatus newStatus) { Status = newStatus; Calls.Add("StatusChanged"); }
        public void OnFrameProcessingStarted(DataCaptureContext context, IFrameData frameData) { Calls.Add("FrameProcessingStarted"); }
        public void OnFrameProcessingFinished(DataCaptureContext context, IFrameData frameData) { Calls.Add("FrameProcessingFinished"); }
        public void OnFrameOutput(IFrameSource frameSource, IFrameData frameData) { Calls.Add("FrameOutput"); }
        public void OnObservationStarted(IFrameSource frameSource) { Calls.Add("SourceObservationStarted"); }
        public void OnObservationStopped(IFrameSource frameSource) { Calls.Add("SourceObservationStopped"); }
        /// <summary>
        /// Appends the enum's name, giving entries such as "State On" and "State Off".
        /// </summary>
        public void OnStateChanged(IFrameSource frameSource, FrameSourceState state) { Calls.Add("State " + state); }
        /// <summary>
        /// Appends the torch state's name, giving entries such as "Torch On" or "Torch Auto".
        /// </summary>
        public void OnTorchStateChanged(TorchState state) { Calls.Add("Torch " + state); }
        public void OnBarcodeScanned(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData) { Calls.Add("BarcodeScanned"); }
        public void OnSessionUpdated(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData) { Calls.Add("SessionUpdated"); }
        public void OnObservationStarted(BarcodeCapture barcodeCapture) { Calls.Add("CaptureObservationStarted"); }
        public void OnObservationStopped(BarcodeCapture barcodeCapture) { Calls.Add("CaptureObservationStopped"); }
        public void OnSessionUpdated(BarcodeTracking barcodeTracking, BarcodeTrackingSession session, IFrameData frameData) { Calls.Add("TrackingSessionUpdated"); }
        public void OnObservationStarted(BarcodeTracking barcodeTracking) { Calls.Add("TrackingObservationStarted"); }
        public void OnObservationStopped(BarcodeTracking barcodeTracking) { Calls.Add("TrackingObservationStopped"); }
    }

    public class BindingTests
    {
        /// <summary>
        /// Each test gets a fresh context, so listeners and modes from one test never reach
        /// another.
        /// </summary>
        static DataCaptureContext NewContext()
        {
            return new DataCaptureContextBuilder("ANY-LICENSE-KEY").Build();
        }

        [Fact]
        public void ContextFromLicenseKeyHasItsLicenseRefused()
        {
            var context = NewContext();
            var recorder = new Recorder();
            context.AddListener(recorder);

            // Adding the listener alone triggers exactly these two callbacks, in this order,
            // before anything else is done to the context.
            Assert.Equal(new[] { "ContextObservationStarted", "StatusChanged" }, recorder.Calls);
            Assert.False(recorder.Status.IsValid);
            Assert.Equal("License refused: this SDK accepts no license key.", recorder.Status.Message);
            Assert.Equal(Expiration.NotAvailable, context.LicenseInfo.Expiration);
            // Device id and version are only checked to be non-empty, not for any particular
            // value.
            Assert.False(string.IsNullOrEmpty(DataCaptureContext.DeviceId));
            Assert.False(string.IsNullOrEmpty(DataCaptureVersion.Version));
        }

        [Fact]
        public async System.Threading.Tasks.Task DefaultCameraSwitchesOnAndOffAndTakesSettings()
        {
            // The default camera is expected to be one shared instance, as the Assert.Same below
            // checks, so its state carries over between tests that use it.
            var camera = Camera.GetDefaultCamera();
            var recorder = new Recorder();
            camera.AddListener(recorder);

            Assert.True(await camera.SwitchToDesiredStateAsync(FrameSourceState.On));
            // A second switch to On still returns true, but the expected Calls hold only one
            // "State On", so a repeated state must not notify again.
            Assert.True(await camera.SwitchToDesiredStateAsync(FrameSourceState.On));
            Assert.Equal(FrameSourceState.On, camera.DesiredState);
            Assert.Equal(FrameSourceState.On, camera.CurrentState);
            Assert.True(await camera.SwitchToDesiredStateAsync(FrameSourceState.Off));
            // The listener is removed before settings are applied, so ApplySettingsAsync leaves no
            // trace in Calls. The removal itself yields SourceObservationStopped.
            camera.RemoveListener(recorder);
            await camera.ApplySettingsAsync(new CameraSettings { PreferredResolution = VideoResolution.FullHd, ZoomFactor = 2 });

            Assert.Same(camera, Camera.GetDefaultCamera());
            Assert.Equal(new[] { "SourceObservationStarted", "State On", "State Off", "SourceObservationStopped" }, recorder.Calls);
        }

        [Fact]
        public void TorchStateChangesAreToldToTorchListeners()
        {
            var camera = Camera.GetDefaultCamera();
            var recorder = new Recorder();
            camera.AddTorchListener(recorder);

            camera.DesiredTorchState = TorchState.On;
            // A repeated On must not notify again; the expected list holds "Torch On" once.
            camera.DesiredTorchState = TorchState.On;
            // A JSON update reaches torch listeners the same way as the property setter, recording
            // "Torch Auto".
            camera.UpdateFromJson("{\"desiredTorchState\":\"auto\"}");
            camera.DesiredTorchState = TorchState.Off;
            // After removal no further torch changes are recorded, so the list ends at "Torch
            // Off".
            camera.RemoveTorchListener(recorder);

            Assert.Equal(new[] { "Torch On", "Torch Auto", "Torch Off" }, recorder.Calls);
        }

        /// <summary>
        /// Covers three ways camera JSON can fail: a bad enum value, an unknown key and a
        /// non-object top level. Each must raise CoreException with this exact message.
        /// </summary>
        [Theory]
        [InlineData("{\"desiredTorchState\":\"blinking\"}", "Bad value for 'desiredTorchState': \"blinking\".")]
        [InlineData("{\"zoom\":2}", "Unknown key 'zoom'.")]
        [InlineData("[1]", "The JSON is not an object.")]
        public void CameraJsonErrorsThrowCoreException(string json, string message)
        {
            var e = Assert.Throws<CoreException>(() => Camera.GetDefaultCamera().UpdateFromJson(json));
            Assert.Equal(message, e.Message);
        }

        [Fact]
        public void BarcodeCaptureSettingsWithSymbologiesAndLocationSelection()
        {
            var settings = new BarcodeCaptureSettings();
            // Code128 is listed twice and Qr is enabled here only to be disabled on the next line.
            // This checks both duplicate input and later switching off.
            settings.EnableSymbologies(new[] { Symbology.Code128, Symbology.Ean13Upca, Symbology.Code128, Symbology.Qr });
            settings.EnableSymbology(Symbology.Qr, false);
            // Enabling through the per-symbology settings object must count the same as
            // EnableSymbology, since Code39 appears in the expected list.
            settings.GetSymbologySettings(Symbology.Code39).Enabled = true;
            // The counts include a repeated 7; nothing below reads them back.
            settings.GetSymbologySettings(Symbology.Code39).ActiveSymbolCounts = new short[] { 7, 7, 8 };
            settings.CodeDuplicateFilter = TimeSpan.FromMilliseconds(500);
            // The four corners are given as fractions of the view: (0.15,0.36), (0.85,0.36),
            // (0.15,0.64), (0.85,0.64). That is a centred band 0.70 wide and 0.28 tall.
            settings.LocationSelection = RectangularLocationSelection.Create(new NormalizedQuadrilateral(
                new PointWithUnit(new FloatWithUnit(0.15F, MeasureUnit.Fraction), new FloatWithUnit(0.36F, MeasureUnit.Fraction)),
                new PointWithUnit(new FloatWithUnit(0.85F, MeasureUnit.Fraction), new FloatWithUnit(0.36F, MeasureUnit.Fraction)),
                new PointWithUnit(new FloatWithUnit(0.15F, MeasureUnit.Fraction), new FloatWithUnit(0.64F, MeasureUnit.Fraction)),
                new PointWithUnit(new FloatWithUnit(0.85F, MeasureUnit.Fraction), new FloatWithUnit(0.64F, MeasureUnit.Fraction))));

            // The expected order differs from the enabling order and holds Code128 once.
            // EnabledSymbologies must therefore drop duplicates and use its own order, not the
            // order of the calls.
            Assert.Equal(new[] { Symbology.Ean13Upca, Symbology.Code39, Symbology.Code128 }, settings.EnabledSymbologies);
        }

        [Fact]
        public async System.Threading.Tasks.Task BarcodeCaptureWithListenerGetsNoScanWithoutLicense()
        {
            var context = NewContext();
            var recorder = new Recorder();
            context.AddListener(recorder);
            context.AddFrameListener(recorder);
            // Creating the mode with a context adds it there, so ModeAdded is recorded before
            // CaptureObservationStarted.
            var capture = BarcodeCapture.Create(context, new BarcodeCaptureSettings());
            capture.AddListener(recorder);
            var source = ImageFrameSource.Create(new UIImage("code128.png"));
            // The source is set before its own listener is attached, so only the context's
            // FrameSourceChanged precedes SourceObservationStarted.
            await context.SetFrameSourceAsync(source);
            source.AddListener(recorder);

            // Switching the image source on yields one FrameOutput. The expected list has no
            // FrameProcessingStarted, FrameProcessingFinished or BarcodeScanned, even though the
            // recorder is registered for them.
            Assert.True(await source.SwitchToDesiredStateAsync(FrameSourceState.On));
            await capture.ApplySettingsAsync(new BarcodeCaptureSettings());
            capture.RemoveListener(recorder);

            Assert.Same(context, capture.Context);
            Assert.Same(source, context.FrameSource);
            Assert.Equal(new[] { "ContextObservationStarted", "StatusChanged", "ModeAdded", "CaptureObservationStarted", "FrameSourceChanged",
                "SourceObservationStarted", "State On", "FrameOutput", "CaptureObservationStopped" }, recorder.Calls);
        }

        [Fact]
        public void CaptureJsonUpdatesEnabledAndRejectsUnknownKeys()
        {
            // A null context is accepted here, giving a mode that belongs to no context.
            var capture = BarcodeCapture.Create(null, new BarcodeCaptureSettings());
            capture.UpdateFromJson("{\"enabled\":false}");

            // Enabled is read through IDataCaptureMode.
            Assert.False(((IDataCaptureMode)capture).Enabled);
            // Capture JSON errors surface as InvalidOperationException, unlike the camera's
            // CoreException.
            Assert.Equal("Unknown key 'duplicateFilter'.", Assert.Throws<InvalidOperationException>(() => capture.UpdateFromJson("{\"duplicateFilter\":1}")).Message);
            Assert.StartsWith("Invalid JSON", Assert.Throws<InvalidOperationException>(() => capture.UpdateFromJson("{enabled")).Message);
        }

        [Fact]
        public void ModeMovesBetweenContexts()
        {
            var first = NewContext();
            var second = NewContext();
            var recorder = new Recorder();
            first.AddListener(recorder);
            // Creating the mode with the first context adds it there, which is the first
            // ModeAdded.
            var tracking = BarcodeTracking.Create(first, new BarcodeTrackingSettings());

            // Only the first context has a listener. Adding the mode to the second is expected to
            // take it from the first, producing the first ModeRemoved.
            second.AddMode(tracking);
            // Returning the mode to the first context records the second ModeAdded.
            first.AddMode(tracking);
            // Removing all modes records the last ModeRemoved and leaves the mode with a null
            // Context.
            first.RemoveAllModes();

            Assert.Null(tracking.Context);
            Assert.Equal(new[] { "ContextObservationStarted", "StatusChanged", "ModeAdded", "ModeRemoved", "ModeAdded", "ModeRemoved" }, recorder.Calls);
        }

        [Fact]
        public async System.Threading.Tasks.Task BarcodeTrackingWithListener()
        {
            var context = NewContext();
            var settings = new BarcodeTrackingSettings();
            settings.EnableSymbologies(new[] { Symbology.DataMatrix });
            var tracking = BarcodeTracking.Create(context, settings);
            var recorder = new Recorder();
            tracking.AddListener(recorder);
            // Disabling the mode and applying settings produce no recorded callback; only
            // observation start and stop appear.
            tracking.Enabled = false;
            await tracking.ApplySettingsAsync(settings);
            tracking.RemoveListener(recorder);

            Assert.Same(context, tracking.Context);
            Assert.False(((IDataCaptureMode)tracking).Enabled);
            // Applying the settings must leave the settings object's symbology list as it was.
            Assert.Equal(new[] { Symbology.DataMatrix }, settings.EnabledSymbologies);
            Assert.Equal(new[] { "TrackingObservationStarted", "TrackingObservationStopped" }, recorder.Calls);
        }

        [Fact]
        public void DataCaptureViewWithOverlayViewfinderBrushControlsAndGestures()
        {
            var context = NewContext();
            // The view is created with a 320 by 200 frame at the origin.
            var view = DataCaptureView.Create(context, new CGRect(0, 0, 320, 200));
            var overlay = BarcodeCaptureOverlay.Create(BarcodeCapture.Create(context, new BarcodeCaptureSettings()), view);
            var viewfinder = new Viewfinder();
            overlay.Viewfinder = viewfinder;
            var red = UIColor.Red;
            overlay.Brush = new Brush(red, null, 2);
            // The view receives two overlays here, and the final assertion expects OverlayCount to
            // be exactly 2.
            view.AddOverlay(new DataCaptureOverlay());
            view.AddOverlay(overlay);
            var torchSwitch = new TorchSwitchControl { TorchOnImage = new UIImage("on.png") };
            view.AddControl(torchSwitch);
            // The switch is added twice and removed once, and a plain Control is added.
            // ControlCount must end at 1.
            view.AddControl(torchSwitch);
            view.AddControl(new Control());
            view.RemoveControl(torchSwitch);
            var focus = new FocusGesture();
            view.FocusGesture = focus;
            view.ZoomGesture = new ZoomGesture();

            Assert.Same(context, view.DataCaptureContext);
            Assert.Same(viewfinder, overlay.Viewfinder);
            // Brush keeps the same UIColor instance for fill, and null stays null for stroke.
            Assert.Same(red, overlay.Brush.FillColor);
            Assert.Null(overlay.Brush.StrokeColor);
            // The shared transparent brush is checked through the UIColor name of its fill.
            Assert.Equal("clear", Brush.TransparentBrush.FillColor.name);
            Assert.Equal((nuint)2, view.OverlayCount);
            Assert.Equal((nuint)1, view.ControlCount);
            Assert.Same(focus, view.FocusGesture);
            Assert.IsType<ZoomGesture>(view.ZoomGesture);
        }

        [Fact]
        public void ExamplePrintsTheRefusedLicenceAndWhatEachPartGaveBack()
        {
            var output = new System.IO.StringWriter();
            // The previous writer is kept so the finally block restores it even if Main throws.
            // Without that, later console output would go into this StringWriter.
            var console = Console.Out;
            Console.SetOut(output);
            try { Program.Main(new string[0]); } finally { Console.SetOut(console); }

            Assert.Contains("context: licence valid False: License refused", output.ToString());
            // Carriage returns are stripped so the check holds whichever line endings Main writes.
            Assert.Contains("torch: On\ntorch: Off\n", output.ToString().Replace("\r", ""));
            // Program.Main builds its own settings, so this list need not match the settings test
            // above.
            Assert.Contains("enabled symbologies: Ean13Upca, Code128, Qr", output.ToString());
            Assert.Contains("view: context is ours True, overlays 1", output.ToString());
        }
    }
}
