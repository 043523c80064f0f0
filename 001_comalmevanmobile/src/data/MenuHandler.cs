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

		/// <summary>
		/// Static, so one transition target is shared by all menu handlers.
		/// </summary>
		public static ButtonListener transitionToMenuState;

        protected virtual void setUpdateMenuItem () {
        }

        protected virtual void addAdHocMenuItems (Vector vMenuItems) {
        }

        private void  manifestNotSelectedMenu (Vector vMenuItems) {
        }

        private void  stopNotSelectedMenu (Vector vMenuItems) {
        }

        private void  stopSelectedMenu (Vector vMenuItems) {
        }

        public virtual void  onBackPressed (IState state, bool bButtonOneIsYes) {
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
