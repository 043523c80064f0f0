/*
 * A view controller that runs barcode capture and hands decoded values to a list of listeners. The
 * constructor picks the controller that alerts are shown over, takes or makes the capture
 * settings, and may register a first listener; readCode adds a listener and enables capture and
 * the camera. Each scan event takes the last newly recognized code and, on the main queue, shows
 * an alert about the ULP location; listeners are notified only when a location exists. When the
 * view disappears, capture is disabled, and then the listeners, observers and presenting
 * controller are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evsanix.DataCapture.Barcode.Capture;
using Evsanix.DataCapture.Core.Capture;
using Evsanix.DataCapture.Barcode.UI.Overlay;
using Evsanix.DataCapture.Core.UI.Viewfinder;
using Evsanix.DataCapture.Core.Source;
using Evsanix.DataCapture.Barcode.Data;
using Evsanix.DataCapture.Core.Data;
using CoreGraphics;
using Evsanix.DataCapture.Core.UI;
using UIKit;
using Foundation;
using CoreFoundation;
using com.almevan.mobile.ios.ui;

namespace com.almevan.mobile.ios
{
    /// <summary>
    /// Presents Evsanix barcode capture and forwards each decoded value to registered listeners.
    /// </summary>
    public class EvsanixBarcodeReader : UIViewController, IBarcodeCaptureListener, IDataCaptureViewListener, IBarcodeReader
    {
        public const int DEFAULT_HEIGHT = 200;

        /// <summary>
        /// Static, so one context is shared by every reader in the process.
        /// </summary>
        static DataCaptureContext dataCaptureContext;

        /// <summary>
        /// Listeners are called in the order they were added, and the same listener may appear more
        /// than once.
        /// </summary>
        protected List<IBarcodeListener> barcodeListeners;

        protected UIViewController presentingViewController;
        protected BarcodeCapture barcodeCapture;
        protected Camera camera;
        protected BarcodeCaptureSettings settings;
        protected NSObject activeNotification;
        protected NSObject inactiveNotification;

        public EvsanixBarcodeReader() : this(null, null, null) { }

        public EvsanixBarcodeReader(UIViewController presentingViewController) : this(presentingViewController, null, null) {}

        public EvsanixBarcodeReader(BarcodeCaptureSettings settings) : this(null, settings, null) { }

        public EvsanixBarcodeReader(IBarcodeListener listener) : this(null, null, listener) { }

        public EvsanixBarcodeReader(UIViewController presentingViewController, IBarcodeListener listener) : this(presentingViewController, null, listener) { }

        /// <summary>
        /// When no controller is passed, the one presented over the window's root is taken, or else
        /// the root itself; with no root controller the presenter stays null.
        /// </summary>
        public EvsanixBarcodeReader(UIViewController _presentingViewController, BarcodeCaptureSettings barcodeCaptureSettings, IBarcodeListener listener)
        {
            // Initialize and start the barcode recognizer.
            if (_presentingViewController != null)
            {
                presentingViewController = _presentingViewController;
            }
            else if (LandeVo.window.RootViewController != null)
            {
                presentingViewController = LandeVo.window.RootViewController.PresentedViewController;
                if (presentingViewController == null)
                {
                    presentingViewController = LandeVo.window.RootViewController;
                }
            }

            // When settings are null, the default settings are taken, so setScanningArea() has
            // settings to limit.
            if (barcodeCaptureSettings != null)
            {
                this.settings = barcodeCaptureSettings;
            }
            else
            {
                this.settings = new BarcodeCaptureSettings();
            }

            // The list must exist before addBarcodeListener, which adds to it.
            barcodeListeners = new List<IBarcodeListener>();

            addBarcodeListener(listener);
        }

        public void setScanningArea()
        {
            setScanningArea(settings);
        }

        /// <summary>
        /// The selection is a centred rectangle in fractions of the view. Width 0.70 and height
        /// 0.28 give offsets (1 − 0.70)/2 = 0.15 and (1 − 0.28)/2 = 0.36, so the corners span x
        /// 0.15 to 0.85 and y 0.36 to 0.64. Only the settings' location selection is changed.
        /// </summary>
        public static void setScanningArea(BarcodeCaptureSettings barcodeCaptureSettings)
        {
            float width = 0.70F;
            float height = 0.28F;
            float xOffset = (1 - width) / 2;
            float yOffset = (1 - height) / 2;

            barcodeCaptureSettings.LocationSelection = RectangularLocationSelection.Create(new NormalizedQuadrilateral(new PointWithUnit(new FloatWithUnit(xOffset, MeasureUnit.Fraction), new FloatWithUnit(yOffset, MeasureUnit.Fraction)), new PointWithUnit(new FloatWithUnit((1 - xOffset), MeasureUnit.Fraction), new FloatWithUnit(yOffset, MeasureUnit.Fraction)), new PointWithUnit(new FloatWithUnit(xOffset, MeasureUnit.Fraction), new FloatWithUnit((1 - yOffset), MeasureUnit.Fraction)), new PointWithUnit(new FloatWithUnit((1 - xOffset), MeasureUnit.Fraction), new FloatWithUnit((1 - yOffset), MeasureUnit.Fraction))));
        }

        public void OnBarcodeScanned(BarcodeCapture barcodeCapture, BarcodeCaptureSession session, IFrameData frameData)
        {
            // A frame with no new codes does nothing.
            if (session.NewlyRecognizedBarcodes.Count > 0)
            {
                // When one frame yields several new codes, only the last is used and the others
                // are dropped.
                string barcodeData = session.NewlyRecognizedBarcodes[session.NewlyRecognizedBarcodes.Count - 1].Data;

                // The alert and the listeners run on the main queue because they touch UIKit.
                DispatchQueue.MainQueue.DispatchAsync(() =>
                {
                    // Without a ULP location the warning alert is shown and listeners are not
                    // told, so this scan reaches no one.
                    if (EcLocationProvider.hasUlpLocation() == false)
                    {
                        alertDialogDisplayed(null, null);
                        return;
                    }

                    // With a location, the timestamp alert is shown before the listeners get the
                    // code.
                    alertDialogDisplayed(null, null);

                    notifyBarcodeListeners(barcodeData);
                });
            }
        }

        public void OnObservationStarted(BarcodeCapture barcodeCapture)
        {

        }

        public void OnObservationStopped(BarcodeCapture barcodeCapture)
        {

        }

        public void OnSessionUpdated(BarcodeCapture capture, BarcodeCaptureSession session, IFrameData frameData)
        {

        }

        public void OnSizeChanged(DataCaptureView view, CGSize size, UIInterfaceOrientation orientation)
        {
        }

        /// <summary>
        /// Matches an alert-displayed event signature but is called directly with nulls. It checks
        /// the location again itself and picks the warning or the timestamp text on its own.
        /// </summary>
        protected void alertDialogDisplayed(object sender, EcAlertDialog.EcAlertDialogDisplayedEventArgs e)
        {
            if (EcLocationProvider.hasUlpLocation() == false)
            {
                EcAlertDialog ad = new EcAlertDialog(definition:
                    new EcAlertDialog.EcAlertDialogDefinition(presentingViewController, "ULP Location is unavailable.  Return to the State Prompt and resume when an ULP Location is available.", null, null));
                ad.display();
            }
            else
            {
                EcAlertDialog ad = new EcAlertDialog(definition:
                    new EcAlertDialog.EcAlertDialogDefinition(presentingViewController, "ULP Location Timestamp: " + EcLocationProvider.getUlpLocation().getTime().ToString(), null, null));
                ad.display();
            }
        }

        public override void ViewDidAppear(bool animated)
        {
			base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
            // Capture stops before the view goes. The app-state observers are registered here and
            // disposed in ViewDidDisappear, so the two must run in that order.
            barcodeCapture.Enabled = false;
            registerApplicationStateObservers();
        }

        public override void ViewDidDisappear(bool animated) 
        {
            base.ViewDidDisappear(animated);
            // The listeners are dropped, so a reader shown again needs readCode or
            // addBarcodeListener before scans reach anyone.
            barcodeListeners.Clear();
            activeNotification.Dispose();
            inactiveNotification.Dispose();
            presentingViewController = null;
        }

        public virtual void cleanup()
        {
            // The camera switch is asynchronous and not awaited, so the camera may still be on
            // when this returns; stop and pause do the same.
            camera.SwitchToDesiredStateAsync(FrameSourceState.Off);
        }

        public void start()
        {
            camera.SwitchToDesiredStateAsync(FrameSourceState.On);
        }

        public void stop()
        {
            camera.SwitchToDesiredStateAsync(FrameSourceState.Off);
        }

        public void pause()
        {
            camera.SwitchToDesiredStateAsync(FrameSourceState.Off);
        }

        /// <summary>
        /// Reads one code for the listener with the camera.
        /// </summary>
        public void readCode(IBarcodeListener listener)
        {
            // addBarcodeListener does not check for duplicates, so calling readCode twice with one
            // listener makes it hear each scan twice.
            addBarcodeListener(listener);
            enable();
        }

        /// <summary>
        /// Stops the camera until the next read.
        /// </summary>
        public void blank()
        {
            pause();
        }

        /// <summary>
        /// The camera and capture exist only once a licensed context was made.
        /// </summary>
        public bool isAttached()
        {
            return camera != null;
        }

        public bool isEnabled()
        {
            return bEnabled;
        }

        /// <summary>
        /// Mirrors the last successful enable or disable, and is false until enable succeeds.
        /// </summary>
        private bool bEnabled;

        public bool enable()
        {
            // Without a capture nothing changes, and false tells the caller so.
            if (barcodeCapture == null)
                return false;
            barcodeCapture.Enabled = bEnabled = true;
            start();
            return true;
        }

        public bool disable()
        {
            if (barcodeCapture == null)
                return false;
            barcodeCapture.Enabled = bEnabled = false;
            stop();
            return true;
        }

        /// <summary>
        /// Scans arrive through the barcode listeners; there is no scan to wait for here.
        /// </summary>
        public string scan()
        {
            return null;
        }

        // Barcode Listeners
        public void addBarcodeListener(IBarcodeListener listener)
        {
            if (listener != null)
            {
                barcodeListeners.Add(listener);
            }
        }
        public void removeBarcodeListener(IBarcodeListener listener)
        {
            // List.Remove takes only the first match, so a listener added twice stays registered
            // once.
            if ((listener != null) && (barcodeListeners.Contains(listener)))
            {
                barcodeListeners.Remove(listener);
            }
        }
        public void notifyBarcodeListeners(string barcodeData)
        {
            // Copied to an array so a listener can add or remove listeners from onReadBarcode
            // without breaking the loop.
            IBarcodeListener[] lptrBarcodeListeners = barcodeListeners.ToArray();

            foreach (IBarcodeListener listener in lptrBarcodeListeners)
            {
                listener.onReadBarcode(barcodeData);
            }
        }

        private void registerApplicationStateObservers()
        {
            // The returned tokens are kept so that ViewDidDisappear can remove these observers.
            activeNotification = NSNotificationCenter.DefaultCenter.AddObserver(UIApplication.DidBecomeActiveNotification, (args) => applicationDidBecomeActive(this, args));
            inactiveNotification = NSNotificationCenter.DefaultCenter.AddObserver(UIApplication.WillResignActiveNotification, (args) => applicationWillResignActive(this, args));
        }

        private void applicationDidBecomeActive(object sender, NSNotificationEventArgs args)
        {
        }

        private void applicationWillResignActive(object sender, NSNotificationEventArgs args)
        {
        }
    }
}
