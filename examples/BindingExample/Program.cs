// The binding libraries' example: a context from a key, the default camera and its torch,
// barcode capture settings with symbologies, a capture mode with a listener, and a view with an
// overlay; it prints what each gives back.
//
// usage: BindingExample [LICENSE-KEY]
using System;
using CoreGraphics;
using Foundation;
using Evsanix.DataCapture.Barcode.Capture;
using Evsanix.DataCapture.Barcode.Data;
using Evsanix.DataCapture.Barcode.UI.Overlay;
using Evsanix.DataCapture.Core.Capture;
using Evsanix.DataCapture.Core.Common;
using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.Source;
using Evsanix.DataCapture.Core.UI;

/// <summary>
/// One object serves as the context, torch and barcode capture listener, so the same instance is
/// registered three times below. Each callback only prints a line tagged with its source, so the
/// output shows which callbacks arrived and in what order.
/// </summary>
class Listener : NSObject, IDataCaptureContextListener, ITorchListener, IBarcodeCaptureListener
{
    public void OnFrameSourceChanged(DataCaptureContext context, IFrameSource frameSource) { Console.WriteLine("context: frame source changed"); }
    public void OnModeAdded(DataCaptureContext context, IDataCaptureMode mode) { Console.WriteLine("context: mode added"); }
    public void OnModeRemoved(DataCaptureContext context, IDataCaptureMode mode) { Console.WriteLine("context: mode removed"); }
    public void OnObservationStarted(DataCaptureContext context) { Console.WriteLine("context: observation started"); }
    public void OnObservationStopped(DataCaptureContext context) { Console.WriteLine("context: observation stopped"); }
    public void OnStatusChanged(DataCaptureContext context, ContextStatus status) { Console.WriteLine("context: licence valid " + status.IsValid + ": " + status.Message); }
    public void OnTorchStateChanged(TorchState state) { Console.WriteLine("torch: " + state); }
    public void OnBarcodeScanned(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData) { Console.WriteLine("capture: barcode scanned"); }
    public void OnSessionUpdated(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData) { Console.WriteLine("capture: session updated"); }
    /// <summary>
    /// These two overloads differ from the context's OnObservationStarted and OnObservationStopped
    /// only by parameter type, and the capture: prefix tells their lines apart.
    /// </summary>
    public void OnObservationStarted(BarcodeCapture barcodeCapture) { Console.WriteLine("capture: observation started"); }
    public void OnObservationStopped(BarcodeCapture barcodeCapture) { Console.WriteLine("capture: observation stopped"); }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Listener listener = new Listener();
        // The key is the first argument, or a fixed string when none is given; any further
        // arguments are ignored.
        DataCaptureContext context = new DataCaptureContextBuilder(args.Length > 0 ? args[0] : "A-LICENSE-KEY").Build();
        // The listener is added before the camera and the capture mode are set up, so the frame
        // source and mode changes that follow can reach it.
        context.AddListener(listener);
        Console.WriteLine("licence expiration: " + context.LicenseInfo.Expiration);

        Camera camera = Camera.GetDefaultCamera();
        // Registered before the torch is switched, so both torch changes below can be reported.
        camera.AddTorchListener(listener);
        // .Result blocks until the switch completes, then prints the value it gives back.
        Console.WriteLine("camera on: " + camera.SwitchToDesiredStateAsync(FrameSourceState.On).Result);
        camera.DesiredTorchState = TorchState.On;
        camera.DesiredTorchState = TorchState.Off;
        // Wait() makes sure the camera is the context's frame source before the capture mode is
        // created.
        context.SetFrameSourceAsync(camera).Wait();

        BarcodeCaptureSettings settings = new BarcodeCaptureSettings();
        settings.EnableSymbologies(new[] { Symbology.Code128, Symbology.Ean13Upca, Symbology.Qr });
        Console.WriteLine("enabled symbologies: " + string.Join(", ", settings.EnabledSymbologies));

        BarcodeCapture capture = BarcodeCapture.Create(context, settings);
        capture.AddListener(listener);

        DataCaptureView view = DataCaptureView.Create(context, new CGRect(0, 0, 320, 480));
        // The overlay is not kept; the next line checks it through the view's overlay count.
        BarcodeCaptureOverlay.Create(capture, view);
        Console.WriteLine("view: context is ours " + (view.DataCaptureContext == context) + ", overlays " + view.OverlayCount);

        Console.WriteLine("camera off: " + camera.SwitchToDesiredStateAsync(FrameSourceState.Off).Result);
        // Only the capture listener is removed; the context and torch listeners stay registered
        // when Main returns.
        capture.RemoveListener(listener);
    }
}
