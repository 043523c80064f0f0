using Foundation;
using System;
using UIKit;
using System.Runtime.CompilerServices;
using ZXing.Mobile;
using com.almevan.mobile.data;


namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Screen where the driver records arrival at a location, by typed or scanned code.
    /// </summary>
    [Register ("ArriveLocationUI")]
    public class ArriveLocationUI : NavBarBarcodeState
    {
        // handler is used to hit the server and provide network support
        ArriveLocationHandler dataHandler;

        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UIScrollView scrollView { get; set; }

        [Outlet]
        private UITextField uitfLocationCode { get; set; }

        [Outlet]
        private UIButton btnEnter { get; set; }

        [Outlet]
        private UIButton btnScan { get; set; }

        [Outlet]
        protected UILabel locationLabel { get; set; }

        /// <summary>
        /// The views the depart screen's change-scan task shows or hides.
        /// </summary>
        protected UITextView tvLocationName, tvName;
        protected UIView vwlLocation;
        protected UILabel zoneLabel;

        /// <summary>
        /// Where the location code's label is.
        /// </summary>
        protected nfloat yPosLocation
        {
            get { return locationLabel.Frame.Y; }
        }

        protected override void createDataHandler ()
        {
            // HandlerData holds onto the server based actions executed and the UI operations
            // managed by the handler. The application state holds onto the actual handler state
            // machine value.
            handlerData = new com.evderio.logistics.mobile.model.HandlerData ();
            dataHandler = new ArriveLocationHandler (currentActionController, handlerData);
        }

        protected override void initUI ()
        {
            initUI (true);
            btnEnter.TouchUpInside += (sender, e) => {
                // Exceptions from startArriveLocation are not caught here, unlike the add-stop
                // screen.
                startArriveLocation ();
            };

            btnScan.TouchUpInside += (sender, e) => {
                try {
                    UIStoryboard story = UIStoryboard.FromName ("Main", null);
                    // The scanner comes from the Main storyboard and calls back onReadBarcode on
                    // this screen.
                    BarcodeScannerUI vc = story.InstantiateViewController ("BarcodeScannerUI") as BarcodeScannerUI;
                    vc.barCodeListener = this;
                    doCameraScan (vc, this.onReadBarcode);
                }
                catch (Exception err) {
                    // A scanner failure is only logged through logException; no message is shown.
                    logException ("ArriveLocationUI.initUI() exception viewing map\n" + err.ToString ());
                }
            };
        }

        /// <summary>
        /// What both location screens set up: Back on the nav bar and, when bReturnReadsCode, the
        /// location field's return key (a hardware scanner ends its code with it), which reads the
        /// code as a scanned one.
        /// </summary>
        protected void initUI (bool bReturnReadsCode)
        {
            createBackButton (null);
            if (bReturnReadsCode)
                uitfLocationCode.EditingDidEndOnExit += OnEditLocation;
        }

        protected void OnEditLocation (object sender, EventArgs e)
        {
            onReadBarcode (((UITextField)sender).Text);
        }

        /// <summary>
        /// The location field starts empty and has the focus, so a hardware scanner types into it.
        /// </summary>
        public override void enterState (object stateInput)
        {
            base.enterState (stateInput);
            uitfLocationCode.Text = "";
            uitfLocationCode.BecomeFirstResponder ();
        }

        /// <summary>
        /// Arrives at the location whose code is in the field.
        /// </summary>
        private void startArriveLocation ()
        {
            dataHandler.arriveLocation (uitfLocationCode.Text.Trim ());
        }

        protected void showErrorMessage (string message, string field)
        {
            app.showOkDialog (ApplicationData.DIALOG_INPUT_REQUIRED, field, field + " " + message);
        }

        /// <summary>
        /// A scanned code is handled just like pressing Enter once the scanner has been dismissed.
        /// </summary>
        public  override void onReadBarcode (string barcodeData)
        {
            this.dismissViewController (true, null);
            this.uitfLocationCode.Text = barcodeData;
            startArriveLocation ();
        }

        protected override  void backButtonPressed ()
        {
            // No try/catch here, so a failed transition propagates out of the back press.
            transitionToNewState (ZENRIVEXActionController.FD_VIEW_DASHBOARD);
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

            if (uitfLocationCode != null) {
                uitfLocationCode.Dispose ();
                uitfLocationCode = null;
            }

            if (btnEnter != null) {
                btnEnter.Dispose ();
                btnEnter = null;
            }

            if (btnScan != null) {
                btnScan.Dispose ();
                btnScan = null;
            }
        }

    
    }
}
