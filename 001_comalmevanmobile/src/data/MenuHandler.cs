namespace com.almevan.mobile.data
{
	using System;

	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	/// <summary>
	/// Summary description for MenuHandler.
	/// </summary>
	public class MenuHandler : DataHandler
	{
		public const string MENUITEM_ACK_STOP = "Ack Stop";
		public const string MENUITEM_AD_HOC_DELIVERY = "Ad Hoc Delivery";
		public const string MENUITEM_AD_HOC_PICKUP = "Ad Hoc Pickup";
		public const string MENUITEM_AD_HOC_SUBMENU = "Ad Hoc Pickup/Delivery";
		public const string MENUITEM_ARRIVE_LOCATION = "Arrive Location";
		public const string MENUITEM_CHOOSE_MANIFEST = "Choose Manifest";
		public const string MENUITEM_CLOSE_MANIFEST = "Close Manifest";
		public const string MENUITEM_CREATE_EVENT = "Create Event";
		public const string MENUITEM_CREATE_PIECES = "Create Pieces";
		public const string MENUITEM_DISABLE_BARCODE = "Disable Barcode";
		/// <summary>
		/// Declared without an initializer, so this stays null unless it is assigned elsewhere.
		/// </summary>
		public static readonly EcListItem MENUITEM_DELIVER_PIECES;
		public const string MENUITEM_ENABLE_BARCODE = "Enable Barcode";
		public static readonly EcListItem MENUITEM_GPS;
		public const string MENUITEM_LOGOFF = "Log Off";
		public static readonly EcListItem MENUITEM_MESSAGES;
		public static readonly EcListItem MENUITEM_NEXT_STOP;
		public static readonly EcListItem MENUITEM_PICKUP_PIECES;
		public static readonly EcListItem MENUITEM_PIECES;
		public static readonly EcListItem MENUITEM_PIECES_MISSING;
		public const string MENUITEM_QDISPATCH = "QDispatch";
		public const string MENUITEM_QUIT = "Quit";
		/// <summary>
		/// Label text differs from the constant name; menu matching goes by the text.
		/// </summary>
		public const string MENUITEM_READY_TO_LEAVE = "Alert Dispatch";
		public const string MENUITEM_REJECT_JOB = "Reject Job";
		public const string MENUITEM_SCAN_OFF_ADD = "Scan Off Add";
		public const string MENUITEM_SCAN_ON_ADD = "Scan On Add";
		public const string MENUITEM_SELF_ASSIGN = "Self Assign";
		public static readonly EcListItem MENUITEM_STOPS;
		public static readonly EcListItem MENUITEM_STOP_COMPLETE;
		public const string MENUITEM_STOP_DETAIL = "Stop Detail";
        public const string MENUITEM_ADD_STOPS = "Add Stops";
		public static readonly EcListItem MENUITEM_UPDATE;
        public const string MENUITEM_MAPS = "Maps";
        public const string MENUITEM_NEW_VERSION = "Check New Version";
        public const string MENUITEM_HELP = "Help";
        public const string MENUITEM_SETTINGS = "Settings";
        public const string MENUITEM_ARRIVED_AT_STOP = "Arrived at Stop";
        public const string MENUITEM_ABOUT = "About";
        public const string MENUITEM_OPTIMIZE_MANIFEST = "Optimize Manifest";

		protected IUI ui;
        protected IGPS gps;

        // The menu IDs of the rows, as the menu screen switches on them.
        public const int MENU_MANIFESTS = 1;
        public const int MENU_MESSAGES = 2;
        public const int MENU_RUNMAP = 3;
        public const int MENU_HISTORY = 4;
        public const int MENU_PENDING = 5;
        public const int MENU_SETTINGS = 6;
        public const int MENU_EXIT = 7;
        /// <summary>
        /// Leaving the app's work: the state that checks for unsent data first.
        /// </summary>
        public const string MENU_EXIT_STATE = "Exit";

        public bool useTabs;
        public long LastSyncTime;
        private int menu;
        private Vector vMenuItems = new Vector();
        private Action stateRefreshListener;

        public MenuHandler (IUI ui) {
            this.ui = ui;
            this.appData = app.getData();
        }

        public void setMenu (int menu) {
            this.menu = menu;
        }

        public void registerStateRefreshListener (Action listener) {
            stateRefreshListener = listener;
        }

        /// <summary>
        /// The rows of the menu; the same Vector is refilled on each load.
        /// </summary>
        public Vector getMenuItems () {
            return vMenuItems;
        }

        public void loadListData () {
            vMenuItems.removeAllElements();
            if (appData.ManifestID == null)
                manifestNotSelectedMenu(vMenuItems);
            else if (appData.iStopIndex == ApplicationData.NO_STOP_SELECTED)
                stopNotSelectedMenu(vMenuItems);
            else
                stopSelectedMenu(vMenuItems);
            LastSyncTime = DateTime.UtcNow.Ticks / Date.TICKS_PER_MILLISECOND;
            if (stateRefreshListener != null)
                stateRefreshListener();
        }

        public void LoadData () {
            loadListData();
        }

        /// <summary>
        /// The main menu takes no scans: a scan there beeps.
        /// </summary>
        public void onDecodeBarcode (String barcodeData) {
            app.getDevice().playSound(null, Device.DEFINITE_BEEP);
        }

        public void onBackKeyPressed () {
            onBackPressed(app.getCurrentState(), true);
        }

		/// <summary>
		/// Static, so one transition target is shared by all menu handlers.
		/// </summary>
		public static ButtonListener transitionToMenuState;

        protected virtual void setUpdateMenuItem () {
        }

        protected virtual void addAdHocMenuItems (Vector vMenuItems) {
        }

        private void  manifestNotSelectedMenu (Vector vMenuItems) {
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_CHOOSE_MANIFEST, MENU_MANIFESTS));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Messages", MENU_MESSAGES));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_SETTINGS, MENU_SETTINGS));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_LOGOFF, MENU_EXIT));
        }

        private void  stopNotSelectedMenu (Vector vMenuItems) {
        }

        private void  stopSelectedMenu (Vector vMenuItems) {
        }

        /// <summary>
        /// Back on the main menu asks whether to quit; quitting checks for unsent data first.
        /// </summary>
        public virtual void  onBackPressed (IState state, bool bButtonOneIsYes) {
            ButtonSpec yes = new ButtonSpec(ButtonSpec.YES, data => app.transitionState(state, StateMachine.CHECK_SEND_DATA_STATE, MENUITEM_QUIT));
            ButtonSpec no = new ButtonSpec(ButtonSpec.NO);
            app.showDialog(ApplicationData.DIALOG_CONFIRM_LOGOFF, MENUITEM_QUIT, "Do you want to quit?",
                           bButtonOneIsYes ? yes : no, bButtonOneIsYes ? no : yes);
        }

        private void  promptForEventFilter () {
        }

        private void  processRejectJob () {
        }

        // keeping track of the pieces we're scanning
        private class PieceCountInfo
        {
            public int    puTotalPieces;
            /// <summary>
            /// A piece counts as done when it is Delivered or CompletedByDriver.
            /// </summary>
            public int    puTotalPiecesDone; // pieces in Delivered and CompletedByDriver status
            public int    puContainers;
            public int    puContainersDone;
            public int    puItems;
            public int    puItemsDone;
            public int    puPiecesInContainers;
            public int    puPiecesInContainersDone;

            public int    dlTotalPieces;
            public int    dlTotalPiecesDone;
            public int    dlContainers;
            public int    dlContainersDone;
            public int    dlItems;
            public int    dlItemsDone;
            public int    dlPiecesInContainers;
            public int    dlPiecesInContainersDone;

            public int piecesNotDone;
            public int itemsNotDone;
            public int numberOfJobStopsAtStop;
            public string stopType;
            public bool bHaveContainers;

            public PieceCountInfo () {
            }

            /// <summary>
            /// bAllStops picks counts over all stops rather than only the current stop.
            /// </summary>
            public PieceCountInfo (ApplicationData appData,
                                   bool            bAllStops) {
            }
        }
    }
}
