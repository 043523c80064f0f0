/*
 * Shows the current stop's unfinished job stops as a list that can be ticked, and hands the ticked
 * ones to the shared application data for completion. Ticks are kept only as checkmarks on the
 * table cells, not on the items. chooseStopToComplete and filterByTN therefore both read and write
 * the cells row by row, mapping row i back to the table source's item i. Select, or a row tap,
 * submits whatever is ticked at that moment; Enter ticks or clears all rows at once.
 */
using com.almevan.compatibility.java;
using com.almevan.mobile.data;
using Foundation;
using System;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    [Register ("ChooseStopCompleteUI")]
    public class ChooseStopCompleteUI : ListState
    {
        // handler is used to hit the server and provide network support
        ChooseStopCompleteHandler dataHandler;

        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UITableView tableView { get; set; }

        [Outlet]
        private UIButton btnSelect { get; set; }

        [Outlet]
        private UIButton btnEnter { get; set; }

        protected override void createDataHandler ()
        {
            // used to initialize all network based processing and references to views
            // being used by the activity
            handlerData = new com.evderio.logistics.mobile.model.HandlerData ();
            dataHandler = new ChooseStopCompleteHandler (currentActionController, handlerData);
        }

        protected override void initUI ()
        {
            initUI (tableView, navBar);
            setEditable (tableView, true);

            // initialize select button on press
            btnSelect.TouchUpInside += (sender, e) => {
                try {
                    chooseStopToComplete ();
                } catch (Exception err) {
                    systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
                }
            };

            btnEnter.TouchUpInside += (sender, e) => {
                filterByTN ();
            };
        }
        protected override void showUI (bool bSetVisible)
        {
            // The selected stop's job stops, none ticked.
            if (bSetVisible)
                reloadList (tableView);
            tableView.Hidden = !bSetVisible;
            btnSelect.Hidden = !bSetVisible;
            btnEnter.Hidden = !bSetVisible;
        }
        public  override void listItemSelected (int index, object item)
        {
            try {
                // A row tap also submits whatever is ticked when it runs.
                chooseStopToComplete ();
            } catch (Exception err) {
                systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
            }
        }

        /// <summary>
        /// The selected stop's job stops that are not complete, a row each, ticked by a tap.
        /// </summary>
        public override Vector getListItems ()
        {
            Vector vItems = new Vector ();
            // With no current stop, the list stays empty.
            StopItem stop = app.getData ().getCurrentStop ();
            if (stop != null)
                foreach (JobStopItem jsitem in stop.vJobStops)
                    if (jsitem.JobStopStatus != "Completed")
                        vItems.addElement (new EcListItem (jsitem.JobNumber + " " + (jsitem.StopType == JobStopItem.PICKUP ? "Pickup" : "Delivery") + " " + jsitem.name, 0, jsitem));
            return vItems;
        }

        /// <summary>
        /// The ticked job stops are completed (ApplicationData.checkChooseStopComplete).
        /// </summary>
        private void chooseStopToComplete ()
        {
            EcTableViewSource tableSource = (EcTableViewSource)tableView.Source;
            Vector vTicked = new Vector ();
            // Row i of section 0 pairs with the source's item i, so the ticked JobStopItems are
            // collected in table order.
            for (int i = 0; i < tableSource.size (); i++)
                if (tableView.CellAt (NSIndexPath.FromRowSection (i, 0)).Accessory == UITableViewCellAccessory.Checkmark)
                    vTicked.addElement (((EcListItem)tableSource.getObject (i)).objData);
            // The ticked set, which is an empty vector when nothing is ticked, goes onto the
            // shared application data first, because checkChooseStopComplete takes no arguments.
            app.getData ().vJobStopsToSetCompleted = vTicked;
            app.getData ().checkChooseStopComplete ();
        }

        /// <summary>
        /// Ticks every job stop, or none when all are ticked: the screen selects all or none of
        /// the stops, then completes them.
        /// </summary>
        private void filterByTN ()
        {
            EcTableViewSource tableSource = (EcTableViewSource)tableView.Source;
            bool bAllTicked = true;
            // bAllTicked starts true, so an empty table counts as all ticked and the second loop
            // has no rows to change.
            for (int i = 0; i < tableSource.size (); i++)
                bAllTicked &= tableView.CellAt (NSIndexPath.FromRowSection (i, 0)).Accessory == UITableViewCellAccessory.Checkmark;
            // With 3 rows and 2 ticked, bAllTicked is false and all 3 rows get a checkmark.
            // Pressing again finds all 3 ticked and clears them.
            for (int i = 0; i < tableSource.size (); i++)
                tableView.CellAt (NSIndexPath.FromRowSection (i, 0)).Accessory = bAllTicked ? UITableViewCellAccessory.None : UITableViewCellAccessory.Checkmark;
        }

        protected override  void backButtonPressed ()
        {
            transitionToNewState (ZENRIVEXActionController.FD_VIEW_DASHBOARD);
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

            if (btnEnter != null) {
                btnEnter.Dispose ();
                btnEnter = null;
            }
        }
    }
}
