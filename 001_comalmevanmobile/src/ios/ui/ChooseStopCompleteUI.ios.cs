using com.almevan.mobile.data;
using Foundation;
using System;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// List screen for choosing which stop to complete, with optional filtering via Enter.
    /// </summary>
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
            // initialize select button on press
            btnSelect.TouchUpInside += (sender, e) => {
                try {
                    chooseStopToComplete ();
                } catch (Exception err) {
                    systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
                }
            };

            btnEnter.TouchUpInside += (sender, e) => {
                // The filter runs with no try/catch, so its errors are not shown as dialogs.
                filterByTN ();
            };
        }
        protected override void showUI (bool bSetVisible)
        {
            tableView.Hidden = !bSetVisible;
            btnSelect.Hidden = !bSetVisible;
            btnEnter.Hidden = !bSetVisible;
        }
        /// <summary>
        /// A row tap acts the same as Select; the index and item are ignored.
        /// </summary>
        public  override void listItemSelected (int index, object item)
        {
            try {
                chooseStopToComplete ();
            } catch (Exception err) {
                systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", err.Message, null);
            }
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
