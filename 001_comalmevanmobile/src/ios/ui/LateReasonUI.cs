/*
 * Lets the user pick a late reason from a list and add a note, then hands both to the handler's
 * createEventForTask when Enter is tapped. initUI fills the choice box from consecutive field
 * descriptors, shows the model's current reason, and lays out the box, the note field and the
 * Enter button. showUI adds the navigation bar on a visible show, and Back returns to the
 * handler's previous state.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("LateReasonUI")]
    public class LateReasonUI : NavBarState
    {
        /// <summary>
        /// Made in createDataHandler and published as BaseController.baseHandler. initUI reads its
        /// descriptors and model fields without a check, so it must exist before initUI runs.
        /// </summary>
        private LateReasonHandler dataHandler;

        // View controls.
        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UIScrollView scrollView { get; set; }

        [Outlet]
        private EcChoiceBox cbLateReason { get; set; }

        [Outlet]
        private UITextField tfNote { get; set; }

        [Outlet]
        private UIButton btnEnter { get; set; }

        /**
      * Access to cached data fields belonging to controller class.
      */
        protected override void createDataHandler()
        {
            this.dataHandler = new LateReasonHandler();
            BaseController.baseHandler = this.dataHandler;
        }

        protected override void initUI()
        {
            int inputFontSize = Utility.getInputBoxFontSizeByDeviceType();

            AppDelegate appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            IOSDevice device = appDelegate.device;

            // Setup late reason input box.
            this.cbLateReason.isEditable = false;
            // The list is cleared first, so a repeated setup rebuilds it instead of appending
            // duplicates.
            this.cbLateReason.clearItems();
            int i = 0;
            // Reads the descriptors at FIELD_LATE_REASON + 0, + 1 and so on, stopping at the first
            // null. For example, non-null entries at 0, 1 and 2 with a null at 3 give three
            // reasons; an entry after a gap is never reached.
            while (dataHandler.fieldDescriptors[Constants.FIELD_LATE_REASON + i] != null)
            {
                string label = dataHandler.fieldDescriptors[Constants.FIELD_LATE_REASON + i];
                this.cbLateReason.addItem(label);
                i++;
            }

            // The box starts on the reason already held in the model.
            this.cbLateReason.tfField.Text = this.dataHandler.fieldsFromModel[Constants.FIELD_LATE_REASON];
            this.cbLateReason.Frame = new CoreGraphics.CGRect(cbLateReason.Frame.X, ViewUIConstants.STANDARD_HEIGHT_32,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);

            // Setup note input box.
            this.tfNote.Frame = new CoreGraphics.CGRect(tfNote.Frame.X, ViewUIConstants.STANDARD_HEIGHT_120,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);
            this.tfNote.Font = UIFont.FromName(Constants.REGULAR_FONT_NAME,
                inputFontSize);
            
            // Setup Enter button.
            this.btnEnter.SetTitle(Strings.enter, UIControlState.Normal);
            this.btnEnter.TitleLabel.Font = UIFont.FromName(
                    Constants.BOLD_FONT_NAME, Utility.getButtonFontSizeByDeviceType());

            // customizeButton's result replaces the outlet's button; the frame set next keeps only
            // its height.
            this.btnEnter = this.customizeButton(this.btnEnter,
                                UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_BLUE), device.deviceBounds.Width,
                                ViewUIConstants.STANDARD_HEIGHT_72);

            btnEnter.Frame = new CoreGraphics.CGRect(ViewUIConstants.X_POSITION_EIGHTH, ViewUIConstants.STANDARD_HEIGHT_72,
                          ViewUIConstants.STANDARD_WIDTH, this.btnEnter.Frame.Height);


            EventHandler handleEnter = delegate (Object sender, EventArgs e)
            {
                // The reason is passed as its displayed text, not as an index, followed by the
                // note text as read at tap time.
                this.dataHandler.createEventForTask(this.cbLateReason.tfField.Text, this.tfNote.Text);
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
            if (bSetVisible == true)
            {
                this.View.AddSubview(navBar);
                navBar.PushNavigationItem(new UINavigationItem(Strings.late_reason), true);
            }

            this.PositionControls();
        }

        protected override void backButtonPressed()
        {
            // Returns to whichever state the handler recorded as previous.
            transitionToState(this.dataHandler.previousState);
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

            if (cbLateReason != null)
            {
                cbLateReason.Dispose();
                cbLateReason = null;
            }

            if (tfNote != null)
            {
                tfNote.Dispose();
                tfNote = null;
            }

            if (btnEnter != null)
            {
                btnEnter.Dispose();
                btnEnter = null;
            }
        }
    }
}
