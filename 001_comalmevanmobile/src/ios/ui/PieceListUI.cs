/*
 * Lists pieces under a filter given as the state config and opens the detail screen for a chosen
 * piece. initState stores the filter before calling the base, so it is already in place when
 * createDataHandler builds the PieceListHandler with it. The handler owns the list, and dataList
 * caches the Vector it returns; it is re-fetched after every handler call that can change it.
 * Tapping a header regroups the list. Tapping a piece either opens its detail or shows a wait
 * message, depending on the piece's pickup time.
 */
using System;
using System.CodeDom.Compiler;

using UIKit;
using Foundation;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("PieceListUI")]
    public class PieceListUI : ListState
    {
        private PieceListHandler dataHandler = null;
        /// <summary>
        /// Unfiltered by default, until initState overwrites it from stateConfig.
        /// </summary>
        private int pieceFilter = PieceListHandler.FILTER_PIECE_UNFILTERED;

        #region Outlets

        [Outlet]
        UITableView tableView { get; set; }

        [Outlet]
        UINavigationBar navBar { get; set; }

        #endregion

        #region Com.Almevan.DormeVex.UI.ListState Methods

        public override void initState(IApplication app, int stateID, Object stateConfig)
        {
            // stateConfig must be a boxed int; null throws NullReferenceException and any other
            // type throws InvalidCastException.
            pieceFilter = (int)stateConfig;
            base.initState(app, stateID, stateConfig);
        }

        #endregion

        #region Com.Almevan.DormeVex.UI.Interface Methods

        protected override void createDataHandler()
        {
            dataHandler = new PieceListHandler(this, pieceFilter);
            // Taken once when the handler is created; showUI and header taps re-fetch it.
            dataList = dataHandler.getPieceList();
        }

        protected override void initUI()
        {
            initUI(tableView, navBar);
        }

        /// <summary>
        /// The rows shown, and the list that shows them.
        /// </summary>
        private com.almevan.compatibility.java.Vector dataList;

        /// <summary>
        /// Returns the cached list, which changes only when dataList is reassigned.
        /// </summary>
        public override com.almevan.compatibility.java.Vector getListItems()
        {
            return dataList;
        }

        /// <summary>
        /// Returns this, so listView.reloadData is reloadList on tableView.
        /// </summary>
        private PieceListUI listView
        {
            get { return this; }
        }

        private void reloadData()
        {
            reloadList(tableView);
        }

        private void setMessageBoxText(String title, String message)
        {
            // Every message uses the DIALOG_INPUT_REQUIRED dialog id, with an OK button only.
            app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, title, message);
        }

        protected override void showUI(bool bSetVisible)
        {
            if (bSetVisible)
            {
                // The filter is reapplied first; the parameterless call then fetches the refreshed
                // result.
                dataHandler.getPieceList(pieceFilter);
                dataList = dataHandler.getPieceList();
                reloadList(tableView);
            }
        }

        public override void listItemSelected(int index, Object item)
        {
            PieceListData.PieceListItem pieceItem = (PieceListData.PieceListItem)item;
            // Header rows regroup and reload in place and never navigate.
            if (pieceItem.isHeader())
            {
                dataHandler.updateCurrentPieceListGroups();
                dataList = dataHandler.getPieceList();
                listView.reloadData();
            }
            else
            {
                // A piece without a pickup time opens its detail at once.
                if (pieceItem.getPickupDateTimeText() != null)
                {
                    DateTime pickupTime = (DateTime)pieceItem.getPickupDateTimeText();
                    // Detail opens only when the pickup time is now or past and the year is at
                    // least 2000. A default DateTime (year 1) falls to the message branch, as does
                    // any future time.
                    if (pickupTime.CompareTo(DateTime.Now) <= 0 && pickupTime.Year >= 2000)
                    {
                        app.requestStateChange(StateControl.SC_SWITCH_TASK, StateControl.SC_PIECE_DETAIL,
                            dataHandler.getPieceIDForPosition(index) + StateControl.SC_DELIMITER +
                            dataHandler.getLocationIDForPosition(index));
                    }
                    else
                    {
                        // A year of 3000 or later gets a message with no time. Otherwise the date
                        // is zero-padded, so month 3 and day 5 show as "03/05", followed by the
                        // year and the culture's short time.
                        if (pickupTime.Year >= 3000)
                            setMessageBoxText("Cannot Scan", "Wait until the load time");
                        else
                            setMessageBoxText("Cannot Scan", "Wait until the load time - " + (pickupTime.Month < 10 ? 
                                    "0" + pickupTime.Month : "" + pickupTime.Month) + "/" +
                                    (pickupTime.Day < 10 ? "0" + pickupTime.Day : "" + pickupTime.Day) + "/" + 
                                    pickupTime.Year + " " + pickupTime.ToString("t"));
                    }
                }
                else
                {
                    app.requestStateChange(StateControl.SC_SWITCH_TASK, StateControl.SC_PIECE_DETAIL,
                        dataHandler.getPieceIDForPosition(index) + StateControl.SC_DELIMITER +
                        dataHandler.getLocationIDForPosition(index));
                }
            }
        }

        protected override void backButtonPressed()
        {
            // Back always goes to the POD task, whatever screen opened the list.
            app.requestStateChange(StateControl.SC_SWITCH_TASK, StateControl.SC_POD);
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Disposes and nulls both outlets; the null checks allow repeated calls.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (tableView != null)
            {
                tableView.Dispose();
                tableView = null;
            }

            if (navBar != null)
            {
                navBar.Dispose();
                navBar = null;
            }
        }

        #endregion
    }
}
