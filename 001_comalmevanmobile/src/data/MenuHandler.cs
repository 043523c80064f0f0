/*
 * Builds the rows of the driver's main menu and handles the menu's own actions. loadListData
 * chooses one of three row sets from the app's state: no manifest chosen, a manifest but no stop,
 * or a selected stop. Each set ends with the shared rows from addCommonMenuItems. Each row is a
 * DrvMenuItem pairing a label with the state or menu ID it leads to, sometimes with extra input
 * such as a stop index, stop type or HTTP mode. LoadData can instead fetch the manifest's stops
 * again over HTTP, and the Back key, scans and the barcode toggle are handled here too.
 */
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

        // The menu IDs of the rows, as the menu screen switches on them: each row's ID is the
        // state it leads to. Choosing a manifest first asks whose manifests to list. History and
        // pending lists are no screens of this app: their IDs lie past the state table.
        public const int MENU_MANIFESTS = StateMachine.GET_MANIFESTS_FOR_STATE;
        public const int MENU_MESSAGES = StateMachine.LIST_MESSAGES_STATE;
        public const int MENU_RUNMAP = StateMachine.MAP_STATE;
        public const int MENU_HISTORY = StateMachine.EULA_STATE + 1;
        public const int MENU_PENDING = StateMachine.EULA_STATE + 2;
        /// <summary>
        /// Acknowledging the selected stop is done on the menu itself.
        /// </summary>
        public const int MENU_ACK_STOP = StateMachine.EULA_STATE + 3;
        public const int MENU_SETTINGS = StateMachine.SETTINGS_STATE;
        /// <summary>
        /// Log Off maps to the check-send-data state, so leaving goes through the check for unsent
        /// data.
        /// </summary>
        public const int MENU_EXIT = StateMachine.CHECK_SEND_DATA_STATE;
        /// <summary>
        /// Leaving the app's work: the state that checks for unsent data first.
        /// </summary>
        public const string MENU_EXIT_STATE = "Exit";

        public bool useTabs;
        /// <summary>
        /// Holds the UtcNow ticks divided by Date.TICKS_PER_MILLISECOND and is set on every row
        /// load. It stays zero until the first load, and LoadData reads zero as a request to
        /// refresh.
        /// </summary>
        public long LastSyncTime;
        private int menu;
        /// <summary>
        /// Owned by this handler and handed out directly by getMenuItems, so callers see it
        /// refilled in place.
        /// </summary>
        private Vector vMenuItems = new Vector();

        public MenuHandler (IUI ui) {
            this.ui = ui;
            this.appData = app.getData();
        }

        public void setMenu (int menu) {
            this.menu = menu;
        }

        /// <summary>
        /// The rows of the menu; the same Vector is refilled on each load.
        /// </summary>
        public Vector getMenuItems () {
            return vMenuItems;
        }

        public void loadListData () {
            // Clearing first stops rows from piling up across loads.
            vMenuItems.removeAllElements();
            // A stop index is looked at only once a manifest is chosen; with no manifest,
            // iStopIndex is ignored.
            if (appData.ManifestID == null)
                manifestNotSelectedMenu(vMenuItems);
            else if (appData.iStopIndex == ApplicationData.NO_STOP_SELECTED)
                stopNotSelectedMenu(vMenuItems);
            else
                stopSelectedMenu(vMenuItems);
            LastSyncTime = DateTime.UtcNow.Ticks / Date.TICKS_PER_MILLISECOND;
            // The refresh listener fires after LastSyncTime is set, so the screen sees the new
            // time.
            if (stateRefreshListener != null)
                stateRefreshListener();
        }

        /// <summary>
        /// With LastSyncTime zero (Refresh) and a manifest chosen, its stops are downloaded again,
        /// as choosing it does, and the menu then shows the rows; else the rows are loaded.
        /// </summary>
        public void LoadData () {
            // The null input suits MODE_GET_STOPS, which reads none. When this path is taken, the
            // rows are not loaded here, and LastSyncTime stays zero until something loads them.
            if (LastSyncTime == 0 && appData.ManifestID != null)
                app.startHttp(HttpHandler.MODE_GET_STOPS, (IUI) app.getState(StateMachine.HTTP_STATE), null);
            else
                loadListData();
        }

        /// <summary>
        /// The main menu takes no scans: a scan there beeps.
        /// </summary>
        public void onDecodeBarcode (String barcodeData) {
            app.getDevice().playSound(null, Device.DEFINITE_BEEP);
        }

        public void onBackKeyPressed () {
            // true makes Yes the first button of the quit dialog.
            onBackPressed(app.getCurrentState(), true);
        }

		/// <summary>
		/// This is static, so every MenuHandler instance shares one listener.
		/// </summary>
		public static ButtonListener transitionToMenuState;

        protected virtual void setUpdateMenuItem () {
        }

        protected virtual void addAdHocMenuItems (Vector vMenuItems) {
        }

        private void  manifestNotSelectedMenu (Vector vMenuItems) {
            // Choose Manifest leads to the state that first asks whose manifests to list.
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_CHOOSE_MANIFEST, MENU_MANIFESTS));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Scan Driver Badge", StateMachine.SCAN_DRIVER_BADGE_STATE));
            addCommonMenuItems(vMenuItems);
        }

        /// <summary>
        /// A manifest but no stop selected: the next stop not yet departed (choosing it selects
        /// it), then the manifest's work.
        /// </summary>
        private void  stopNotSelectedMenu (Vector vMenuItems) {
            // Finds the first stop with no departure time. For example, if stops 0 and 1 have
            // departed and stop 2 has not, the row reads "Next Stop: " plus stop 2's name and
            // carries index 2. If every stop has departed, there is no such row. vStops must not
            // be null.
            for (int i = 0; i < appData.vStops.size(); ++i) {
                StopItem stop = (StopItem)appData.vStops.elementAt(i);
                if (String.IsNullOrEmpty(stop.DepartDateTime)) {
                    // The row leads to MENU_STATE with the stop index, and the loop stops at the
                    // first match.
                    vMenuItems.addElement(new BaseHandler.DrvMenuItem("Next Stop: " + stop.name, StateMachine.MENU_STATE, i));
                    break;
                }
            }
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_ARRIVED_AT_STOP, StateMachine.ARRIVE_LOCATION_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Stops", StateMachine.LIST_STOPS_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Resequence Stops", StateMachine.STOP_RESEQUENCE_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_CREATE_EVENT, StateMachine.CREATE_EVENT_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_ADD_STOPS, StateMachine.ADD_STOPS_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_AD_HOC_SUBMENU, StateMachine.AD_HOC_MENU_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_SELF_ASSIGN, StateMachine.SELF_ASSIGN_STATE));
            // HTTP rows carry their mode as extra input, so the HTTP screen starts that request.
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_OPTIMIZE_MANIFEST, StateMachine.HTTP_STATE, HttpHandler.MODE_OPTIMIZE_MANIFEST));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_READY_TO_LEAVE, StateMachine.HTTP_STATE, HttpHandler.MODE_READY_TO_LEAVE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_CLOSE_MANIFEST, StateMachine.CLOSE_MANIFEST_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_MAPS, MENU_RUNMAP));
            addCommonMenuItems(vMenuItems);
        }

        /// <summary>
        /// A stop selected: the work at the stop, its pickups and deliveries as its job stops have
        /// them.
        /// </summary>
        private void  stopSelectedMenu (Vector vMenuItems) {
            // bPickup and bDelivery are ORed over all job stops. For example, types P, P, D set
            // both; a type other than P or D sets neither.
            StopItem stop = appData.getCurrentStop();
            bool bPickup = false, bDelivery = false;
            foreach (JobStopItem jsitem in stop.vJobStops) {
                bPickup |= jsitem.StopType == JobStopItem.PICKUP;
                bDelivery |= jsitem.StopType == JobStopItem.DELIVERY;
            }
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_STOP_DETAIL + ": " + stop.name, StateMachine.STOP_DETAIL_STATE, appData.iStopIndex));
            // The acknowledge row appears when at least one job stop is still Open.
            bool bAck = false;
            foreach (JobStopItem jsitem in stop.vJobStops)
                bAck |= jsitem.canBeAcknowledged();
            if (bAck)
                vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_ACK_STOP, MENU_ACK_STOP));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_ARRIVE_LOCATION, StateMachine.ARRIVE_LOCATION_STATE, appData.iStopIndex));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Depart Location", StateMachine.DEPART_LOCATION_STATE));
            if (bPickup)
                vMenuItems.addElement(new BaseHandler.DrvMenuItem("Pickup Pieces", StateMachine.SCAN_MATCH_STATE, JobStopItem.PICKUP));
            if (bDelivery)
                vMenuItems.addElement(new BaseHandler.DrvMenuItem("Deliver Pieces", StateMachine.SCAN_MATCH_STATE, JobStopItem.DELIVERY));
            // The scan-add rows pass their own label as input to the scan-match state, while the
            // pickup and deliver rows pass the stop type.
            if (bPickup)
                vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_SCAN_ON_ADD, StateMachine.SCAN_MATCH_STATE, MENUITEM_SCAN_ON_ADD));
            if (bDelivery)
                vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_SCAN_OFF_ADD, StateMachine.SCAN_MATCH_STATE, MENUITEM_SCAN_OFF_ADD));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_CREATE_PIECES, StateMachine.ADD_PIECE_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Take Photo", StateMachine.CAMERA_STATE));
            // These two rows lead to the same state and differ only in the piece filter they pass.
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Pieces", StateMachine.LIST_PIECES_STATE, PieceListHandler.ALL_PIECES));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Pieces Missing", StateMachine.LIST_PIECES_STATE, PieceListHandler.MISSING_PIECES));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Stop Complete", StateMachine.CHOOSE_STOP_COMPLETE_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_REJECT_JOB, StateMachine.CHOOSE_REJECT_JOBS_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_CREATE_EVENT, StateMachine.CREATE_EVENT_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Stops", StateMachine.LIST_STOPS_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Resequence Stops", StateMachine.STOP_RESEQUENCE_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_MAPS, MENU_RUNMAP));
            // The documents of the stop's orders: a web page is shown from its address (Forward
            // leads back to the menu), a file as the server sent it.
            foreach (OrderDocItem doc in appData.vOrderDocs)
                if (stop.vJobStops.Exists(js => ((JobStopItem)js).OrderNumber == doc.orderNumber))
                    vMenuItems.addElement(doc.isWebPage()
                        ? new BaseHandler.DrvMenuItem("Web Page: " + doc.description, StateMachine.WEB_STATE, new string[] { doc.filename, StateMachine.MENU_STATE.ToString() })
                        : new BaseHandler.DrvMenuItem("Document: " + doc.description, StateMachine.PDF_STATE, appData.getOrderDocPath(doc)));
            addCommonMenuItems(vMenuItems);
        }

        /// <summary>
        /// The rows every menu ends with.
        /// </summary>
        private void  addCommonMenuItems (Vector vMenuItems) {
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("Messages", MENU_MESSAGES));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_SETTINGS, MENU_SETTINGS));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem("GPS", StateMachine.GPS_INFO_STATE));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_ABOUT, StateMachine.ABOUT_STATE));
            // The label follows the reader's current state; for example, an enabled reader gives
            // "Disable Barcode". Choosing the row returns to MENU_STATE with that label as input.
            String barcodeItem = app.getDevice().getBarcodeReader().isEnabled() ? MENUITEM_DISABLE_BARCODE : MENUITEM_ENABLE_BARCODE;
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(barcodeItem, StateMachine.MENU_STATE, barcodeItem));
            vMenuItems.addElement(new BaseHandler.DrvMenuItem(MENUITEM_LOGOFF, MENU_EXIT));
        }

        /// <summary>
        /// Back on the main menu asks whether to quit; quitting checks for unsent data first.
        /// </summary>
        public virtual void  onBackPressed (IState state, bool bButtonOneIsYes) {
            // Yes moves to the check-send-data state with "Quit" as input, and No has no action.
            // bButtonOneIsYes only swaps the order of the two buttons.
            ButtonSpec yes = new ButtonSpec(ButtonSpec.YES, data => app.transitionState(state, StateMachine.CHECK_SEND_DATA_STATE, MENUITEM_QUIT));
            ButtonSpec no = new ButtonSpec(ButtonSpec.NO);
            app.showDialog(ApplicationData.DIALOG_CONFIRM_LOGOFF, MENUITEM_QUIT, "Do you want to quit?",
                           bButtonOneIsYes ? yes : no, bButtonOneIsYes ? no : yes);
        }

        /// <summary>
        /// The device's barcode reader, made if there is none, is enabled or disabled; a reader
        /// that cannot be tells so.
        /// </summary>
        public void enableBarcode (bool bEnable) {
            // The reader is created first if the device has none, so getBarcodeReader returns one.
            // A false result from enable or disable shows the error dialog.
            appData.checkCreateBarcode();
            IBarcodeReader reader = app.getDevice().getBarcodeReader();
            if (!(bEnable ? reader.enable() : reader.disable()))
                app.showOkDialog(ApplicationData.DIALOG_BARCODE_ERROR, "Barcode", "The barcode reader could not be " + (bEnable ? "enabled." : "disabled."));
        }

        private void  promptForEventFilter () {
        }

        private void  processRejectJob () {
        }

        // keeping track of the pieces we're scanning
        private class PieceCountInfo
        {
            public int    puTotalPieces;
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

            public PieceCountInfo (ApplicationData appData,
                                   bool            bAllStops) {
            }
        }
    }
}
