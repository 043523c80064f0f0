namespace com.almevan.mobile.ios.ui
{
    using Foundation;
    using System.CodeDom.Compiler;
    using UIKit;

    // data
    using com.almevan.mobile.data;
    using com.almevan.compatibility.java;
    using com.almevan.mobile.ui;
    using com.almevan.mobile.utils;

    [Register("StopResequenceUI")]
    public class StopResequenceUI : ListState
    {
        // Data handler
        private StopResequenceHandler dataHandler;

        public override void initState(IApplication app, int stateID, object stateConfig)
        {
            // Set before base.initState so the flag already holds during that call.
            bMustUpdate = true;

            base.initState(app, stateID, stateConfig);
        }

        protected override void createDataHandler()
        {
            dataHandler = new StopResequenceHandler(this);
        }

        bool bMustUpdate = true;

        protected override void initUI()
        {
            // The rows are the handler's stops, moved as the driver moves them; Back asks first.
            initUI(tableView, navBar);
            navBar.TopItem.Title = "Resequence Stops";

            // default the buttons to disabled
            btnSave.Enabled = false;

            // Saving runs only through the confirm callback; a null handler is logged, not thrown.
            btnSave.TouchUpInside += (s, e) => {
                ScreenUtils.confirmAction(ctx as PortalApp, ctx as PortalApp, "", S.Ask1, (s1, e1) =>
                {
                    if (dataHandler != null)
                        dataHandler.handleData(StopResequenceHandler.SAVE_RESEQUENCE, null, null);
                    else
                        System.Diagnostics.Debug.WriteLine("*** Error: Null dataHandler");
                });
            };
            // Save starts disabled and is enabled only in listItemSelected, once the order has
            // changed.
            btnSave.SetTitle(S.Save, UIControlState.Normal);

            btnCancel.TouchUpInside += (s, e) => {
                ScreenUtils.confirmAction(ctx as PortalApp, ctx as PortalApp, "", S.Ask2, (s1, e1) =>
                {
                    if (dataHandler != null)
                        dataHandler.handleData(StopResequenceHandler.CANCEL_RESEQUENCE, null, null);
                    else
                        System.Diagnostics.Debug.WriteLine("*** Error: Null dataHandler");
                });
            };
            btnCancel.SetTitle(S.Cancel, UIControlState.Normal);
        }


        protected override void showUI(bool bSetVisible)
        {
            // Each visit shows the stops in their order now; Save waits for a move.
            if (bMustUpdate)
                ((EcTableViewSource)tableView.Source).reloadListItems();
            bMustUpdate = false;
            btnSave.Enabled = false;

            // The reload happens only when the state is shown and the table exists.
            if (bVisible && tableView != null)
            {
                tableView.ReloadData();
            }
        }

        public override void listItemSelected(int index, object item)
        {
            // Any selection callback enables Save, whether or not the resulting order differs from
            // the saved one.

            // handle enabling and disabling of the save button as required
            // we enable the SAVE button when the user re-arranges the list.  Notice the user
            // must have clicked DONE on the EDIT button so that a change in list order will
            // take effect and be presented here as a new delegate callback.
            btnSave.Enabled = true;
        }

        /// <summary>
        /// The base back action is not called here; leaving is left to the handler's BACK_BUTTON
        /// action after confirmation.
        /// </summary>
        protected override void backButtonPressed()
        {
            ScreenUtils.confirmAction(ctx as PortalApp, ctx as PortalApp, "", S.Ask2, (s1, e1) =>
            {
                if (dataHandler != null)
                    dataHandler.handleData(StopResequenceHandler.BACK_BUTTON, null, null);
                else
                    System.Diagnostics.Debug.WriteLine("*** Error: Null dataHandler");
            });
        }

        #region View lifecycle

        public override void DidReceiveMemoryWarning()
        {
            // Releases the view if it doesn't have a superview.
            base.DidReceiveMemoryWarning();

            // Release any cached data, images, etc that aren't in use.
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }
        #endregion

        public override Vector getListItems()
        {
            return dataHandler.getStopListItems();
        }

        /// <summary>
        /// The app the confirmations are asked in, and whether the screen is shown.
        /// </summary>
        protected object ctx
        {
            get { return app; }
        }

        bool bVisible
        {
            get { return bActive; }
        }

        [Outlet]
        UIButton btnCancel { get; set; }

        [Outlet]
        UIButton btnSave { get; set; }

        [Outlet]
        UINavigationBar navBar { get; set; }

        [Outlet]
        UITableView tableView { get; set; }
    }
}
