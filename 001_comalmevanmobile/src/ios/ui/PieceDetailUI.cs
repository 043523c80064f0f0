/*
 * Shows one piece's details and lets the user start the action that is pending on it. Each entry
 * passes its input to the PieceDetailHandler. When the view is loaded, it asks the handler for
 * that piece's data and copies the handler's elements into the labels. The Done/Not Done button is
 * enabled only for an active piece with no blocking message. Pressing it dismisses the view and
 * requests the piece action task, built from values the handler still holds. Back only dismisses.
 * dataHandler stays null until createDataHandler runs, so that must come before enterState or
 * doneAction.
 */
using System;
using System.CodeDom.Compiler;

using UIKit;
using Foundation;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("PieceDetailUI")]
    public class PieceDetailUI : NavBarState
    {
        /// <summary>
        /// Null until createDataHandler; enterState and doneAction read every displayed value
        /// through it.
        /// </summary>
        private PieceDetailHandler dataHandler = null;

        #region Outlets

        [Outlet]
        UIButton btnDoneNotDone { get; set; }

        [Outlet]
        UILabel lblAction { get; set; }

        [Outlet]
        UILabel lblActionStatus { get; set; }

        [Outlet]
        UILabel lblAddrDL { get; set; }

        [Outlet]
        UILabel lblAddrPU { get; set; }

        [Outlet]
        UILabel lblAlias { get; set; }

        [Outlet]
        UILabel lblContainer { get; set; }

        [Outlet]
        UILabel lblDeclaredAmount { get; set; }

        [Outlet]
        UILabel lblDescription { get; set; }

        [Outlet]
        UILabel lblJob { get; set; }

        [Outlet]
        UILabel lblNameDL { get; set; }

        [Outlet]
        UILabel lblNamePU { get; set; }

        [Outlet]
        UILabel lblPieceType { get; set; }

        [Outlet]
        UILabel lblQuantity { get; set; }

        [Outlet]
        UILabel lblReference { get; set; }

        [Outlet]
        UILabel lblScanDateTime { get; set; }

        [Outlet]
        UILabel lblSendStatus { get; set; }

        [Outlet]
        UINavigationBar navBar { get; set; }

        [Outlet]
        UIScrollView scrollView { get; set; }

        #endregion

        #region Main State Thread Methods

        public override void enterState(object stateInput)
        {
            // The input is stored even when the view is not loaded yet, so doneAction and a later
            // entry can read it back as DATA_STATE_INPUT.
            dataHandler.setStateInput(stateInput);
            if (viewLoaded)
            {
                // The reference is handed to getPieceData before any element is read, so the
                // labels below reflect this piece and not the previous one.
                String piece = (String)dataHandler.getElement(PieceDetailHandler.DATA_STATE_INPUT);
                dataHandler.getPieceData(piece);
                setLabelText(lblAlias, (String)dataHandler.getElement(PieceDetailHandler.DATA_ALIAS));
                setLabelText(lblContainer, (String)dataHandler.getElement(PieceDetailHandler.DATA_CONTAINER));
                // The reference label shows the reference the piece was opened by.
                setLabelText(lblReference, piece);
                setLabelText(lblPieceType, (String)dataHandler.getElement(PieceDetailHandler.DATA_PIECE_TYPE));
                setLabelText(lblDescription, (String)dataHandler.getElement(PieceDetailHandler.DATA_DESCRIPTION));
                // Weight and quantity share one label; weight "12" and quantity "3" give "12 / 3".
                // A null element joins as an empty string, giving e.g. " / 3".
                setLabelText(lblQuantity, (String)dataHandler.getElement(PieceDetailHandler.DATA_WEIGHT) + " / " + (String)dataHandler.getElement(PieceDetailHandler.DATA_QUANTITY));
                setLabelText(lblDeclaredAmount, (String)dataHandler.getElement(PieceDetailHandler.DATA_DECLARED_AMOUNT));
                setLabelText(lblAddrPU, (String)dataHandler.getElement(PieceDetailHandler.DATA_ADDRESS_PU));
                setLabelText(lblNamePU, (String)dataHandler.getElement(PieceDetailHandler.DATA_COMPANY_PU));
                setLabelText(lblAddrDL, (String)dataHandler.getElement(PieceDetailHandler.DATA_ADDRESS_DL));
                setLabelText(lblNameDL, (String)dataHandler.getElement(PieceDetailHandler.DATA_COMPANY_DL));
                setLabelText(lblScanDateTime, (String)dataHandler.getElement(PieceDetailHandler.DATA_SCAN_DATE_TIME));
                setLabelText(lblSendStatus, (String)dataHandler.getElement(PieceDetailHandler.DATA_SEND_STATUS));
                setLabelText(lblActionStatus, (String)dataHandler.getElement(PieceDetailHandler.DATA_ACTION_STATUS));
                // lblActionDisp resolves to the lblAction outlet.
                setLabelText(lblActionDisp, (String)dataHandler.getElement(PieceDetailHandler.DATA_ACTION_DISP));
                setLabelText(lblJob, (String)dataHandler.getElement(PieceDetailHandler.DATA_JOB));
                // Disabled first so that an enabled state from an earlier entry does not carry
                // over when the conditions below fail.
                btnDoneNotDone.Enabled = false;
                // The button is enabled only when the piece is active and its no-action message is
                // empty; a null message throws here.
                if (((bool)dataHandler.getElement(PieceDetailHandler.DATA_IS_ACTIVE)) && ((String)dataHandler.getElement(PieceDetailHandler.DATA_NO_ACTION_MESSAGE)).Equals(""))
                {
                    // The title is set only on this branch; when the button stays disabled, it
                    // keeps whatever title it had before.
                    btnDoneNotDone.SetAttributedTitle((NSAttributedString)dataHandler.getElement(PieceDetailHandler.DATA_ACTION_BUTTON_TEXT), UIKit.UIControlState.Normal);
                    btnDoneNotDone.Enabled = true;
                }
            }
        }

        #endregion

        #region Com.Almevan.DormeVex.UI.Interface Methods

        protected override void createDataHandler()
        {
            // The handler is built with this view, so it can reach the view's state and
            // application.
            dataHandler = new PieceDetailHandler(this);
        }

        protected override void initUI()
        {
            // The base sets up the navigation bar; the tap handler is attached here, not in
            // enterState, so repeated entries do not stack handlers.
            initUI(navBar);
            btnDoneNotDone.TouchUpInside += doneAction;
        }

        /// <summary>
        /// The action's label, as enterState names it.
        /// </summary>
        UILabel lblActionDisp { get { return lblAction; } }

        private void setLabelText(UILabel label, String text)
        {
            // The label must be connected; a released (null) outlet throws here.
            label.Text = text;
        }

        /// <summary>
        /// Showing or hiding needs no work here; all refreshing happens in enterState.
        /// </summary>
        protected override void showUI(bool bSetVisible)
        {
        }

        protected override void backButtonPressed()
        {
            // Back only closes the view and requests no state change, unlike doneAction.
            DismissViewController(true, null);
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Disposes each outlet and sets it to null. The null checks let this run when outlets were
        /// never connected or were already released. After it runs, enterState would throw on the
        /// first label.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (btnDoneNotDone != null)
            {
                btnDoneNotDone.Dispose();
                btnDoneNotDone = null;
            }
            if (lblAction != null)
            {
                lblAction.Dispose();
                lblAction = null;
            }
            if (lblActionStatus != null)
            {
                lblActionStatus.Dispose();
                lblActionStatus = null;
            }
            if (lblAddrDL != null)
            {
                lblAddrDL.Dispose();
                lblAddrDL = null;
            }
            if (lblAddrPU != null)
            {
                lblAddrPU.Dispose();
                lblAddrPU = null;
            }
            if (lblAlias != null)
            {
                lblAlias.Dispose();
                lblAlias = null;
            }
            if (lblContainer != null)
            {
                lblContainer.Dispose();
                lblContainer = null;
            }
            if (lblDeclaredAmount != null)
            {
                lblDeclaredAmount.Dispose();
                lblDeclaredAmount = null;
            }
            if (lblDescription != null)
            {
                lblDescription.Dispose();
                lblDescription = null;
            }
            if (lblJob != null)
            {
                lblJob.Dispose();
                lblJob = null;
            }
            if (lblNameDL != null)
            {
                lblNameDL.Dispose();
                lblNameDL = null;
            }
            if (lblNamePU != null)
            {
                lblNamePU.Dispose();
                lblNamePU = null;
            }
            if (lblPieceType != null)
            {
                lblPieceType.Dispose();
                lblPieceType = null;
            }
            if (lblQuantity != null)
            {
                lblQuantity.Dispose();
                lblQuantity = null;
            }
            if (lblReference != null)
            {
                lblReference.Dispose();
                lblReference = null;
            }
            if (lblScanDateTime != null)
            {
                lblScanDateTime.Dispose();
                lblScanDateTime = null;
            }
            if (lblSendStatus != null)
            {
                lblSendStatus.Dispose();
                lblSendStatus = null;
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
        }

        #endregion
        #region Event Handlers

        private void doneAction(object sender, EventArgs args)
        {
            // The view is dismissed before the request. The argument joins reference, location and
            // task with SC_DELIMITER. For example, "P1", "L2" and "T" give P1, delimiter, L2,
            // delimiter, T. The values are those stored at the last entry.
            DismissViewController(true, null);
            app.requestStateChange(StateControl.SC_SWITCH_TASK, StateControl.SC_PIECE_ACTION, ((String)dataHandler.getElement(PieceDetailHandler.DATA_STATE_INPUT)) + StateControl.SC_DELIMITER +
                        ((String)dataHandler.getElement(PieceDetailHandler.DATA_LOCATION)) + StateControl.SC_DELIMITER + ((String)dataHandler.getElement(PieceDetailHandler.DATA_ACTION_BUTTON_TASK)));
        }

        #endregion
    }
}
