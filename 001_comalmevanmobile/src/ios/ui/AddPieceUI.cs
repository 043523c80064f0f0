/*
 * Screen for adding a piece to the current stop. createDataHandler binds the handler to the
 * screen's fields by tag, and enterState hands it the current stop. initUI attaches the button and
 * choice-box handlers once, then lays the screen out from the saved scan mode, prompt mode,
 * receiver prompt and service type; every choice-box selection saves its preference and runs
 * initUI again. A reference from the Enter button or a scan is trimmed, then submitted to the
 * handler, or sent to a service-type dialog when no service type is saved. Failures show in an
 * alert.
 */
using System;
using UIKit;
using com.almevan.mobile.ios.ui;
using Foundation;
using com.almevan.mobile.data;
using com.almevan.mobile;
using CoreGraphics;
using com.almevan.compatibility.java;
using com.almevan.mobile.ebo.exception;
using AlmevanCommonLibraryiOS.iOS;
using com.almevan.mobile.ios.objc;
using java.util;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// Add Delivery piece.  
	/// </summary>
	[Register ("AddPieceUI")]
    public class AddPieceUI : NavBarBarcodeState
    {
        private AddPieceHandler dataHandler;

        /// <summary>
        /// Mirrors the SCAN_MODE_ID preference; the choice box's index is stored as the mode
        /// itself.
        /// </summary>
        private int scanMode;
        private int promptMode;
        /// <summary>
        /// Set once initUI has attached every handler. Without it, each re-run of initUI would
        /// attach another copy, so one selection would call its handler, and initUI, several times.
        /// </summary>
        private bool bHandlersAttached;

        /// <summary>
        /// These buttons are connected by the screen's XIB before initUI runs.
        /// </summary>
        UIButton btnBack;
        UIButton btnScan;
        UIButton btnEnter;

		[Outlet]
		UINavigationBar navBar { get; set; }

		[Outlet]
		UIScrollView scrollView { get; set; }

		public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);
            // The current stop is read each time the state is entered, so the piece goes to the
            // stop that was current at entry.
            dataHandler.loadStateInput(new StopPassedData(app.getData().getCurrentStop()));
        }

        protected override void createDataHandler()
        {
            dataHandler = new AddPieceHandler();
            // The handler reads the reference and fills the piece's choices.
            dataHandler.tfPieceReference = new TextFieldWrapper((UITextField)findViewById(Constants.textDeliveryReference));
            dataHandler.tfPieceAlias = new TextFieldWrapper((UITextField)findViewById(Constants.textPieceAlias));
            dataHandler.cbPieceType = (EcChoiceBox)findViewById(Constants.choicePieceType);
            dataHandler.cbPackageType = (EcChoiceBox)findViewById(Constants.choicePackageType);
            dataHandler.cbContainer = (EcChoiceBox)findViewById(Constants.choiceContainer);
            dataHandler.cbJobStopPU = (EcChoiceBox)findViewById(Constants.choiceJobStopPU);
            dataHandler.cbJobStopDL = (EcChoiceBox)findViewById(Constants.choiceJobStopDL);
        }

        protected override void initUI()
        {
            // Initialize Scanner View.
            base.initUI();

            if (bHandlersAttached == false)
            {
                btnBack.TouchUpInside += btnBack_TouchUpInside;

                btnScan.TouchUpInside += btnScan_TouchUpInside;

                btnEnter.TouchUpInside += ((object a, EventArgs b) => 
                {
                    enterButtonPressed(false);
                });
            }

            // The bar holds the view tagged btnMenuScanPiece, whose position places the buttons
            // when the receiver name is hidden.
            UIView ecBar = findViewById(Constants.barView9);

            EcChoiceBox ebScanMode = (EcChoiceBox)findViewById(Constants.choiceEntryMode);
            // Because initUI is called again after each selection, these handlers are attached
            // on its first run only.
            if (bHandlersAttached == false)
                ebScanMode.dialogSelectedEventListener += new EcChoiceBox.dialogSelectedEventHandler(ebScanMode_handleDialogSelectedEvent);

            EcChoiceBox ebPromptType = (EcChoiceBox)findViewById(Constants.choiceRefEntryType);
            if (bHandlersAttached == false)
                ebPromptType.dialogSelectedEventListener += new EcChoiceBox.dialogSelectedEventHandler(ebPromptType_handleDialogSelectedEvent);

            EcLabel tvClientMessage = (EcLabel)findViewById(Constants.textClientCustomMessage);

            EcChoiceBox ebDeliveryMode = (EcChoiceBox)findViewById(Constants.choiceDeliveryMode);
            if (bHandlersAttached == false)
                ebDeliveryMode.dialogSelectedEventListener += new EcChoiceBox.dialogSelectedEventHandler(ebDeliveryMode_handleDialogSelectedEvent);
            bHandlersAttached = true;

            EcLabel lblRecipient = (EcLabel)findViewById(Constants.textDeliveryName);

            ((EcLabel)findViewById(Constants.textDeliveryName)).Text = dataHandler.getPlaceholderName();

            // Missing preferences fall back to auto scan mode and the default prompt mode.
            scanMode = Preference.getPreferenceAsInt(Constants.SCAN_MODE_ID, Constants.SCAN_MODE_AUTO_ID);
            promptMode = Preference.getPreferenceAsInt(Constants.PROMPT_MODE_ID, Constants.DEFAULT_PROMPT_MODE);

            // Manual and auto modes also restore the reference entry type from promptMode; prompt
            // mode leaves that choice as it is.
            if (scanMode == Constants.SCAN_MODE_MANUAL_ID)
            {
                ((EcChoiceBox)findViewById(Constants.choiceEntryMode)).setIndex(Constants.SCAN_MODE_MANUAL_ID);
                ((EcChoiceBox)findViewById(Constants.choiceRefEntryType)).setIndex(promptMode);
            }
            else if (scanMode == Constants.SCAN_MODE_PROMPT_ID)
            {
                ((EcChoiceBox)findViewById(Constants.choiceEntryMode)).setIndex(Constants.SCAN_MODE_PROMPT_ID);
            }
            else
            {
                ((EcChoiceBox)findViewById(Constants.choiceEntryMode)).setIndex(Constants.SCAN_MODE_AUTO_ID);
                ((EcChoiceBox)findViewById(Constants.choiceRefEntryType)).setIndex(promptMode);
            }

            // The receiver name row, its label and the recipient service choice show only when the
            // receiver prompt preference equals DELIVERY_RECEIVER_PROMPT_ON.
            Boolean bShowReceiverName = Preference.getPreferenceAsInt(Constants.DELIVERY_RECEIVER_PROMPT_PREFERENCE, Constants.DELIVERY_RECEIVER_PROMPT_DEFAULT) == Constants.DELIVERY_RECEIVER_PROMPT_ON;

            if (bShowReceiverName)
            {
                ((EcLabel)findViewById(Constants.label21)).Hidden = false;
                ((EcLabel)findViewById(Constants.label21)).Enabled = true;
                ((EcLabel)findViewById(Constants.label21)).setVisible(true);

                lblRecipient.Hidden = false;
                lblRecipient.Enabled = true;
                lblRecipient.setVisible(true);

                ((EcChoiceBox)findViewById(Constants.choiceRecipientServiceType)).Hidden = false;
                ((EcChoiceBox)findViewById(Constants.choiceRecipientServiceType)).Enabled = true;
                ((EcChoiceBox)findViewById(Constants.choiceRecipientServiceType)).setVisible(true);
            }
            else
            {
                // The placeholder set above is cleared, so no name shows when the row is hidden.
                lblRecipient.Text = String.Empty;
                ((EcLabel)findViewById(Constants.label21)).Hidden = true;
                ((EcLabel)findViewById(Constants.label21)).Enabled = false;

                lblRecipient.Hidden = true;
                lblRecipient.Enabled = false;
                lblRecipient.setVisible(false);

                // Both buttons move to the tagged bar view's position, one Enter-button height
                // lower, with Enter 25 points left and Scan 25 points right. With the tagged view
                // at (100, 10) and a 44-point button, Enter lands at (75, 54) and Scan at (125,
                // 54). The location is set outright, so re-runs of initUI give the same place.
                CGRect btnFrame = btnEnter.Frame;

                btnFrame.Location = locationOfTag(ecBar, Constants.btnMenuScanPiece);
                btnFrame.Y += btnEnter.Frame.Height;
                btnFrame.X -= 25.0F;
                btnEnter.Frame = btnFrame;
                btnEnter.SetNeedsDisplay();


                btnFrame = btnScan.Frame;

                btnFrame.Location = locationOfTag(ecBar, Constants.btnMenuScanPiece);
                // Scan is lowered by the Enter button's height too, which keeps the pair level.
                btnFrame.Y += btnEnter.Frame.Height;
                btnFrame.X += 25.0F;
                btnScan.Frame = btnFrame;
                btnScan.SetNeedsDisplay();
            }

            // Under returns service, both buttons move down by the Enter height plus
            // Constants.paddingTwenty, added to their current frames, and the scroll view starts
            // four such steps below the navigation bar's bottom edge.
            if (Constants.RETURNS_SERVICE == Preference.getPreferenceAsInt(Constants.SERVICE_TYPE_PREFERENCE, Constants.NO_SERVICE))
            {
                CGRect btnFrame = btnEnter.Frame;
                btnFrame.Y += addPadding(btnEnter.Frame.Height, Constants.paddingTwenty);
                btnEnter.Frame = btnFrame;
                btnEnter.SetNeedsDisplay();

                btnFrame = btnScan.Frame;

                btnFrame.Y += addPadding(btnEnter.Frame.Height, Constants.paddingTwenty);

                btnScan.Frame = btnFrame;
                btnScan.SetNeedsDisplay();

                btnFrame = scrollView.Frame;
                // With a 44-point nav bar at Y 20 and a 44-point button, the scroll view's Y is 64
                // + 4 × (44 + Constants.paddingTwenty).
                btnFrame.Y = navBar.Frame.Y + navBar.Frame.Height + 4 * addPadding(btnEnter.Frame.Height, Constants.paddingTwenty);
                scrollView.Frame = btnFrame;
                scrollView.SetNeedsDisplay();
            }

            // Index 0 stands for delivery service and 1 for any other type, the same mapping the
            // delivery-mode handler saves back.
            if (Constants.DELIVERY_SERVICE == Preference.getPreferenceAsInt(Constants.SERVICE_TYPE_PREFERENCE, Constants.NO_SERVICE))
            {
                ((EcChoiceBox)findViewById(Constants.choiceDeliveryMode)).setIndex(0);
            }
            else
            {
                ((EcChoiceBox)findViewById(Constants.choiceDeliveryMode)).setIndex(1);
            }
        }

        private void ebScanMode_handleDialogSelectedEvent(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
            // The selected index is saved as the mode, so the entry-mode choices must stay in the
            // order of the SCAN_MODE_* ids.
            scanMode = selectedIndex;
            Preference.setPreference(Constants.SCAN_MODE_ID, scanMode);

            // Switching to auto brings back the saved prompt type before initUI lays the screen
            // out.
            if (scanMode == Constants.SCAN_MODE_AUTO_ID)
            {
                ((EcChoiceBox)findViewById(Constants.choiceRefEntryType)).setIndex(promptMode);
            }

            // initUI is run again to apply the new mode; its handlers stay attached once.
            initUI();
        }

        private void ebPromptType_handleDialogSelectedEvent(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
            // Saved before initUI, which reads the preference back.
            promptMode = selectedIndex;
            Preference.setPreference(Constants.PROMPT_MODE_ID, promptMode);

            initUI();
        }

        private void ebDeliveryMode_handleDialogSelectedEvent(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
            ((EcChoiceBox)findViewById(Constants.choiceDeliveryMode)).setIndex(selectedIndex);

            // Index 0 saves DELIVERY_SERVICE and any other index saves THIS_SERVICE_TYPE; initUI
            // then maps these back to the choice box index.
            if (selectedIndex == 0)
            {
                Preference.setPreference(Constants.SERVICE_TYPE_PREFERENCE, Constants.DELIVERY_SERVICE);
            }
            else
            {
                Preference.setPreference(Constants.SERVICE_TYPE_PREFERENCE, Constants.THIS_SERVICE_TYPE);
            }
           
            initUI();
        }

        public override void onReadBarcode(String barcodeData)
        {
            // The scanned text replaces the reference field and is submitted as if Enter were
            // pressed.
            base.onReadBarcode(barcodeData);

            ((EcLabel)findViewById(Constants.textDeliveryReference)).Text = barcodeData;

            enterButtonPressed(true);
        }

        private void enterButtonPressed(Boolean bFromBarcodeScanner)
        {
            hideKeyboard();

            String sReference;

            try
            {
                // A null text becomes empty so that Trim below does not throw; an empty reference
                // still goes on.
                if (String.IsNullOrEmpty(((EcLabel)findViewById(Constants.textDeliveryReference)).Text))
                {
                    ((EcLabel)findViewById(Constants.textDeliveryReference)).Text = String.Empty;

                }

                sReference = ((EcLabel)findViewById(Constants.textDeliveryReference)).Text.Trim();

                // With no saved service type, the driver is asked to pick one of four types for
                // this reference, and the reference goes to that dialog instead of the handler.
                if (Constants.NO_SERVICE == Preference.getPreferenceAsInt(Constants.SERVICE_TYPE_PREFERENCE, Constants.NO_SERVICE))
                {
                    Int32[] liServices = {
                        Constants.THIS_SERVICE_TYPE, 
                        Constants.DELIVERY_SERVICE, 
                        Constants.PICKUP_SERVICE,
                        Constants.RETURNS_SERVICE
                    };

                    EcDialog ecDialog = new EcDialog();
                    ecDialog.chooseServiceTypeForPiece(this, sReference, liServices);
                }
                else
                {
                    submitReference(sReference);
                }
            }
            catch (CompatibleException cepEx)
            {
                // Communication failures get the message from handleNetworkProgressError, and any
                // other exception shows its own message; both end in the same failure alert.
                showNetworkError(HastyRetryCommunicationLayerException.handleNetworkProgressError(cepEx));
            }
            catch (Exception ex)
            {
                showError(ex.Message);
            }
        }

        protected override void backButtonPressed()
        {
            base.backButtonPressed();
            setNextState(null, false);
        }

        private void showFailureDialog(object data)
        {
            if (AlmevanServicesActivity.getThroughputMode())
            {
                AlmevanServicesActivity.ccclG20();
            }

            EcAlertDialog dialog = new EcAlertDialog(definition:
                new EcAlertDialog.EcAlertDialogDefinition(getParentViewController(), (string)data, EcAlertDialog.EcAlertDialogStyle.AlertDialogStyle_Cancel, EcAlertDialog.EcAlertDialogDelegateStyle.AlertDialogDelegateStyle_GenericPrimary));
            dialog.dialogDelegate += new EventHandler<EcAlertDialog.EcAlertDialogDelegateEventArgs>(dialogDelegateFailure);
            dialog.display();
        }

        private void btnBack_TouchUpInside(object a, EventArgs b)
        {
            backButtonPressed();
        }

        private void btnScan_TouchUpInside(object a, EventArgs b)
        {
            scanBarcode(true);
        }

        private void ebInfoType_handleDialogSelectedEvent(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
            // Buttons 0 to 3 prompt for four info keys in order; any other index does nothing.
            switch (buttonIndex)
            {
                case 0:
                    {
                        promptForInfo(Constants._269);
                    }
                    break;
                case 1:
                    {
                        promptForInfo(Constants._270);
                    }
                    break;
                case 2:
                    {
                        promptForInfo(Constants._271);
                    }
                    break;
                case 3:
                    {
                        promptForInfo(Constants._272);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The screen's views by their tags; the handler reads and fills the piece's.
        /// </summary>
        private UIView findViewById(int id)
        {
            // ViewWithTag searches the view and its descendants and returns null when no view has
            // the tag, so a missing tag makes later member access throw a NullReferenceException.
            return View.ViewWithTag(id);
        }

        /// <summary>
        /// The keyboard goes away.
        /// </summary>
        private void hideKeyboard()
        {
            View.EndEditing(true);
        }

        /// <summary>
        /// The reference goes to the handler, which adds it as a piece; the answers about an
        /// earlier reference do not hold for it.
        /// </summary>
        private void submitReference(String sReference)
        {
            // The trimmed reference and a fresh HandlerData are set before the handler's enter
            // call, which reads them.
            dataHandler.sPieceReference = sReference;
            dataHandler.PassedData = new com.evderio.logistics.mobile.model.HandlerData();
            dataHandler.enterButtonPressed(false);
        }

        private void showNetworkError(String message)
        {
            showFailureDialog(message);
        }

        private void showError(String message)
        {
            showFailureDialog(message);
        }

        /// <summary>
        /// Where the view with the tag sits in the bar.
        /// </summary>
        private CGPoint locationOfTag(UIView bar, int id)
        {
            // The point is in the coordinates of the tagged view's superview and is given to the
            // buttons as it is.
            return bar.ViewWithTag(id).Frame.Location;
        }

        private nfloat addPadding(nfloat height, int padding)
        {
            return height + padding;
        }

        /// <summary>
        /// Asks for the information of the key (a text lookup, which hands back its key).
        /// </summary>
        private void promptForInfo(int key)
        {
            // The key is also sent, as text, as the only value.
            app.getUI().getDataValues(true, key, JavaHelpers.toVector(new String[] { key.ToString() }), data => { });
        }

        private UIViewController getParentViewController()
        {
            return this;
        }

        /// <summary>
        /// The failure was shown; the driver stays on the screen.
        /// </summary>
        private void dialogDelegateFailure(object sender, EcAlertDialog.EcAlertDialogDelegateEventArgs args)
        {
        }

        /// <summary>
        /// Each outlet is disposed and cleared, so a second call skips it.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (navBar != null) {
                navBar.Dispose ();
                navBar = null;
            }
            if (scrollView != null) {
                scrollView.Dispose ();
                scrollView = null;
            }
        }
    }
}
