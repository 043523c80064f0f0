using System;
using UIKit;
using com.almevan.mobile.dotNet;
using Foundation;
using com.almevan.mobile.uicommon;

using System.Runtime.CompilerServices;

namespace com.almevan.mobile.ios.ui
{
    public abstract class NavBarBarcodeState : NavBarState, IBarcodeListener
    {
        public const string SCAN_SUFFIX = "^";
        internal EcTextFieldDelegate barcodeFieldDelegate;
        protected UITextField hiddenBarcodeField;

        protected EvsanixBarcodeReader embeddedEvsanix;

        /// <summary>
        /// The device's barcode reader while it is enabled (the menu's Enable Barcode), else null.
        /// </summary>
        protected IBarcodeReader barcodeReader;

        protected IState currentState
        {
            get { return app.getCurrentState(); }
        }

        private NSObject orientationNotification;

        /// <summary>
        /// Whether the camera scanner turns the screen to portrait while it reads.
        /// </summary>
        protected bool bUsePortrait = false;
        protected bool bPortrait = true;

        protected void changeViewOrientation(bool _bPortrait)
        {
            bPortrait = _bPortrait;
        }

        /// <summary>
        /// Runs the action once the app may use the camera; this device always allows it.
        /// </summary>
        protected void checkAccessToCamera(Action action)
        {
            action();
        }

        /// <summary>
        /// A keyboard-style scanner types into the hidden scan field: its text is the barcode once
        /// editing ends.
        /// </summary>
        protected void BarcodeStarted(object sender, EventArgs e)
        {
            ((UITextField)sender).Text = "";
        }

        protected void BarcodeEnded(object sender, EventArgs e)
        {
            UITextField tf = (UITextField)sender;
            if (tf.Text.Trim().Length > 0)
                onReadBarcode(tf.Text.Trim());
        }

        public override void initState(IApplication app, int stateID, object stateConfig)
        {
            base.initState(app, stateID, stateConfig);
            barcodeReader = app.getDevice().getBarcodeReader().isEnabled() ? app.getDevice().getBarcodeReader() : null;

            //The app may only need a single unique instance of a EvsanixBarcodeReader class,
            //So here we call its static method
            #if TRIAL
            embeddedEvsanix = EvsanixBarcodeReader.init(app, "EVSANIX_LICENSE_KEY_TRIAL", "http://search.example/evsanix_safezone/");
            #elif QUALITY_ASSURANCE
            embeddedEvsanix = EvsanixBarcodeReader.init(app, "EVSANIX_LICENSE_KEY_QA", "http://search.example/evsanix_safezone/");
            #endif
        }

        /**
         * Called from <code>enterState</code>, it makes state navigation bar items invisible or visile
         */
        protected override void showUI(bool bSetVisible)
        {
            base.showUI(bSetVisible);

            //Add barcode scanner UIView subview
            if (bSetVisible && !EcDevice.isEmulator)
            {
                var navBar = ((PopOverRootUI)this.app.UIViewController).iPhoneNavBar;
                var scrollView = getCurrentView() as UIScrollView;

                if (scrollView != null)
                    this.showScanner(navBar, scrollView);
            }
        }

        public override void deinitState()
        {
            if (orientationNotification != null)
                orientationNotification.Dispose();

            base.deinitState();
        }

        protected override void KeyboardDidHideNotification(NSNotification notification)
        {
            if (hiddenBarcodeField != null)
                hiddenBarcodeField.AccessibilityElementsHidden = true;
        }
        /**
         * Embed scanner in top-right corner of the navigation bar
         */
        protected virtual void showScanner(UINavigationBar navBar, UIScrollView scrollView)
        {
            //Do not go through all this if the view has no naivagtion bar at all
            if (navBar.Frame.Width == 0)
                return;
        }
       
        /**
         * Begin the barcode scanning activity determine by GlobalState.barcodeScannerOption (ZXing or Evsanix)
         */
        private void launchScanner()
        {
            switch (GlobalState.instance.BarcodeScannerOption)
            {
                case BarcodeScannerOption.ZXING:
                    this.doInvokeOnMainThread("ZXing.Mobile.MobileBarcodeScanner.Scan", () => {
                        launchZXing();
                    });
                    break;

                case BarcodeScannerOption.EVSANIX:
                    this.doInvokeOnMainThread("EvsanixBarcodeReader.readCode", () => {
                        embeddedEvsanix.readCode(this);
                        embeddedEvsanix.blank();
                    });
                    break;
            }
        }

        /**
         * Using ZXing Mobile Component for iOS to read a barcode and bring our <code>EnrollState</code> back in focus
         */
        private async void launchZXing()
        {
            if (bUsePortrait)
                this.changeViewOrientation(false);

            try
            {
                var scanner = new ZXing.Mobile.MobileBarcodeScanner();
                ZXing.Result result = await scanner.Scan();

                if (result != null)
                    onReadBarcode(result.Text);
            }
            finally
            {
                if (bUsePortrait)
                    this.changeViewOrientation(true);
            }
        }

        /**
         * Implements <code>IBarcodeListener</code>.  Puts the barcode into the barcode field and defers to the barcode scanned handler
         */
        public virtual void onReadBarcode(string barcodeData)
        {
            if ((barcodeFieldDelegate != null) && (barcodeData != null))
            {
                this.hiddenBarcodeField.Text = barcodeData;
                this.onBarcodeScannedEvent(this.barcodeFieldDelegate, new BarcodeScannedEventArgs(hiddenBarcodeField));
            }
        }

        protected void logIt(string message)
        {
            Trace.WriteLine(message);
        }

        /**
         * Explicit local event handler to sycnhronize events from multiple sources
         */
        internal void onBarcodeScannedEvent(object sender, BarcodeScannedEventArgs e)
        {
            this.doInvokeOnMainThread("NavBarBarcodeState.EcBarcodeScannedEvent", () => {
                UITextField tf = e.textField;

                if (tf.Editing)
                    tf.ResignFirstResponder();

                EcFlurryLogger.logEvent("READ_BARCODE.WITH_CAMERA.SUCCESS");
            });
        }
        
        /**
         * If permitted, programmtically sent tap gesture to the embedded scanner in the right top corner of the navigation bar
         */
        protected void readBarcodeWithCamera()
        {
            this.checkAccessToCamera(this.doLaunchScanner);
        }

        /// <summary>
        /// Reads a barcode with the camera; the code reaches onReadBarcode.
        /// </summary>
        protected void scanBarcode(bool bPortrait = false)
        {
            bUsePortrait = bPortrait;
            readBarcodeWithCamera();
        }

        /**
         * Allow state to read barcodes (from Evsanix controls or the intent) presumably through the camera
         */
        public void acceptBarcodeScans(UITextField tf)
        {
            if (barcodeFieldDelegate == null)
            {
                barcodeFieldDelegate = new EcTextFieldDelegate(app, false);
                barcodeFieldDelegate.BarcodeScanned += this.onBarcodeScannedEvent;
                // The code a scanner typed reaches the screen as a camera's does.
                barcodeFieldDelegate.BarcodeScanned += (sender, e) => onReadBarcode(e.textField.Text.Trim());
            }
            hiddenBarcodeField = tf;
            tf.AutocorrectionType = UITextAutocorrectionType.No;
            tf.AutocapitalizationType = UITextAutocapitalizationType.None;
            tf.Delegate = barcodeFieldDelegate;
        }

        private void doLaunchScanner()
        {
            if (embeddedEvsanix != null)
            {
                this.doInvokeOnMainThreadAlways(() => {
                    embeddedEvsanix.readCode(this);
                    embeddedEvsanix.blank();
                });
            }
            if ((GlobalState.instance.BarcodeScannerOption == BarcodeScannerOption.ZXING))
                this.doInvokeOnMainThread("ZXing.Mobile.MobileBarcodeScanner.Scan", () => launchZXing());
        }

        /// <summary>
        /// Reads a barcode with the camera scanner; what it reads goes to onReadBarcode.
        /// </summary>
        protected void doCameraScan(UIViewController scanner, Action<string> onRead)
        {
            readBarcodeWithCamera();
        }

        protected void logException(string message)
        {
            Console.Error.WriteLine(message);
        }

        public void dismissViewController(bool animated, Action completion)
        {
            DismissViewController(animated, completion);
        }

        private void doLaunchScanner_OLD(bool bAccessGranted)
        {
            if (bAccessGranted)
            {
                this.doLaunchScanner();
            }
        }

        /**
         * The base chooses to send data back down the <code>EcTextFieldDelegate.BarcodeScanned</code> event
         */
        internal class EcTextFieldDelegate : UITextFieldDelegate
        {
            private string lastReplacementString;
            private long timeLastReplacementString;
            private long timeLastScanSuffix;
            private bool bDisplayedDialog;
            private bool bShowBluetoothBugDialog;
            private IApplication app;

            /// <summary>
            /// Add an event handler delegate method for the barcode scanned event.
            /// </summary>
            public event EventHandler<BarcodeScannedEventArgs> BarcodeScanned;

            internal EcTextFieldDelegate()
                : this(null, false)
            {
            }

            internal EcTextFieldDelegate(IApplication _app, bool _bShowDialog)
            {
                this.app = _app;
                this.bShowBluetoothBugDialog = _bShowDialog;
                this.lastReplacementString = null;
                this.timeLastReplacementString = -1;
                this.timeLastScanSuffix = -1;
                this.bDisplayedDialog = false;

                if (_app != null)
                    EcAlertDialog.EcAlertDialogDisplayed += (object sender, EcAlertDialog.EcAlertDialogDisplayedEventArgs eventArgs) =>
                    {
                        //Hide keyboard if a dialog was just opened
                        if (eventArgs.Displayed)
                            app.hideKeyboard();
                    };
            }

            public override void EditingStarted(UITextField tf)
            {
                this.doInvokeOnMainThread("EcTextFieldDelegate.EditStarted", () =>
                {
                    //Mute most thrown exceptions that mostly happen when EditingStarted is called on the "xxCoordinator" delegate
                    if (GlobalValues.instance != null)
                    {
                        if (!tf.IsFirstResponder && tf.CanBecomeFirstResponder && tf.BecomeFirstResponder())
                        {
                            if (timeLastReplacementString != -1)
                                EcFlurryLogger.endTimedEvent("ENTER_BARCODE");
                            EcFlurryLogger.logEvent("ENTER_BARCODE");
                            EcFlurryLogger.logTimedEvent("ENTER_BARCODE");
                            lastReplacementString = null;
                        }

                        if (app != null)
                            app.suspendAutoLock(true);
                    }
                });
            }

            /// <summary>
            /// A keyboard-style scanner ends its code with a return.
            /// </summary>
            public override bool ShouldReturn(UITextField tf)
            {
                if (tf.Text.Trim().Length > 0)
                    OnBarcodeScanned(new BarcodeScannedEventArgs(tf));
                return true;
            }

            /**
             * Indicate a barcode was scanned, either through the camera or via a Bluetooth scanner
             * 
             * @param e Will always be of type <code>BarcodeScannedEventArgs</code>
             */
            protected virtual void OnBarcodeScanned(BarcodeScannedEventArgs e)
            {
                EventHandler<BarcodeScannedEventArgs> handler = BarcodeScanned;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        /**
         * Somewhare to store data from the <code>EcTextFieldDelegate.BarcodeScanned</code> event
         */
        internal class BarcodeScannedEventArgs : EventArgs
        {
            public readonly UITextField textField;

            public BarcodeScannedEventArgs(UITextField _textField)
            {
                this.textField = _textField;
            }
        }
    }
}
