/*
 * Collects a starting mileage, ZIP and zone and passes them to the handler's createManifest when
 * Enter is tapped. createDataHandler wraps the three text-field outlets in TextFieldWrapper
 * objects on the handler, so the handler and this screen refer to the same fields. initUI lays out
 * the fields, moves focus from ZIP to zone when the ZIP keyboard's Done key is pressed, and styles
 * and places the Enter button. showUI adds the navigation bar on a visible show and sets the
 * scroll content size.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("CreateManifestUI")]
    public partial class CreateManifestUI : NavBarState
    {
        /// <summary>
        /// Made in createDataHandler and also published as BaseController.baseHandler; the Enter
        /// delegate and backButtonPressed both use it.
        /// </summary>
        private CreateManifestHandler dataHandler;

        // View controls.
        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UIScrollView scrollView { get; set; }

        [Outlet]
        private UITextField tfStartZone { get; set; }

        [Outlet]
        private UITextField tfStartZip { get; set; }

        [Outlet]
        private UITextField tfStartMileage { get; set; }

        [Outlet]
        private UIButton btnEnter { get; set; }

        /**
        * Access to cached data fields belonging to controller class.
        */
        protected override void createDataHandler()
        {
            this.dataHandler = new CreateManifestHandler();
            BaseController.baseHandler = this.dataHandler;
            // The wrappers take the outlets as they are when this runs, so the outlets must
            // already be connected, and a later reassignment of a field is not seen by its
            // wrapper.
            this.dataHandler.tfStartZone = new TextFieldWrapper(this.tfStartZone);
            this.dataHandler.tfStartZip = new TextFieldWrapper(this.tfStartZip);
            this.dataHandler.tfStartMileage = new TextFieldWrapper(this.tfStartMileage);
        }

        protected override void initUI()
        {
            // The base setup receives the navigation bar before the fields are laid out.
            initUI(navBar);
            int inputFontSize = Utility.getInputBoxFontSizeByDeviceType();

            AppDelegate appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            IOSDevice device = appDelegate.device;

            // Setup mileage input box.
            this.tfStartMileage.Frame = new CoreGraphics.CGRect(tfStartMileage.Frame.X, ViewUIConstants.STANDARD_HEIGHT_32,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);
            this.tfStartMileage.Placeholder = Strings.start_mileage;
            this.tfStartMileage.Font = UIFont.FromName(
                    Constants.REGULAR_FONT_NAME, inputFontSize);
            
            // Setup zip input box.
            this.tfStartZip.Frame = new CoreGraphics.CGRect(tfStartZip.Frame.X, ViewUIConstants.STANDARD_HEIGHT_120,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);
            this.tfStartZip.ReturnKeyType = UIReturnKeyType.Done;
            // Pressing Done on the ZIP keyboard ends editing and runs OnEditZip. Only this field
            // gets the Done return key.
            this.tfStartZip.EditingDidEndOnExit += OnEditZip;

            // Setup zone input box.
            this.tfStartZone.Frame = new CoreGraphics.CGRect(this.tfStartZone.Frame.X, ViewUIConstants.STANDARD_HEIGHT_208,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);
            this.tfStartZone.Placeholder = Strings.zone;
            this.tfStartZone.Font = UIFont.FromName(Constants.REGULAR_FONT_NAME,
                    inputFontSize);

            // Setup Enter button styling.
            this.btnEnter.SetTitle(Strings.enter, UIControlState.Normal);
            this.btnEnter.TitleLabel.Font = UIFont.FromName(
                    Constants.REGULAR_FONT_NAME, Utility.getButtonFontSizeByDeviceType());

            // customizeButton's result replaces the outlet's button. The frame is set afterwards,
            // so it overrides the position and width and keeps only the height customizeButton
            // gave.
            this.btnEnter = this.customizeButton(this.btnEnter,
                                    UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_BLUE), device.deviceBounds.Width,
                                    ViewUIConstants.STANDARD_HEIGHT_72);

            btnEnter.Frame = new CoreGraphics.CGRect(ViewUIConstants.X_POSITION_EIGHTH, ViewUIConstants.STANDARD_HEIGHT_72,
                          ViewUIConstants.STANDARD_WIDTH, this.btnEnter.Frame.Height);

            // Enter reads the three texts at tap time and passes them as mileage, ZIP and zone, in
            // that order. Nothing is checked here before the call.
            EventHandler handleEnter = delegate (Object sender, EventArgs e)
            {
                this.dataHandler.createManifest(
                    this.tfStartMileage.Text,
                    this.tfStartZip.Text,
                    this.tfStartZone.Text);
            };
            this.btnEnter.TouchUpInside += handleEnter;
        }

        /**
         * Update UI in this state based on changes to data fields or proceed
         * to next state
         *
         * @param bSetVisible should the view for this activity be visible
         */
        protected override void showUI(bool bSetVisible)
        {
            // Only a visible show adds the navigation bar and its title; the content size is set
            // on every call.
            if (bSetVisible == true)
            {
                this.View.AddSubview(navBar);
                navBar.PushNavigationItem(new UINavigationItem(Strings.create_manifest), true);
            }

            this.PositionControls();
        }

        protected override void backButtonPressed()
        {
            // Returns to whichever state the handler recorded as previous.
            transitionToState(this.dataHandler.previousState);
        }

        /// <summary>
        /// After the ZIP the driver goes on to the zone.
        /// </summary>
        private void OnEditZip(object sender, EventArgs e)
        {
            this.tfStartZone.BecomeFirstResponder();
        }

        /// <summary>
        /// The controls keep the frames initUI gave them.
        /// </summary>
        private void PositionControls()
        {
            // The content height is the sum of STANDARD_HEIGHT_208 and STANDARD_HEIGHT_120, the
            // two Y constants used for the zone and ZIP fields; the width follows the view.
            this.scrollView.ContentSize = new CGSize(this.View.Frame.Width, ViewUIConstants.STANDARD_HEIGHT_208 + ViewUIConstants.STANDARD_HEIGHT_120);
        }

        private void ReleaseDesignerOutlets()
        {

            // Each outlet is disposed and set to null, so a second call finds null and does
            // nothing.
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

            if (tfStartMileage != null)
            {
                tfStartMileage.Dispose();
                tfStartMileage = null;
            }

            if (tfStartZip != null)
            {
                tfStartZip.Dispose();
                tfStartZip = null;
            }

            if (tfStartZone != null)
            {
                tfStartZone.Dispose();
                tfStartZone = null;
            }

            if (btnEnter != null)
            {
                btnEnter.Dispose();
                btnEnter = null;
            }
        }
    }
}
