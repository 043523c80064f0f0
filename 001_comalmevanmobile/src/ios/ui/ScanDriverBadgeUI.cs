using System;
using System.CodeDom.Compiler;
using BarcodeScanner;
using CoreGraphics;
using Foundation;
using UIKit;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register ("ScanDriverBadgeUI")]
    public class ScanDriverBadgeUI : NavBarBarcodeState {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UIButton btnOverride { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UIButton btnScan { get; set; }

        ScanDriverBadgeHandler dataHandler;

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UINavigationBar navBar { get; set; }

        protected override void createDataHandler ()
        {
            dataHandler = new ScanDriverBadgeHandler (app, this, intent.getConfig ());
        }

        protected override void initUI () {
            base.initUI ();

            btnScan.Enabled = barcodeReader != null;
            btnScan.TouchUpInside += checkLive;
            btnScan.TouchUpInside += startScanner;
            btnOverride.TouchUpInside += (sender, e) => dataHandler.showOverrideDialog ();
            initUI (navBar);

            navBar.ShadowImage = new UIImage ();

            // Create button
            var button = new UIButton (new CGRect (0, 0, 50, 30));

            // Set image
            button.SetImage (UIImage.FromBundle ("Icons30x30/profile.png").ImageWithRenderingMode (UIImageRenderingMode.AlwaysOriginal), UIControlState.Normal);

            // Make it a bar button item
            var barButtonItem = new UIBarButtonItem (button);

            navBar.TopItem.RightBarButtonItem = barButtonItem;
        }

        public override void enterState (object stateInput) {
            base.enterState (stateInput);
            // The reader may have been enabled or disabled since the screen was set up.
            btnScan.Enabled = barcodeReader != null;

            // Use a barcode captured locally if we are resuming via the activity result.
            if (intent.getResult () is string barcode)
                onReadBarcode (barcode);
        }

        public override void onReadBarcode (string barcodeData) {
            if (!(currentState is ScanDriverBadgeUI)) return;

            base.onReadBarcode (barcodeData);
            dataHandler.onReadBarcode (barcodeData);

            intent.putIData (Strings.PARAM_DRIVER, barcodeData);
            intent.putIData (Strings.PARAM_IS_LIVE, isLive ());

            uiProtocol.transition (this, "DriverUI");
        }

        protected override void backButtonPressed () {
            if (!(currentState is ScanDriverBadgeUI)) return;

            uiProtocol.transition (this, "LogonUI");
        }

        void ReleaseDesignerOutlets () {
            if (btnOverride is not null) {
                btnOverride.Dispose ();
                btnOverride = null;
            }

            if (btnScan is not null) {
                btnScan.Dispose ();
                btnScan = null;
            }

            if (navBar is not null) {
                navBar.Dispose ();
                navBar = null;
            }
        }

        void startScanner (object sender, EventArgs e) {
            dataHandler.save ();

            var window = UIApplication.SharedApplication.Windows [0];

            if (!(window.RootViewController is PopOverRootUI rootViewController)) return;

            var scannerViewController = new BarcodeScannerAdapter (ref barcodeReader, this, app) {
                eDevice = (IOSDevice) app.getDevice ()
            };

            AddChildViewController (scannerViewController);
            View.AddSubview (scannerViewController.View);
            scannerViewController.DidMoveToParentViewController (this);
            scannerViewController.presentModalViewController (rootViewController, true);
        }

        /// <summary>
        /// The screens as the UI protocol names them.
        /// </summary>
        UIProtocol uiProtocol => new UIProtocol (app);

        /// <summary>
        /// Whether the driver works in a live account; the screen keeps it for the next.
        /// </summary>
        bool isLive () => dataHandler.isLiveInternal ();

        void isLive (Intent intent, IApplication app, bool bLive, string caller) => intent.putIData (Strings.PARAM_IS_LIVE, bLive);

        void checkLive (object sender, EventArgs e) {
            isLive (intent, app, dataHandler.isLiveInternal (), "ScanDriverBadgeUI.btnScan_TouchUpInside");
        }
    }

    /// <summary>
    /// The screens as the UI protocol names them: a move to one leaves the screen given.
    /// </summary>
    public class UIProtocol
    {
        private IApplication app;

        public UIProtocol(IApplication app)
        {
            this.app = app;
        }

        public void transition(IState from, string screenName)
        {
            app.transitionState(from, ec.getStateID(screenName));
        }
    }
}
