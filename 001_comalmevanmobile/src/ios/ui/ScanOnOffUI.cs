/*
 * Lets the user type or scan a piece reference and open its detail, and sets the scan options.
 * createDataHandler gives the ScanOnOffHandler the reference field and both choice boxes.
 * enterState then reads the scan mode, missing-piece prompt and last-N selection back from the
 * handler into the screen. A barcode read fills the field and fires the Enter button, so typed and
 * scanned references take the same path: a piece detail request carrying the reference and the
 * handler's location. Back returns to the state and arguments the handler holds.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using Foundation;

using com.almevan.mobile.ios.device;
using com.almevan.mobile.data;
using com.almevan.mobile.ios.barcode;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    [Register("ScanOnOffUI")]
    public class ScanOnOffUI : NavBarBarcodeState
    {
        /// <summary>
        /// Reused across calls: an existing handler is kept, so its settings survive while a
        /// piece's detail is shown.
        /// </summary>
        private ScanOnOffHandler dataHandler = null;
        /// <summary>
        /// Defaults that enterState overwrites from the handler on each loaded entry.
        /// </summary>
        private int scanMode = ScanOnOffHandler.SCAN_MODE_ON;
        private int promptMode = ScanOnOffHandler.PROMPT_UNCHECKED;

        #region Outlets

        [Outlet]
        UIButton btnEnter { get; set; }

        [Outlet]
        UIButton btnScan { get; set; }

        [Outlet]
        EcChoiceBox cbLastNScanned { get; set; }

        [Outlet]
        EcChoiceBox cbMissingPieces { get; set; }

        [Outlet]
        UILabel lblLastNScanned { get; set; }

        [Outlet]
        UINavigationBar navBar { get; set; }

        [Outlet]
        UIScrollView scrollView { get; set; }

        [Outlet]
        UITextField uitfPieceRef { get; set; }

        #endregion

        #region Com.Almevan.DormeVex.UI.ListState Methods

        public override void enterState(Object stateInput)
        {
            dataHandler.setStateInput(stateInput);
            if (viewLoaded)
            {
                // The scan button is visible only in SCAN_MODE_ON; any other mode hides it.
                scanMode = (int)dataHandler.getElement(ScanOnOffHandler.SCAN_MODE);
                if (scanMode == ScanOnOffHandler.SCAN_MODE_ON)
                    btnScan.Hidden = false;
                else
                    btnScan.Hidden = true;
                promptMode = (int)dataHandler.getElement(ScanOnOffHandler.MISSING_PIECE_PROMPT);
                // The prompt mode is used directly as the choice index into the list built in
                // initUI: 0 is current shift, 1 is start of day.
                cbMissingPieces.setText("");
                cbMissingPieces.setIndex(promptMode);
                cbLastNScanned.setText("");
                // LAST_N is an index into the list built in initUI; index 2 selects "50".
                cbLastNScanned.setIndex((int)dataHandler.getElement(ScanOnOffHandler.LAST_N));
            }
        }

        #endregion

        #region Com.Almevan.DormeVex.UI.Interface Methods

        protected override void createDataHandler()
        {
            // The handler keeps the scan and prompt modes while a piece's detail is shown.
            if (dataHandler == null)
                dataHandler = new ScanOnOffHandler(this);
            // It reads the reference field and lists the scanned and the missing pieces.
            dataHandler.tfPieceReference = new TextFieldWrapper(uitfPieceRef);
            // The handler keeps these same choice box instances, so its changes show on screen.
            dataHandler.cbScanned = cbLastNScanned;
            dataHandler.cbMissingPieces = cbMissingPieces;
        }

        protected override void initUI()
        {
            initUI(navBar);
            acceptBarcodeScans(uitfPieceRef);
            cbLastNScanned.initUI(null);
            cbMissingPieces.initUI(null);
            // Index 0 means "all"; every other entry is a piece count as text.
            String[] list = new String[] { "all", "25", "50", "75", "100", "150", "200", "250", "300", "350", "400", "450", "500" };
            cbLastNScanned.refreshButtonList(list);
            cbLastNScanned.setIndex((int)dataHandler.getElement(ScanOnOffHandler.LAST_N));
            String[] list2 = new String[] { "from start of current shift", "from start of day" };
            cbMissingPieces.refreshButtonList(list2);
            cbMissingPieces.setIndex((int)dataHandler.getElement(ScanOnOffHandler.MISSING_PIECE_PROMPT));
            // Attached once here, not on each entry, so taps do not stack handlers.
            btnEnter.TouchUpInside += btnEnterClickAction;
            btnScan.TouchUpInside += btnScanClickAction;
        }

        public override void onReadBarcode(string barcodeData)
        {
            uitfPieceRef.Text = barcodeData;
            // Firing TouchUpInside runs btnEnterClickAction, so a scan behaves exactly like typing
            // a reference and tapping Enter.
            btnEnter.SendActionForControlEvents(UIControlEvent.TouchUpInside);
        }

        protected override void backButtonPressed()
        {
            // SCAN_ON_OFF_RETURN must hold a boxed int state id; its arguments are passed on as a
            // string.
            app.requestStateChange(StateControl.SC_GO_TO, (int)dataHandler.getElement(ScanOnOffHandler.SCAN_ON_OFF_RETURN),
                (String)dataHandler.getElement(ScanOnOffHandler.SCAN_ON_OFF_RETURN_ARGS));
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Passes the selected index, matching how enterState restores it.
        /// </summary>
        void onCbMissingPiecesReleased(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
            dataHandler.updateMissingPiecePrompt(selectedIndex);
        }

        /// <summary>
        /// Passes the button's text rather than its index; selecting index 1 passes "25".
        /// </summary>
        void onCbLastNScannedReleased(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
            dataHandler.updateLastN(ecChoiceBox.buttons[selectedIndex]);
        }      

        /// <summary>
        /// Disposes and nulls each outlet; the null checks allow repeated calls.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (btnEnter != null)
            {
                btnEnter.Dispose();
                btnEnter = null;
            }

            if (btnScan != null)
            {
                btnScan.Dispose();
                btnScan = null;
            }

            if (cbLastNScanned != null)
            {
                cbLastNScanned.Dispose();
                cbLastNScanned = null;
            }

            if (cbMissingPieces != null)
            {
                cbMissingPieces.Dispose();
                cbMissingPieces = null;
            }

            if (lblLastNScanned != null)
            {
                lblLastNScanned.Dispose();
                lblLastNScanned = null;
            }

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

            if (uitfPieceRef != null)
            {
                uitfPieceRef.Dispose();
                uitfPieceRef = null;
            }
        }
        #endregion

        #region Event Methods

        private void btnEnterClickAction(object sender, EventArgs args)
        {
            // Resigning first responder closes the keyboard before the state switch.
            uitfPieceRef.ResignFirstResponder();
            // The reference is sent as typed, even when empty; "ABC" with location "L1" becomes
            // ABC, delimiter, L1.
            app.requestStateChange(StateControl.SC_SWITCH_TASK, StateControl.SC_PIECE_DETAIL, uitfPieceRef.Text + StateControl.SC_DELIMITER +
                ((String)dataHandler.getElement(ScanOnOffHandler.LOCATION)));
        }

        private void btnScanClickAction(object sender, EventArgs args)
        {
            // Starts a scan through the base state; its result arrives in onReadBarcode.
            scanBarcode();
        }

        #endregion
    }
}
