/*
 * Sends a location code, typed or scanned, to the handler's createEventForTask, reusing the
 * arrival screen's layout and adding a code field, an Enter button and a barcode button. initUI
 * runs the base setup with false and then adds its own controls. When the handler's task is
 * TASK_CHANGE_SCAN, the code field takes focus, the location name and a scan label are shown, and
 * the name, location picker and zone label are hidden. Enter and a barcode read end in the same
 * call, but only Enter in change-scan mode rejects an empty code first.
 */
using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("DepartLocationUI")]
    public partial class DepartLocationUI : ArriveLocationUI
    {

        /// <summary>
        /// This screen's own handler, also published as BaseController.baseHandler; the task
        /// checks, the Enter delegate and the barcode path all use it.
        /// </summary>
        private DepartLocationHandler dataHandler;

        // View controls.
        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UIScrollView scrollView { get; set; }

        [Outlet]
        private UITextField tfLocationCode { get; set; }

        [Outlet]
        private UIButton btnEnter { get; set; }

        [Outlet]
        private UIButton btnScan { get; set; }


        /**
       * Default constructor.
       */
        public DepartLocationUI() : base()
        {
        }

        /**
        * Access to cached data fields belonging to controller class.
        */
        protected override void createDataHandler()
        {
            this.dataHandler = new DepartLocationHandler();
            BaseController.baseHandler = this.dataHandler;
        }

        protected override void initUI()
        {
            int inputFontSize = Utility.getInputBoxFontSizeByDeviceType();

            AppDelegate appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            IOSDevice device = appDelegate.device;

            // Setup UI for common logic in subclass.
            base.initUI(false);

            // Setup location code input box.
            this.tfLocationCode.Frame = new CoreGraphics.CGRect(tfLocationCode.Frame.X, this.yPosLocation + ViewUIConstants.STANDARD_HEIGHT_44,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);
            this.tfLocationCode.ReturnKeyType = UIReturnKeyType.Done;
            // Pressing Done on the keyboard ends editing and runs OnEditLocation.
            this.tfLocationCode.EditingDidEndOnExit += OnEditLocation;
            // Hidden by default; only change-scan mode shows it again below.
            this.locationLabel.Hidden = true;

            // Set focus to location code box and change title if change scan.
            if (this.dataHandler.logicScreenTask == Constants.TASK_CHANGE_SCAN)
            {
                // Focus goes straight to the code field, so typing can start without a tap.
                this.tfLocationCode.BecomeFirstResponder();
                this.tvLocationName.Hidden = false;
                this.tvName.Hidden = true;
                this.locationLabel.Hidden = false;
                this.vwlLocation.Hidden = true;
                // The label reads Strings.scan, which is also the field name used in the
                // empty-code error below.
                this.locationLabel.Text = Strings.scan;
                this.zoneLabel.Hidden = true;
            }

            // Setup Enter button.
            this.btnEnter.SetTitle(Strings.enter, UIControlState.Normal);
            this.btnEnter.TitleLabel.Font = UIFont.FromName(
                    Constants.REGULAR_FONT_NAME, Utility.getButtonFontSizeByDeviceType());

            // customizeButton's result replaces the button; the frame set after it keeps only its
            // height.
            this.btnEnter = this.customizeButton(this.btnEnter,
                                UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_BLUE), device.deviceBounds.Width,
                                ViewUIConstants.STANDARD_HEIGHT_72);

            this.tfLocationCode.Font = UIFont.FromName(Constants.REGULAR_FONT_NAME,
                    inputFontSize);

            btnEnter.Frame = new CoreGraphics.CGRect(ViewUIConstants.X_POSITION_EIGHTH, ViewUIConstants.STANDARD_HEIGHT_72,
                          ViewUIConstants.STANDARD_WIDTH, this.btnEnter.Frame.Height);

            EventHandler handleEnter = delegate (Object sender, EventArgs e)
            {
                // An empty code is rejected only in change-scan mode, with the label text naming
                // the field. In any other task an empty string is passed on to createEventForTask.
                if (tfLocationCode.Text == "" && this.dataHandler.logicScreenTask == Constants.TASK_CHANGE_SCAN)
                {
                    base.showErrorMessage(Strings.cannot_be_empty, locationLabel.Text);
                }
                else
                {
                    this.dataHandler.createEventForTask(this.tfLocationCode.Text);
                }
            };
            this.btnEnter.TouchUpInside += handleEnter;

            // Setup Barcode button.
            this.btnScan = UIButton.FromType(UIButtonType.RoundedRect);
            this.btnScan.SetTitle(Strings.scan_barcode, UIControlState.Normal);
            this.btnScan.TitleLabel.Font = UIFont.FromName(
                    Constants.REGULAR_FONT_NAME, Utility.getButtonFontSizeByDeviceType());
            this.btnScan = this.customizeButton(this.btnScan,
                                UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_GREY), device.deviceBounds.Width,
                                ViewUIConstants.STANDARD_HEIGHT_72);

            EventHandler handleScanBarcode = delegate (object sender, EventArgs e)
            {
                device.beginScanBarcode(this);
            };
            this.btnScan.TouchUpInside += handleScanBarcode;
            this.scrollView.AddSubview(this.btnScan);
            // In change-scan mode the scan button gets zero height and sits STANDARD_HEIGHT_88
            // below Enter, and the content height becomes the scroll view's frame height plus
            // X_POSITION_60. Otherwise it sits X_POSITION_32 below Enter at its own height.
            if (this.dataHandler.logicScreenTask == Constants.TASK_CHANGE_SCAN)
            {
                this.btnScan.Frame = new CoreGraphics.CGRect(this.btnScan.Frame.X, this.btnEnter.Frame.GetMaxY() + ViewUIConstants.STANDARD_HEIGHT_88,
                    this.btnScan.Frame.Size.Width, 0);
                this.scrollView.ContentSize = new CoreGraphics.CGSize(scrollView.ContentSize.Width, scrollView.Frame.Height + ViewUIConstants.X_POSITION_60);
            }
            else
            {
                this.btnScan.Frame = new CoreGraphics.CGRect(this.btnScan.Frame.X, this.btnEnter.Frame.GetMaxY() + ViewUIConstants.X_POSITION_32,
                    this.btnScan.Frame.Size.Width, this.btnScan.Frame.Size.Height);
            }
        }

        /**
        * Handle the event of a barcode being read in this UI state.
        *
        * @param barcodeData string of data from the barcode that has been read
        */
        public override void onReadBarcode(string barcodeData)
        {
            // A read is passed on with no empty check, unlike Enter in change-scan mode.
            createEvent(barcodeData);
        }

        /// <summary>
        /// A code read departs from its location, as Enter does.
        /// </summary>
        private void createEvent(string locationCode)
        {
            // The code goes through unchanged, with no trimming and no change of case.
            this.dataHandler.createEventForTask(locationCode);
        }

        private void ReleaseDesignerOutlets()
        {

            // Each outlet released here is disposed and set to null, so a second call finds null
            // and does nothing.
            if (navBar != null)
            {
                navBar.Dispose();
                navBar = null;
            }

            if (scrollView != null)
            {
                scrollView.Dispose();
                scrollView = null;
            }
        }
    }
}
