using Foundation;
using System;
using UIKit;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Screen where the driver adds a stop by typing a ship-to code or scanning one; the add itself
    /// runs through addStop on the base state.
    /// </summary>
    [Register ("AddStopsUI")]
    public class AddStopsUI : NavBarBarcodeState, IBarcodeListener
    {
        // handler is used to hit the server and provide network support
        AddStopsHandler dataHandler;

        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UIScrollView scrollView { get; set; }

        [Outlet]
        private UITextField tfShiptoCode { get; set; }

        [Outlet]
        private UIButton btnEnter { get; set; }

        [Outlet]
        private UIButton btnScan { get; set; }

        [Outlet]
        private EcChoiceBox cbLastNScanned { get; set; }

        /// <summary>
        /// Adds nothing to the base entry path; the data handler is expected to be built through
        /// createDataHandler.
        /// </summary>
        public override void enterState (object stateInput)
        {
            base.enterState (stateInput);
        }

        protected override void createDataHandler ()
        {
            // HandlerData holds onto the server based actions executed and the UI operations
            // managed by the handler. The application state holds onto the actual handler state
            // machine value.
            handlerData = new com.evderio.logistics.mobile.model.HandlerData ();
            // The handler is bound to the current action controller, so it must be created after
            // that controller is set.
            dataHandler = new AddStopsHandler (currentActionController, handlerData);
        }

        protected override void initUI ()
        {
            initUI (navBar);
            btnEnter.TouchUpInside += (sender, e) => {
                try {
                    // Both arguments come from the controller cast to ZENRIVEXActionController;
                    // any other controller type makes the cast null and the call throws, which
                    // ends in the generic error dialog.
                    addStop ((currentActionController as ZENRIVEXActionController).edsPrefix, (currentActionController as ZENRIVEXActionController).iShipToPrefixLength);
                }
                catch (IndexOutOfRangeException ioore) {
                    // An IndexOutOfRangeException is taken to mean the entered code is shorter
                    // than the prefix length, so the driver sees a length message instead of the
                    // raw exception text.
                    systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", "Phone number too short", null);
                    tfShiptoCode.BecomeFirstResponder ();
                }
                catch (Exception err) {
                    systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
                    tfShiptoCode.BecomeFirstResponder ();
                }
                // Focus goes back to the code field on success as well, so the driver can enter
                // the next stop straight away.
                tfShiptoCode.BecomeFirstResponder ();
            };

            btnScan.TouchUpInside += (sender, e) => {
                try {
                    UIStoryboard story = UIStoryboard.FromName ("Main", null);
                    // The scanner is built from the Main storyboard each time, and this screen is
                    // registered as its listener so onReadBarcode is called with the result.
                    BarcodeScannerUI vc = story.InstantiateViewController ("BarcodeScannerUI") as BarcodeScannerUI;
                    vc.barCodeListener = this;
                    doCameraScan (vc, this.onReadBarcode);
                }
                catch (Exception err) {
                    // A failure to open the scanner is only logged; the driver gets no dialog.
                    logIt ("AddStopsUI.initUI() exception viewing map\n" + err.ToString ());
                }
            };
                
        }

        /// <summary>
        /// The scanner is dismissed before the text is set. As with the Enter button, an exception
        /// from addStop is shown in a dialog.
        /// </summary>
        public override void onReadBarcode (string barcodeData)
        {
            this.dismissViewController (true, null);
            this.tfShiptoCode.Text = barcodeData;
            try {
                addStop ((currentActionController as ZENRIVEXActionController).edsPrefix, (currentActionController as ZENRIVEXActionController).iShipToPrefixLength);
            }
            catch (Exception err) {
                systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
            }
        }

        /// <summary>
        /// The ship-to code typed or scanned, with the company's prefix in place of the one it
        /// brings, goes to the server; the choice box then lists the stops added.
        /// </summary>
        private void addStop (string prefix, int prefixLength)
        {
            dataHandler.addStop (cbLastNScanned, prefix + tfShiptoCode.Text.Trim ().Substring (prefixLength));
            dataHandler.loadScanned (cbLastNScanned);
        }

        protected override void backButtonPressed ()
        {
            try {
                // Back always returns to the dashboard, whatever screen led here.
                transitionToNewState (ZENRIVEXActionController.FD_VIEW_DASHBOARD);
            }
            catch (Exception w) {
                logIt ("AddStopsUI.backButtonPressed() exception changing view controller to storyboard\n" + w.ToString ());
            }
        }

        private void ReleaseDesignerOutlets ()
        {
            if (navBar != null) {
                navBar.Dispose ();
                navBar = null;
            }

            if (scrollView != null) {
                scrollView.Dispose ();
                scrollView = null;
            }

            if (tfShiptoCode != null) {
                tfShiptoCode.Dispose ();
                tfShiptoCode = null;
            }

            if (btnEnter != null) {
                btnEnter.Dispose ();
                btnEnter = null;
            }

            if (btnScan != null) {
                btnScan.Dispose ();
                btnScan = null;
            }

            if (cbLastNScanned != null) {
                cbLastNScanned.Dispose ();
                cbLastNScanned = null;
            }
        }
			
    }
}
