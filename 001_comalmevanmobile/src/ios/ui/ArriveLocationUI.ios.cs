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
