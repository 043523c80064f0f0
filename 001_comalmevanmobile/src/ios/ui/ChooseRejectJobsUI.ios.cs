/*
 * Lists the handler's job stops and lets the driver tick some, by selecting a row and pressing
 * Select or by tapping the row. Reject asks for confirmation, then sends the ticked stops' IDs to
 * the server. Ticks live on the EcListItem objects that getListItems caches in vItems, so the
 * table, the toggling and the reject request all read the same list. getListItems has to have
 * filled vItems before either button is used; showUI reloads the list when the screen is made
 * visible.
 */
using Foundation;
using System;
using UIKit;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register ("ChooseRejectJobsUI")]
    public class ChooseRejectJobsUI : ListState
    {
        // handler is used to hit the server and provide network support
        JobStopListHandler dataHandler;

        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UITableView tableView { get; set; }

        [Outlet]
        private UIButton btnSelect { get; set; }

        [Outlet]
        private UIButton btnReject { get; set; }


        protected override void createDataHandler ()
        {
            handlerData = new com.evderio.logistics.mobile.model.HandlerData ();
            // The handler supplies both the row list and the joined IDs of the ticked rows.
            dataHandler = new JobStopListHandler (currentActionController, handlerData);
        }

        protected override void initUI ()
        {
            initUI (tableView, navBar);
            btnSelect.TouchUpInside += (sender, e) => {
                try {
                    chooseJob ();
                }
                catch (Exception err) {
                    systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
                }
            };
            btnReject.TouchUpInside += (sender, e) => { 
                try  {
                    // Any failure here clears every tick before the error is shown, including the
                    // "No job stops selected" case, so the driver starts the choice over.
                    populateRejectList ();
                }
                catch (Exception err) {
                    invalidateJobs ();
                    systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
                }
            };
        }
        protected override void showUI (bool bSetVisible)
        {
            if (bSetVisible)
                reloadList (tableView);
            tableView.Hidden = !bSetVisible;
            btnSelect.Hidden = !bSetVisible;
            btnReject.Hidden = !bSetVisible;
        }
        public  override void listItemSelected (int index, object item)
        {
            try {
                chooseJob ();
            }
            catch (Exception err) {
                systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
            }
        }

        protected override  void backButtonPressed ()
        {
            // Back returns to the job chooser with no state input.
            transitionToNewState (ZENRIVEXActionController.FD_VIEW_CHOOSE_JOB, null);
        }

        /// <summary>
        /// These are the rows as last fetched. The table's row index is used directly as an index
        /// into this vector, so its order has to match the rows shown.
        /// </summary>
        private com.almevan.compatibility.java.Vector vItems;

        public override com.almevan.compatibility.java.Vector getListItems ()
        {
            // Each call replaces the cached vector with the handler's list.
            return vItems = dataHandler.getStopList (false);
        }

        public override UITableViewCellAccessory getCellAccessory (int row, object item)
        {
            // A cell's checkmark mirrors its item's bChecked, so a tick appears when an item is
            // toggled and the table is reloaded.
            return ((EcListItem)item).bChecked ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
        }

        /// <summary>
        /// Ticks the selected row's job stop, or takes its tick away; with no row selected, nothing.
        /// </summary>
        private void chooseJob ()
        {
            if (tableView.IndexPathForSelectedRow == null)
                return;
            // With row 2 selected, vItems element 2 is toggled. ReloadData then redraws its
            // accessory through getCellAccessory.
            EcListItem item = (EcListItem)vItems.elementAt ((int)tableView.IndexPathForSelectedRow.Row);
            item.setChecked (!item.bChecked);
            tableView.ReloadData ();
        }

        /// <summary>
        /// Once the driver confirms, the server drops the ticked job stops and the menu shows the
        /// stops left; with none ticked there is nothing to reject.
        /// </summary>
        private void populateRejectList ()
        {
            string jobStopIDs = dataHandler.getCheckedJobStopIDs (vItems);
            // An empty ID string means no row is ticked.
            if (jobStopIDs.Length == 0)
                throw new Exception ("No job stops selected");
            // Only the Yes button carries an action: the reject request, with the menu state as
            // the screen that takes the server's reply. The No button has no action attached.
            app.showDialog (ApplicationData.DIALOG_CONFIRM_REJECT_JOBS, "Reject Job", "Reject the selected job stops?",
                new com.almevan.mobile.ui.ButtonSpec (com.almevan.mobile.ui.ButtonSpec.YES, data => app.startHttp (HttpHandler.MODE_REJECT_JOB, (com.almevan.mobile.ui.IUI)app.getState (StateMachine.MENU_STATE), jobStopIDs)),
                new com.almevan.mobile.ui.ButtonSpec (com.almevan.mobile.ui.ButtonSpec.NO));
        }

        /// <summary>
        /// The ticks are taken away.
        /// </summary>
        private void invalidateJobs ()
        {
            foreach (EcListItem item in vItems)
                item.setChecked (false);
            tableView.ReloadData ();
        }

        private void ReleaseDesignerOutlets ()
        {
            if (navBar != null) {
                navBar.Dispose ();
                navBar = null;
            }

            if (tableView != null) {
                tableView.Dispose ();
                tableView = null;
            }

            if (btnSelect != null) {
                btnSelect.Dispose ();
                btnSelect = null;
            }

            if (btnReject != null) {
                btnReject.Dispose ();
                btnReject = null;
            }
        }
    }
}
