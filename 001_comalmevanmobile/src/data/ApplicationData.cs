/*
 * Holds the driver app's session, manifest, stops and queued outgoing data in one partial class,
 * talks to the server through sendRequest, and keeps state across restarts in named persistence
 * stores. Server replies and the jobs and stops stores share one tab-prefixed line format parsed
 * by addRecords, after which consolidateStops groups job stops into the stops of vStops, and
 * iStopIndex selects one of them. Completing stops runs processStopComplete's ordered checks, then
 * setJobStopComplete queues events that addEvent saves and the checkStartAutoSendEvents timer
 * sends. Pending document and supplemental form items wait in their own lists until a commit moves
 * them, under their lock, into the lists that are saved and sent.
 */
using System;

using System.IO;

using com.almevan.compatibility.java;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;
using com.almevan.mobile.util;

namespace com.almevan.mobile.data {
	public partial class ApplicationData
	{
        //
        // Application Constants
        //
        private const String EC_VERSION = "2105100800";
        public const bool USE_TRANSFER_QUEUE = true;
        public const String APP_NAME = "lorraLor";
        public const String EULA_URL = "https://portal.example/lorraLorEULA.htm";
        public const int MIDP = 0;
        public const int ANDROID = 1;
        public const int WINDOWS_MOBILE = 2;
        public const int IOS = 3;
        public const int WINDOWS_PHONE = 4;
        /// <summary>
        /// The value iStopIndex holds when no stop is selected; getCurrentStop, findStopToArrive
        /// and getAppState all treat it as the absence of a selection rather than as an index into
        /// vStops.
        /// </summary>
        public const int NO_STOP_SELECTED = -1;
        public const String SELECTION_NONE = "--None--";
        public const String SELECTION_NEW = "--New--";
        public const String SELECTION_OTHER = "--Other--";
        public const String SELECTION_SELECT = "--Please Select--";
        public const String SELECTION_SCAN_DOC = "--Scan Document--";

        // Alert Types
        public const int ALERT_NONE = -1;
        /// <summary>
        /// ALERT_NONE above is -1, so the alert types that name a real alert run from 0 upward.
        /// </summary>
        public const int ALERT_INFO = 0;
        public const int ALERT_CONFIRMATION = 1;
        public const int ALERT_WARNING = 2;
        public const int ALERT_ERROR = 3;
        public const int ALERT_ALARM = 4;

        // Dialogs
        public const int DIALOG_LOCATION_NOT_FOUND = 0;
        public const int DIALOG_NO_JOBSTOPS_SELECTED = 1;
        public const int DIALOG_SELECT_JOB = 2;
        public const int DIALOG_HTTP_FAIL = 3;
        public const int DIALOG_MANIFEST_NOT_CLOSED = 4;
        public const int DIALOG_READY_TO_LEAVE = 5;
        public const int DIALOG_REJECT_JOB = 6;
        public const int DIALOG_ENTER_USERNAME = 7;
        public const int DIALOG_ENTER_PASSWORD = 8;
        public const int DIALOG_ENTER_WEBSITE = 9;
        public const int DIALOG_ENTER_SERVER = 10;
        public const int DIALOG_LOGIN_INVALID = 11;
        public const int DIALOG_LOSE_MANIFEST = 12;
        public const int DIALOG_CONFIRM_LOGOFF = 13;
        public const int DIALOG_STOP_NOT_EXIST = 14;
        public const int DIALOG_ABANDON_POD = 15;
        public const int DIALOG_NO_POD_ENTERED = 16;
        public const int DIALOG_PIECES_NOT_NUMBER = 17;
        public const int DIALOG_WEIGHT_NOT_NUMBER = 18;
        public const int DIALOG_ASK_ADD_PIECE = 19;
        public const int DIALOG_ASK_REPLACE_PIECE = 20;
        public const int DIALOG_PIECE_NOT_FOUND = 21;
        public const int DIALOG_REQUIRES_RETURN = 22;
        public const int DIALOG_PIECE_ALREADY_PROCESSED = 23;
        public const int DIALOG_PIECE_FORMAT_INVALID = 24;
        public const int DIALOG_PIECE_NO_DUPLICATES = 25;
        public const int DIALOG_NOT_ALL_PIECES_SCANNED = 26;
        public const int DIALOG_DIFF_DL_STOP_SELECTED = 27;
        public const int DIALOG_NO_MATCHING_SHIPTO = 28;
        public const int DIALOG_EDIT = 29;
        public const int DIALOG_CANNOT_OVERRIDE_CONTAINER = 30;
        public const int DIALOG_CONFIRM_CLEAR_STOP = 31;
        public const int DIALOG_CONFIRM_CLEAR_STOP_DEPART = 32;
        public const int DIALOG_SHOW_NOTES = 33;
        public const int DIALOG_NEW_MESSAGES = 34;
        public const int DIALOG_BARCODE_ERROR = 35;
        public const int DIALOG_ACTIVITY_NOT_FOUND = 36;
        public const int DIALOG_PENDING_TRANSFERS = 37;
        public const int DIALOG_CONFIRM_CLEAR_SIG = 38;
        public const int DIALOG_NEW_VERSION = 39;
        public const int DIALOG_SELF_ASSIGNED = 40;
        public const int DIALOG_FORCE_LOGOUT = 41;
        public const int DIALOG_INPUT_REQUIRED = 42;
        public const int DIALOG_TOO_EARLY = 43;
        public const int DIALOG_PROXIMITY_EXCEEDED = 44;
        public const int DIALOG_HELP = 45;
        public const int DIALOG_PICKUP_NOT_DONE = 46;
        public const int DIALOG_CONFIRM_REJECT_JOBS = 47;
        public const int DIALOG_LIST = 48;
        public const int DIALOG_ENABLE_GPS = 49;
        public const int DIALOG_UNVIEWED_DOCS = 50;
        public const int DIALOG_PROMPT_UPDATE = 51;
        public const int DIALOG_ARRIVE_LOCATION_REQUIRED = 52;
        public const int DIALOG_INVALID_CONTAINER = 53;
        public const int DIALOG_EDIT2 = 54;
        public const int DIALOG_CONTAINER_REQUIRED = 55;
        public const int DIALOG_LICENSE_ACTIVATION = 56;
        public const int DIALOG_PERMISSION_RATIONALE = 57;
        public const int DIALOG_CONFIRM_DELETE_PHOTO = 58;
        public const int DIALOG_SAVE_CHANGES = 59;
        public const int DIALOG_MUST_COMPLETE = 60;
        public const int DIALOG_SUPFORM_FAIL = 61;
        public const int DIALOG_SERVER_PROCESS_INITIATED = 62;
        /// <summary>
        /// Counts the dialog ids 0 through 62 above, one more than the highest; a new dialog id
        /// needs this raised with it.
        /// </summary>
        public const int NUM_DIALOGS = 63;

        // Map Types
        public const int MAP_TYPE_NONE = 0;
        public const int MAP_TYPE_MAP = 1;
        public const int MAP_TYPE_DIRECTIONS = 2;
        public const int MAP_TYPE_NAVIGATION = 3;

        // Colors
        public const int COLOR_BLUE = 0x008888FF;
        public const int COLOR_GREEN = 0x0022DD22;
        public const int COLOR_RED = 0x00FF5555;
        public const int COLOR_YELLOW = 0x00DDDD22;
        /// <summary>
        /// Int32.MinValue is negative, so it can never equal any of the four colours above, whose
        /// values are all non-negative.
        /// </summary>
        public const int COLOR_DEFAULT = Int32.MinValue; // -2147483648;

        //
        // Persistence Stores
        //
        public const String DATA_DIR_PERSISTENCE_STORES = "persistenceStores";
        public const String DATA_DIR_PROVISION = "provision";
        public const String PERSISTENCE_STORE_APP_STATE = "appState";
        public const String PERSISTENCE_STORE_JOBS = "jobs";
        public const String PERSISTENCE_STORE_STOPS = "stops";
        public const String PERSISTENCE_STORE_USER_PREFS = "userprefs";
        public const String PERSISTENCE_STORE_PARAM_SET = "paramSet";
        public const String PERSISTENCE_STORE_SUP_FORMS = "supForms";
        public const String PERSISTENCE_STORE_SUP_FORM_ELEMENTS = "supFormElements";
        public const String PERSISTENCE_STORE_SUP_FORM_EVENTS = "supFormEvents";
        public const String PERSISTENCE_STORE_SUP_FORM_ANSWERS = "supFormAnswers";
        public const String PERSISTENCE_STORE_ORDER_DOCS = "orderDocs";
        public const String PERSISTENCE_STORE_ORDER_DOCS_SEND = "orderDocsToSend";
        public const String PERSISTENCE_STORE_MISC_DATA = "miscData";
        public const String PERSISTENCE_STORE_EVENTS = "events";
        public const String PERSISTENCE_STORE_SELF_ASSIGN = "selfAssign";
        public const String PERSISTENCE_STORE_AD_HOC = "adHoc";
        public const String PERSISTENCE_STORE_PHOTOS = "photos";
        /// <summary>
        /// Modes passed as the second argument of app.openPersistenceStore; this class opens stores
        /// only with READ and WRITE.
        /// </summary>
        public const int PERSISTENCE_STORE_DELETE = -1;
        public const int PERSISTENCE_STORE_READ = 0;
        public const int PERSISTENCE_STORE_WRITE = 1;

        //
        // Logging
        //
        // Facilities
        public const int LOG_DEFAULT = 0;
        /// <summary>
        /// Facility values and the LEVEL_* values below are the first two arguments of log; levels
        /// are ordered 0 to 7.
        /// </summary>
        public const int LOG_HTTP = 1;
        public const int LOG_DATA = 2;
        public const int LOG_EVENTS = 3;
        public const int LOG_MESSAGES = 4;
        public const int LOG_GPS = 5;

        // Levels
        public const int LEVEL_DISABLED = 0;
        public const int LEVEL_CRITICAL = 1;
        public const int LEVEL_ERROR = 2;
        public const int LEVEL_WARNING = 3;
        public const int LEVEL_INFO = 4;
        public const int LEVEL_DEBUG = 5;
        public const int LEVEL_DEBUG_DETAILED = 6;
        public const int LEVEL_DEBUG_VERBOSE = 7;

        //
        // Stop Completion process steps
        //
        public const int STOP_COMPLETE_STEP_CHECK_EARLY = 0;
        /// <summary>
        /// Steps of processStopComplete in the order it runs them; a step only ever moves on to a
        /// higher one, and any step value above CHECK_SUP_FORMS goes straight to setStopComplete.
        /// </summary>
        public const int STOP_COMPLETE_STEP_CHECK_PIECES = 1;
        public const int STOP_COMPLETE_STEP_CHECK_LATE = 2;
        public const int STOP_COMPLETE_STEP_CHECK_COD = 3;
        public const int STOP_COMPLETE_STEP_CHECK_SUP_FORMS = 4;
        public const int STOP_COMPLETE_STEP_SET_COMPLETE = 5;

        //
        // Manifest requests
        //
        public const int MANIFESTS_FOR_DRIVER_ID = 0;
        /// <summary>
        /// The MANIFESTS_FOR_* value picks how replyManifestListForDriver's second argument is
        /// read, and goes to the server as its decimal text, e.g. MANIFESTS_FOR_ROUTE_NAME is sent
        /// as "2".
        /// </summary>
        public const int MANIFESTS_FOR_DRIVER_CODE = 1;
        public const int MANIFESTS_FOR_ROUTE_NAME = 2;

        //
        // Proximity flags
        public const int PROXIMITY_ARRIVE_LOCATION = 1;
        public const int PROXIMITY_PICKUP_PIECES = 2;
        public const int PROXIMITY_DELIVER_PIECES = 3;
        public const int PROXIMITY_STOP_COMPLETE = 4;
        public const int PROXIMITY_STOP_COMPLETE_PU = 5;
        public const int PROXIMITY_STOP_COMPLETE_DL = 6;
        public const int PROXIMITY_ARRIVE_LOCATION_PU = 7;
        public const int PROXIMITY_ARRIVE_LOCATION_DL = 8;

        //
        // Bitwise integer flags
        //
        public const int FLAG_IGNORE_CASE = 0x00000001;

		//
		// File Types
		//
		public const int FILETYPE_UNSPECIFIED       = 0;
		public const int FILETYPE_URL               = 1;
		public const int FILETYPE_KEY_VALUE_PAIRS   = 2;
		public const int FILETYPE_IMAGE_TABLE       = 3;
		public const int FILETYPE_ORDERFILE_TABLE   = 4;

		//
		// Memory / heap tracking support
		//
		public static bool bDebugMemory = false;
		/// <summary>
		/// Sets the length of the history array, which is sized once per instance from this static
		/// value.
		/// </summary>
		private static int historySize = 5;
		/// <summary>
		/// Index into history; it starts at 0.
		/// </summary>
		private int historyPointer = 0;
		private String[] history = new String[ApplicationData.historySize];
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void logHistory(String entry) {
		}

		//
		// Network counts
		//
		public long totalBytesSent;
        /// <summary>
        /// sendRequest adds each response's length in characters here and each request's length to
        /// totalBytesSent; a reply with a null response adds nothing.
        /// </summary>
        public long totalBytesReceived;
        public long totalHttpTimeouts;

		//
		// Application Control
		//
		public static IApplication app;
		/// <summary>
		/// An int rather than a bool, so it can hold more than two values.
		/// </summary>
		public int InSuspend;
		public bool bSendData;
		public bool bNewJobsPending = false;
		public bool bNewStopSelected = false;
		public bool bManifestOptimizationPending = false;

		//
		// Scanning and licensing
		//
		public bool bUseEvsanix = false;
		public long evsanixExpirationDate = 0L;
		public long evsanixLastUsedDate = 0L;
		public long evsanixLastSentDate = 0L;
		public long camscannerExpirationDate = 0L;
		public long camscannerLastUsedDate = 0L;
		public long camscannerLastSentDate = 0L;

		//
		// Data Structures (not persisted)
		//
		public String[]			aManifest			= { null, null, null, null, null, null };
		/// <summary>
		/// Not persisted, unlike the vectors below.
		/// </summary>
		public Hashtable		hPendingTransfers	= null;

		//
		// Data Structures (persisted)
		//
		public Vector			vJobInfo			= null;
		/// <summary>
		/// Built only by consolidateStops from vJobStops; it is replaced whole, so any change to a
		/// stop's job stops must come from vJobStops followed by a new consolidation.
		/// </summary>
		public Vector			vStops				= null;
		/// <summary>
		/// Every job stop of the current manifest in the order the server or the stops store gave
		/// them; each carries its pieces, and saveVector writes them with those pieces.
		/// </summary>
		public Vector			vJobStops			= null;
		/// <summary>
		/// The job stops ticked for completion; processStopComplete reads it and setStopComplete
		/// replaces it with an empty vector once they are done.
		/// </summary>
		public Vector			vJobStopsToSetCompleted = null;
		public Vector			vEvents				= null;
		/// <summary>
		/// Guards vEvents: addEvent, getEvents and saveEvents take it, so a save never writes the
		/// list while another thread adds to it.
		/// </summary>
		public Object			vEventsLock			= new Object();
		public Vector			vSelfAssign			= null;
		public Object          vSelfAssignLock     = new Object();
		public Vector			vSupplementalFormEvents = null;
		/// <summary>
		/// One lock guards all four supplemental form lists, pending and committed, so a commit
		/// moves both events and answers without another thread seeing half of it.
		/// </summary>
		public Object			vSupplementalFormsLock = new Object();
		public Vector			vSupplementalFormAnswers = null;
		/// <summary>
		/// Form events recorded during stop completion; they reach vSupplementalFormEvents and the
		/// store only through commitPendingSupplementalForms, and getSupFormEvents empties this
		/// list.
		/// </summary>
		public Vector       vPendingSupplementalFormEvents  = null;

		public Vector       vPendingSupplementalFormMessages = null;
		/// <summary>
		/// Documents ready to send and saved in the order docs to send store; items reach it from
		/// vPendingDocsToSend through commitPendingDocsToSend.
		/// </summary>
		public Vector			vDocsToSend			= null;
		public Object			vDocsToSendLock		= new Object();
		public Vector       vPendingDocsToSend  = null;
		/// <summary>
		/// Guards PhotoDataHandler.vPhotosToSend, the list getPhotos and savePhotos read and write.
		/// </summary>
		public Object       vPhotosLock = new Object();
		public Vector			vAdHoc				= null;
		internal String addStops = null;
		internal String stopResequence = null;
		public String sMessagesToSend = null;

		//
		// Persistence
		//
		public Hashtable hNvConfig = null;

		//
		// Iterator/enumerator state
		//
		private JobStopEnumerator jobStopsEnum = null;
		private JobStopEnumerator jobStopsToSetCompletedEnum = null;

		//
		// Timer objects used for background checking
		//
		public System.Threading.Timer autoSendEventTimer;
        internal int GetStopsByManifestFlag = 0;

        //
        // Debugging
        //
        public bool bDebug = false;

		//
		// Performing provisioning
		//
		public bool bProvisionDevice = false;

		//
		// New stops were downloaded that require the new stop behaviour
		//
		public bool bStopDataChanged = false;

		//
		// GPS history
		//
		public Vector vGPS			= null;
		public int    GPSCount		= 0;

		//
		// Login Parameters
		//
		public String UserName;
		public String Password;
		public String UserGUID;
		public String ManifestID; // number the driver sends us in the HTTP request
		public String ManifestDate;
		public String ManifestOutServiceDateTime;
		public String ManifestEndMileage;
        /// <summary>
        /// An index into vStops, or NO_STOP_SELECTED; it is only meaningful against the current
        /// vStops, so getStopsByManifest recomputes it whenever vStops is rebuilt.
        /// </summary>
        public int iStopIndex;
		public String WebSite;
		public String Server;
		public String DriverCode;
		public String PhoneNumber;
		public String CurrentLocation;
		public String DriverID;
		public String SiteName;
        public long ForceLogoutStart = 0L;

		//
		// almeVan Version and VersionCheck parameters
		//
		public String ecVersionPrevious;
		public long ServerVersion = 0L;

		//
		// Custom Login Parameters
		//
		public String LoginValues;

		//
		// User Preferences
		//
		// Login
		public int UserPrefLoginAlphaNumeric = 0;
		// Display/Style
		public String UserPrefNavigationApp;
		public String UserPrefScannerApp;
		public String UserPrefTheme;
		public String UserPrefMenuItemFormat;

		//
		// Last Date/Time that checked for new jobs
		//
		public String LastDateTimeGetStopsByManifest; // formatted as a Calendar

		//
		// Last Date/Time that GPS updates sent
		//
		public String LastDateTimeGPS; // formatted as a Calendar

		//
		// GPS debug: string with latitude/longitude of last GPS fix, which is logged once per minute
		//
	    public String GPSDebug;
	    
        //
		// GPS debug: last fix location from which we moved (updated when we stop, not when we move)
		//
	    public String GPSDebugPrev;
        
        //
        // Classes that implement the specific aspects of the app
        //
	    public IGPS gps;
	    public MessageHandler messageHandler;
	    public HttpHandler httpHandler;
	    public MapHandler mapHandler;
		public bool bDeferMessageAlert = false;
		public bool bFirstTimeBarCodeReader = true;
        public string sendHttpException;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ApplicationData(IApplication app) {
			// The app reference is static, so every instance shares it and the last constructed
			// instance's app is the one all instances use.
			ApplicationData.app = app;
			// The handler is looked up from the app by type, while the message handler is created
			// here for this instance.
			httpHandler = (HttpHandler) app.getHandler (typeof (HttpHandler));
			messageHandler = new MessageHandler (app);
        }

		//
		// Server requests
		//
		public HttpResult httpResult = new HttpResult();
		public String mobileDeviceID;
		public long mobileXferID;
		public bool showMessageListState = false;
		/// <summary>
		/// While this is true, a selection from the manifest list picks its job stops rather than the
		/// manifest.
		/// </summary>
		public bool SelectionForJobStops = false;

		/// <summary>
		/// Another name for ManifestID; setting it changes the manifest every request and
		/// isSelectingFromManifestList use.
		/// </summary>
		public String SelectedManifestNumber {
			get { return ManifestID; }
			set { ManifestID = value; }
		}

		public bool isSelectingFromManifestList() {
			// A null ManifestID means no manifest is chosen yet, which is the state after
			// abandonManifest or replyCloseManifest.
			return ManifestID == null;
		}

		public bool isSelectingFromMessageList() {
			return showMessageListState;
		}

		/// <summary>
		/// Sends one request to the server set in Setup: the request's name, then its fields, each
		/// after a DataAccessor.STRING_DELIMITER. A 2xx status is success; the answer is in httpResult.
		/// </summary>
		protected bool sendRequest(String request, params String[] fields) {
			// The request text is the name followed by each field, each field preceded by
			// DataAccessor.STRING_DELIMITER; e.g. name "me" and one field give "me", the
			// delimiter, then the field, and no fields give the name alone.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(request);
			foreach (String field in fields)
				sb.Append(DataAccessor.STRING_DELIMITER).Append(field);
			// httpResult is replaced on every call, so callers must read its response before
			// another request is made.
			httpResult = app.getDevice().sendHttp(Server, sb.ToString());
			// Counted even when the request then fails.
			totalBytesSent += sb.Length;
			if (httpResult.response != null)
				totalBytesReceived += httpResult.response.Length;
			// Fails on any exception and on any status outside 200 to 299; a 404 or 500 reply with
			// a body still returns false, though httpResult keeps that body.
			return httpResult.httpException == null && httpResult.statusCode >= 200 && httpResult.statusCode < 300;
		}

		/// <summary>
		/// Logs the driver in. The server answers with the driver's ID, code, site name and session
		/// GUID.
		/// </summary>
		public bool mobileServerConnect() {
			// The device ID goes as the third field after the user name and password.
			if (!sendRequest("login", UserName, Password, app.getDevice().getDeviceID()))
				return false;
			// The reply is trimmed and read as four tokens in a fixed order: driver ID, driver
			// code, site name, session GUID; a change to the server's order must change these four
			// lines together.
			StringTokenizer tokens = DataAccessor.parseData(httpResult.response.Trim());
			DriverID = tokens.nextToken();
			DriverCode = tokens.nextToken();
			SiteName = tokens.nextToken();
			UserGUID = tokens.nextToken();
			// The new login values are written to the app state store at once, so a restart keeps
			// the session.
			saveAppState();
			// The session is the key that lets a push message poll the server.
			ios.Preference.setPreference(Constants.AUTHORIZATION_KEY_ID, UserGUID);
			return true;
		}

		/// <summary>
		/// The manifests the server listed last, as the manifest list's rows.
		/// </summary>
		public Vector vManifests = null;

		/// <summary>
		/// The open manifests of a driver ID, a driver code or a route name (MANIFESTS_FOR_*): the
		/// server answers with a manifest record a line.
		/// </summary>
		public bool replyManifestListForDriver(int manifestsFor, String driverOrRoute) {
			// vManifests keeps its previous rows when the request fails, since it is only replaced
			// after success.
			if (!sendRequest("manifests", UserGUID, manifestsFor.ToString(), driverOrRoute))
				return false;
			vManifests = new Vector();
			// One manifest per line; empty lines are dropped, so a trailing newline or an empty
			// reply adds no row and leaves an empty list.
			foreach (String record in httpResult.response.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				vManifests.addElement(new BaseHandler.DrvManifest(record));
			return true;
		}

		/// <summary>
		/// The manifest's jobs, job stops and their pieces, kept as the current manifest's.
		/// </summary>
		public bool replyJobStopsFromManifest(String manifestNumber) {
			if (!sendRequest("jobStops", UserGUID, manifestNumber))
				return false;
			getStopsByManifest(httpResult.response);
			return true;
		}

		/// <summary>
		/// The server answers with the new manifest's record; it becomes the current manifest.
		/// </summary>
		public bool replyCreateNewManifest(String driverID, String startZone, String startZip, String startMileage, String driverCode) {
			if (!sendRequest("createManifest", UserGUID, driverID, startZone, startZip, startMileage, driverCode))
				return false;
			// The trimmed reply is parsed as a manifest record and only its ID is kept, which
			// becomes ManifestID through SelectedManifestNumber.
			SelectedManifestNumber = new BaseHandler.DrvManifest(httpResult.response.Trim()).ManifestID;
			// The new manifest's job stops are loaded at once, so the result is false when either
			// the creation or this load fails, and ManifestID is already set even if this load
			// fails.
			return replyJobStopsFromManifest(SelectedManifestNumber);
		}

		/// <summary>
		/// Sends the out date and time and the end mileage; a closed manifest leaves the app.
		/// </summary>
		public bool replyCloseManifest() {
			if (!sendRequest("closeManifest", UserGUID, ManifestID, ManifestOutServiceDateTime, ManifestEndMileage))
				return false;
			// The closed manifest leaves the listed rows before abandonManifest runs, which
			// matters because abandonManifest sets ManifestID to null and the match would then
			// find nothing.
			if (vManifests != null)
				vManifests.RemoveAll(m => ((BaseHandler.DrvManifest)m).ManifestID == ManifestID);
			abandonManifest();
			return true;
		}

		public void setJobReadyToLeave(Vector vReadyToLeave) {
			// Slot 0 holds the session GUID and each later slot one entry of vReadyToLeave as
			// text; e.g. three entries give an array of four.
			String[] ids = new String[vReadyToLeave.size() + 1];
			ids[0] = UserGUID;
			for (int i = 0; i < vReadyToLeave.size(); ++i)
				ids[i + 1] = vReadyToLeave.elementAt(i).ToString();
			// On failure it throws rather than returning false: the message is the server's
			// response when there was no exception, else HttpHandler.MSG_CONNECT_FAILED.
			if (!sendRequest("readyToLeave", ids))
				throw new Exception(httpResult.httpException == null ? httpResult.response : HttpHandler.MSG_CONNECT_FAILED);
		}

		public bool replyRejectJob(String jobStopIDs) {
			// The jobStopIDs string is sent as one field, as given.
			if (!sendRequest("rejectJob", UserGUID, jobStopIDs))
				return false;
			// The job stops left come again; the stops may have changed, so none is selected.
			setSelectedStop(NO_STOP_SELECTED, false);
			return replyJobStopsFromManifest(ManifestID);
		}

		/// <summary>
		/// The references events may be recorded against that start with the filter: a record a
		/// line, REFERENCE REFTYPE ROUTES MANIFESTS DRIVERS, kept in vValidEventRefs.
		/// </summary>
		public bool replyValidEventRefs(String sFilter) {
			// Cleared before the request, so a failed request leaves an empty list instead of the
			// last filter's results.
			vValidEventRefs = new Vector();
			if (!sendRequest("validEventRefs", UserGUID, sFilter))
				return false;
			// Each non-empty line becomes a string array split on tabs, e.g. five tab-separated
			// fields give an array of five.
			foreach (String record in httpResult.response.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				vValidEventRefs.addElement(record.Split('\t'));
			return true;
		}
		public Vector vValidEventRefs = new Vector();

		public bool replyMessageSend(String message) {
			return sendRequest("sendMessage", UserGUID, message);
		}

		public bool replyManifestOptimization() {
			return sendRequest("optimizeManifest", UserGUID, ManifestID);
		}

		/// <summary>
		/// Asks the server for the licence of the scanner SDK or of the camera scanner.
		/// </summary>
		public bool replyLicense(int licenseType) {
			// Any licenseType other than MODE_GET_EVSANIX_LICENSE asks for the second licence
			// name; the device's scanner ID is sent with either.
			return sendRequest("license", UserGUID, licenseType == HttpHandler.MODE_GET_EVSANIX_LICENSE ? "evsanix" : "camscanner", app.getDevice().getEvsanixID());
		}

		/// <summary>
		/// Tells the server the push token of this device.
		/// </summary>
		public bool replyDeviceToken(String token) {
			return sendRequest("token", app.getDevice().getDeviceID(), token);
		}

		/// <summary>
		/// Sends the saved GPS fixes, a LATITUDE,LONGITUDE,TIME field each; the fixes sent leave
		/// vGPS and the send time is kept in LastDateTimeGPS.
		/// </summary>
		public bool replyMapData() {
			// A copy of vGPS taken now; positions added while the request runs are not in it, and
			// stay in vGPS for the next send.
			GPSFix[] fixes = new GPSFix[vGPS.size()];
			// Each field is LATITUDE,LONGITUDE,TIME after the session GUID in slot 0; with no
			// saved positions only the GUID is sent.
			vGPS.copyInto(fixes);
			String[] fields = new String[fixes.Length + 1];
			fields[0] = UserGUID;
			for (int i = 0; i < fixes.Length; ++i)
				fields[i + 1] = fixes[i].LatitudeDegrees + "," + fixes[i].LongitudeDegrees + "," + fixes[i].TimeStampString;
			if (!sendRequest("mapData", fields))
				return false;
			// Only the positions that were sent are removed, and none when the request failed, so
			// nothing is lost on a failed send.
			foreach (GPSFix fix in fixes)
				vGPS.remove(fix);
			// The send time is set only after success.
			LastDateTimeGPS = DateHelper.getSapTimestamp();
			return true;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void runGC() {
		}

		//
		// Data Processing Methods
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkChooseStopComplete() {
			// A null list and an empty list both get the dialog, so processStopComplete always
			// starts with at least one job stop.
			if (vJobStopsToSetCompleted == null || vJobStopsToSetCompleted.size() == 0)
				app.showOkDialog(DIALOG_NO_JOBSTOPS_SELECTED, "Stop Complete", "No job stops selected: tick the job stops to complete.");
			else
				processStopComplete();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void processStopComplete() {
			// Starts at the first check; the screens and dialogs of later steps call
			// processStopComplete with the step after their own.
			processStopComplete(STOP_COMPLETE_STEP_CHECK_EARLY);
        }
		/// <summary>
		/// Completes the job stops of vJobStopsToSetCompleted from the step given: a step that has
		/// something to ask of the driver opens its screen (or dialog), which comes back here with
		/// the next step; a step with nothing to ask goes straight on.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void processStopComplete(int step) {
			// "yyyy-MM-dd HH:mm" is fixed-width with the largest unit first, so an ordinal
			// comparison of two such strings orders them as times, provided EarlyTime uses the
			// same pattern.
			String now = DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
			if (step == STOP_COMPLETE_STEP_CHECK_EARLY) {
				// An empty EarlyTime compares lower than now, so a job stop without an early time
				// is never too early.
				if (vJobStopsToSetCompleted.Exists(js => String.CompareOrdinal(((JobStopItem)js).EarlyTime, now) > 0)) {
					// Yes carries on at the pieces check; No does nothing, so the ticked job stops
					// stay in vJobStopsToSetCompleted.
					app.showDialog(DIALOG_TOO_EARLY, "Too early", "It is before the earliest time of a job stop. Complete it anyway?",
								   new ButtonSpec(ButtonSpec.YES, data => processStopComplete(STOP_COMPLETE_STEP_CHECK_PIECES)),
								   new ButtonSpec(ButtonSpec.NO, null));
					return;
				}
				// With no early job stop the method falls through to the next check in the same
				// call rather than recursing.
				step = STOP_COMPLETE_STEP_CHECK_PIECES;
			}
			if (step == STOP_COMPLETE_STEP_CHECK_PIECES) {
				// Only delivery job stops whose PodRequired is exactly "1" need the proof of
				// delivery screen; one such job stop sends the whole batch there.
				if (vJobStopsToSetCompleted.Exists(js => ((JobStopItem)js).StopType == JobStopItem.DELIVERY && ((JobStopItem)js).PodRequired == "1")) {
					app.transitionState(StateMachine.POD_STATE);
					return;
				}
				step = STOP_COMPLETE_STEP_CHECK_LATE;
			}
			if (step == STOP_COMPLETE_STEP_CHECK_LATE) {
				// isLate treats a job stop whose late reason is already recorded as not late, so
				// once the late reason screen records reasons and returns here this check passes.
				if (vJobStopsToSetCompleted.Exists(js => isLate((JobStopItem)js))) {
					app.transitionState(StateMachine.LATE_REASON_STATE, LateReasonHandler.TRIGGER_STOP_COMPLETE);
					return;
				}
				step = STOP_COMPLETE_STEP_CHECK_COD;
			}
			if (step == STOP_COMPLETE_STEP_CHECK_COD) {
				// Any positive CodAmount on any of the job stops opens the COD screen; zero or
				// negative amounts pass.
				if (vJobStopsToSetCompleted.Exists(js => ((JobStopItem)js).CodAmount > 0)) {
					app.transitionState(StateMachine.COD_STATE);
					return;
				}
				step = STOP_COMPLETE_STEP_CHECK_SUP_FORMS;
			}
			if (step == STOP_COMPLETE_STEP_CHECK_SUP_FORMS) {
				// Form IDs are gathered from every job stop's comma-separated list, empty entries
				// dropped and duplicates kept; e.g. "12,,7" and "7" give 12, 7, 7.
				Vector vFormIDs = new Vector();
				foreach (JobStopItem jsitem in vJobStopsToSetCompleted)
					foreach (String formID in jsitem.supplementalForms.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
						vFormIDs.addElement(formID);
				// The screen gets the trigger and the gathered IDs as an object array; with no IDs
				// control falls through to completion.
				if (vFormIDs.size() > 0) {
					app.transitionState(StateMachine.SUPPLEMENTAL_FORM_STATE, new Object[] { SupplementalForm.TRIGGER_STOP_COMPLETE, vFormIDs.ToArray() });
					return;
				}
			}
			// Reached when the supplemental forms check finds no forms, or when step is above that
			// check, e.g. STOP_COMPLETE_STEP_SET_COMPLETE (5).
			setStopComplete();
        }
		/// <summary>
		/// Past its late time; a late reason given already counts as not late.
		/// </summary>
		internal bool isLate(JobStopItem jsitem) {
			String now = DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
			// An empty LateTime is never late; a LateTime compares below now only once its minute
			// has passed, e.g. a late time equal to the current minute is not yet late.
			return jsitem.LateTime.Length > 0 && String.CompareOrdinal(jsitem.LateTime, now) < 0 && jsitem.LateEventType == null;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void setStopComplete() {
			// All job stops share one GPS reading taken per job stop from gps, and an empty
			// location when there is no gps object.
			foreach (JobStopItem jsitem in vJobStopsToSetCompleted)
				setJobStopComplete(jsitem, gps == null ? null : gps.getLastFix());
			// The list is replaced before saving, so the saved stops and a later
			// processStopComplete call see no ticked job stops.
			vJobStopsToSetCompleted = new Vector();
			saveStops();
			// Documents and form answers recorded during the checks are committed only here;
			// completion that stops at a step leaves them pending.
			commitPendingDocsToSend();
			commitPendingSupplementalForms();
			// Starts or restarts the send timer so the events queued above go out.
			checkStartAutoSendEvents();
			app.transitionState(StateMachine.MENU_STATE);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void setJobStopComplete(JobStopItem jsitem) {
			setJobStopComplete(jsitem, null);
        }
		/// <summary>
		/// The job stop is completed; what was recorded for it goes to the server as events: its
		/// proof of delivery, signature and late reason, then its completion.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void setJobStopComplete(JobStopItem jsitem, GPSFix currentLocation) {
			// Latitude and longitude joined by a comma, or an empty string when no reading is
			// given, as in the one-argument overload.
			String location = currentLocation == null ? "" : currentLocation.getLatitude() + "," + currentLocation.getLongitude();
			// Each recorded item becomes its own event in this order: POD, Signature, late reason,
			// then Completed; each addEvent saves the whole event list again.
			if (jsitem.PodName != null)
				addEvent(new CreateEventItem(jsitem.JobStopID, null, "POD", location, jsitem.PodDateTime + ", pieces " + jsitem.Pieces + ", weight " + jsitem.Weight + ", wait " + jsitem.WaitTime, jsitem.PodName, null, true, null));
			if (jsitem.PodSign != null)
				addEvent(new CreateEventItem(jsitem.JobStopID, null, "Signature", location, jsitem.PodSign, jsitem.PodName, null, true, null));
			if (jsitem.LateEventType != null)
				addEvent(new CreateEventItem(jsitem.JobStopID, null, jsitem.LateEventType, location, jsitem.LateEventNote, null, null, true, null));
			// The status changes in memory only; the caller must save the stops for it to persist,
			// as setStopComplete does.
			jsitem.JobStopStatus = "Completed";
			addEvent(new CreateEventItem(jsitem.JobStopID, null, "Completed", location, null, null, null, true, null));
        }

		//
		// Pending items methods
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void commitPendingItems(Vector vPendingItems, Vector vItems, Object syncLock) {
			// Under the lock the items are appended and then removed from the pending list, so
			// another thread never sees an item in both lists or in neither.
			lock (syncLock) {
				vItems.addAll(vPendingItems);
				vPendingItems.removeAllElements();
			}
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void removeAllPendingItems(Vector vPendingItems, Object syncLock) {
			lock (syncLock)
				vPendingItems.removeAllElements();
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void commitPendingDocsToSend() {
			commitPendingItems(vPendingDocsToSend, vDocsToSend, vDocsToSendLock);
			saveOrderDocsToSend();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void removeAllPendingDocsToSend() {
			removeAllPendingItems(vPendingDocsToSend, vDocsToSendLock);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void commitPendingSupplementalForms() {
			// Both commits use the one supplemental forms lock, taken once for each; the saves
			// below run after both.
			commitPendingItems(vPendingSupplementalFormEvents, vSupplementalFormEvents, vSupplementalFormsLock);
			commitPendingItems(vPendingSupplementalFormMessages, vSupplementalFormAnswers, vSupplementalFormsLock);
			saveSupFormEvents();
			saveSupFormAnswers();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void removeAllPendingSupplementalForms() {
			removeAllPendingItems(vPendingSupplementalFormEvents, vSupplementalFormsLock);
			removeAllPendingItems(vPendingSupplementalFormMessages, vSupplementalFormsLock);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void removePendingSupplementalForm(String formID) {
			lock (vSupplementalFormsLock) {
				// Removes one form's pending events and answers by ordinal string equality on the
				// form ID; committed items are left alone.
				vPendingSupplementalFormEvents.RemoveAll(item => ((SupplementalFormEventItem)item).getFormID() == formID);
				vPendingSupplementalFormMessages.RemoveAll(item => ((SupplementalFormAnswers)item).formID == formID);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void removePendingSupplementalFormPhotos(SupplementalFormEventItem supFormItem) {
        }

		//
		// Ack jobs and stops
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void processAckStop() {
			ackStop(iStopIndex);
		}
		/// <summary>
		/// Acknowledges the stop's open job stops: each gets its acknowledgement queued, signed by
		/// the driver.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ackStop(int stopIndex) {
			// stopIndex must be a valid index into vStops; job stops that canBeAcknowledged
			// rejects are skipped, and each one kept posts an acknowledgement with the user name.
			foreach (JobStopItem jsitem in ((StopItem)vStops.elementAt(stopIndex)).vJobStops)
				if (jsitem.canBeAcknowledged())
					PHTRuntime.poBen.postStopEvent(JavaHelpers.TRIP_STOP_ACKNOWLEDGE_JOB, null, UserName, jsitem.JobStopID, -1, null, null, null);
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected void processAutoAck() {
		}
		/// <summary>
		/// Job stops at the same address (name, street and postal code) make one stop, in the
		/// order of their first job stop.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void consolidateStops() {
			// vStops is rebuilt from nothing, so stops that no longer have job stops disappear and
			// indices may shift; callers that keep iStopIndex must re-find it.
			vStops = new Vector();
			foreach (JobStopItem jsitem in vJobStops) {
				StopItem stop = null;
				// A stop matches on name, street number, street name and postal code with exact,
				// case-sensitive string equality; e.g. job stops A, B, then one at A's address
				// give two stops, the third joining stop 0.
				foreach (StopItem s in vStops)
					if (s.name == jsitem.name && s.streetNumber == jsitem.streetNumber && s.streetName == jsitem.streetName && s.postalCode == jsitem.postalCode)
						stop = s;
				// The job stop's index is set to the new stop's position before the StopItem is
				// built from it.
				if (stop == null) {
					jsitem.stopIndex = vStops.size();
					stop = new StopItem(jsitem);
					vStops.addElement(stop);
				}
				// Set again from the stop found or made, so a job stop joining an earlier stop
				// takes that stop's index.
				jsitem.stopIndex = stop.stopIndex;
				stop.addJobStop(jsitem);
			}
        }
		/// <summary>
		/// The jobs and job stops of the current manifest, as the server sent them, replace those
		/// kept before.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void getStopsByManifest(String response) {
			// Taken before the lists are replaced, since getCurrentStop reads the old vStops
			// through iStopIndex.
			StopItem selected = getCurrentStop();
			vJobInfo = new Vector();
			vJobStops = new Vector();
			vOrderDocs = new Vector();
			addRecords(response);
			consolidateStops();
			// the stop selected stays selected where it remains, at its new index
			iStopIndex = NO_STOP_SELECTED;
			// With no stop selected before, iStopIndex stays NO_STOP_SELECTED; the match uses the
			// same four address fields as consolidateStops.
			foreach (StopItem s in vStops)
				if (selected != null && s.name == selected.name && s.streetNumber == selected.streetNumber && s.streetName == selected.streetName && s.postalCode == selected.postalCode)
					iStopIndex = s.stopIndex;
			// Needs vOrderDocs filled by addRecords above, as it fetches each listed document.
			downloadOrderDocuments(response);
			LastDateTimeGetStopsByManifest = DateHelper.getSapTimestamp();
			// All three stores are written after the new data is in place, so a restart reloads
			// this manifest and the re-found selection.
			saveJobs();
			saveStops();
			saveAppState();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void abandonManifest() {
			// Clearing ManifestID makes isSelectingFromManifestList true again; the emptied lists
			// are saved, so the old manifest does not return on restart.
			ManifestID = null;
			iStopIndex = NO_STOP_SELECTED;
			vJobInfo = new Vector();
			vJobStops = new Vector();
			vStops = new Vector();
			vOrderDocs = new Vector();
			saveJobs();
			saveStops();
			saveAppState();
		}

		//
		// Supplemental Form Support
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void parseSupplementalFormElements(String s) {
        }

		//
		// Order Document Support
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void downloadOrderDocuments(String s) {
			// The documents directory is created first, so the per-document downloads have
			// somewhere to go.
			IFile docsDir = app.getDevice().getDocsDir(false);
			Directory.CreateDirectory(docsDir.getAbsolutePath());
			// Web page documents are skipped; each other document is requested by its orderFileID
			// with the session GUID, and the call is given a path named by the document's filename
			// in the documents directory.
			foreach (OrderDocItem doc in vOrderDocs)
				if (!doc.isWebPage())
					app.getDevice().sendHttp(Server, "getOrderDoc" + DataAccessor.STRING_DELIMITER + UserGUID + DataAccessor.STRING_DELIMITER + doc.orderFileID,
					                         Path.Combine(docsDir.getAbsolutePath(), doc.filename));
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void deleteOldDocuments() {
        }

		//
		// License support
		//
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected void getLicense(int licenseType, IState state, IChoiceBox cb, int previousSelectedIndex) {
			// A new handler per request, set to the licence mode; the choice box and its previous
			// index travel as the start data.
			HttpHandler handler = new HttpHandler();
			handler.setMode(licenseType);
			handler.startHttp(new Object[] { cb, previousSelectedIndex });
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getEvsanixLicense(IState state, IChoiceBox cb, int previousSelectedIndex) {
			getLicense(HttpHandler.MODE_GET_EVSANIX_LICENSE, state, cb, previousSelectedIndex);
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void enableEvsanix(IState state, IChoiceBox cb, int previousSelectedIndex) {
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void setUseEvsanix() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getCamScannerLicense(IState state) {
			getLicense(HttpHandler.MODE_GET_CAMSCANNER_LICENSE, state, null, 0);
        }

		//
		// Select job/job stops
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getNvConfig() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void setSelectedStop() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void setSelectedStop(int stopIndex) {
			setSelectedStop(stopIndex, true);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void setSelectedStop(int stopIndex, bool bSaveAppState) {
			// bSaveAppState false lets a caller that saves app state shortly after avoid an extra
			// write, as replyRejectJob does through getStopsByManifest.
			iStopIndex = stopIndex;
			if (bSaveAppState)
				saveAppState();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void selectStop(int stopIndex) {
		}
		/// <summary>
		/// The selected stop, or null when none is selected.
		/// </summary>
		public StopItem getCurrentStop() {
			// Null when nothing is selected, when vStops has not been built, or when the index is
			// past the end, e.g. index 3 with three stops.
			if (iStopIndex == NO_STOP_SELECTED || vStops == null || iStopIndex >= vStops.size())
				return null;
			return (StopItem)vStops.elementAt(iStopIndex);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void showNotesDialog() {
		}

		//
		// Enumerator class
		//
		public class JobStopEnumerator : Enumeration
		{
			private ApplicationData appData;
			private bool bInUse;
			private JobStopItem nextJobStop;
			private int jobStopIndex;
			private int jobStopsToSetCompletedIndex;
			private bool bGetJobStopsToSetCompleted;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal JobStopEnumerator(ApplicationData _appData) {
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal JobStopEnumerator(ApplicationData _appData, bool bGetJobStopsToSetCompleted) {
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void reset() {
			}
			/// <summary>
			/// The next job stop is fetched ahead, so this only checks whether one is waiting.
			/// </summary>
			public bool hasMoreElements() {
				return nextJobStop != null;
			}
			public object nextElement() {
				// Returns the job stop fetched ahead and then fetches the following one, so
				// hasMoreElements stays one step ahead of nextElement.
				JobStopItem jsitem = nextJobStop;
				getNext();
				return jsitem;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void release() {
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void getNext() {
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void getNextJobStopAtStop() {
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void getNextJobStopAtStop(int stopIndex) {
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void getNextJobStopToSetCompleted() {
			}
		}

		//
		// Application State Persistence
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getAppState() {
			// The app state store holds the login and selection fields that saveAppState writes,
			// under the same keys; a key renamed in one method must be renamed in the other.
			IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_APP_STATE, PERSISTENCE_STORE_READ, true);
			UserName = store.readStringRecord("UserName", UserName);
			DriverID = store.readStringRecord("DriverID", DriverID);
			DriverCode = store.readStringRecord("DriverCode", DriverCode);
			SiteName = store.readStringRecord("SiteName", SiteName);
			UserGUID = store.readStringRecord("UserGUID", UserGUID);
			ManifestID = store.readStringRecord("ManifestID", ManifestID);
			// Read with NO_STOP_SELECTED as its second argument rather than the current value.
			iStopIndex = store.readIntRecord("iStopIndex", NO_STOP_SELECTED);
			store.close();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveAppState() {
			// Writes the same seven keys getAppState reads, including iStopIndex as an int.
			IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_APP_STATE, PERSISTENCE_STORE_WRITE, true);
			store.writeStringRecord("UserName", UserName);
			store.writeStringRecord("DriverID", DriverID);
			store.writeStringRecord("DriverCode", DriverCode);
			store.writeStringRecord("SiteName", SiteName);
			store.writeStringRecord("UserGUID", UserGUID);
			store.writeStringRecord("ManifestID", ManifestID);
			store.writeIntRecord("iStopIndex", iStopIndex);
			store.close();
		}

		//
		// User Preferences Persistence
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getUserPrefs() {
			IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_USER_PREFS, PERSISTENCE_STORE_READ, true);
			WebSite = store.readStringRecord("WebSite", WebSite);
			Server = store.readStringRecord("Server", Server);
			// The bool is kept as an int: 1 for true, 0 for false, and only 1 reads back as true.
			bProvisionDevice = store.readIntRecord("bProvisionDevice", bProvisionDevice ? 1 : 0) == 1;
			UserPrefLoginAlphaNumeric = store.readIntRecord("UserPrefLoginAlphaNumeric", UserPrefLoginAlphaNumeric);
			UserPrefNavigationApp = store.readStringRecord("UserPrefNavigationApp", UserPrefNavigationApp);
			UserPrefScannerApp = store.readStringRecord("UserPrefScannerApp", UserPrefScannerApp);
			UserPrefTheme = store.readStringRecord("UserPrefTheme", UserPrefTheme);
			UserPrefMenuItemFormat = store.readStringRecord("UserPrefMenuItemFormat", UserPrefMenuItemFormat);
			languageChoice = store.readIntRecord("languageChoice", languageChoice);
			serverChoice = store.readIntRecord("serverChoice", serverChoice);
			store.close();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveUserPrefs() {
			IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_USER_PREFS, PERSISTENCE_STORE_WRITE, true);
			store.writeStringRecord("WebSite", WebSite);
			store.writeStringRecord("Server", Server);
			// Mirrors getUserPrefs key by key; the bool goes out as 1 or 0.
			store.writeIntRecord("bProvisionDevice", bProvisionDevice ? 1 : 0);
			store.writeIntRecord("UserPrefLoginAlphaNumeric", UserPrefLoginAlphaNumeric);
			store.writeStringRecord("UserPrefNavigationApp", UserPrefNavigationApp);
			store.writeStringRecord("UserPrefScannerApp", UserPrefScannerApp);
			store.writeStringRecord("UserPrefTheme", UserPrefTheme);
			store.writeStringRecord("UserPrefMenuItemFormat", UserPrefMenuItemFormat);
			store.writeIntRecord("languageChoice", languageChoice);
			store.writeIntRecord("serverChoice", serverChoice);
			store.close();
		}

		//
		// Stops Persistence
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getStops() {
			// vJobInfo is not reset here, since job records live in the jobs store that getJobs
			// loads.
			vJobStops = new Vector();
			vOrderDocs = new Vector();
			// Parses the stored job stops, pieces and documents with the same code as a server
			// reply.
			loadVector(PERSISTENCE_STORE_STOPS);
			// vStops is rebuilt from the loaded job stops rather than read from a store.
			consolidateStops();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveStops() {
			saveVector(PERSISTENCE_STORE_STOPS);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveAllStops() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveChangedStops() {
        }

		//
		// Miscellaneous Data Persistence
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getMiscData() {
			getMiscData(false);
		}
		/// <summary>
		/// The company's settings and lists, kept from the last login; bForceLoad asks the server
		/// for them again, and keeps them.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getMiscData(bool bForceLoad) {
			// A forced load that fails leaves sMiscData as it was, and is not read from the store
			// either; the data is then added again from the value already held.
			if (bForceLoad && sendRequest("miscData", UserGUID)) {
				sMiscData = httpResult.response;
				saveMiscData();
			} else if (!bForceLoad) {
				IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_MISC_DATA, PERSISTENCE_STORE_READ, true);
				sMiscData = store.readStringRecord("miscData", "");
				store.close();
			}
			// Runs on every path, so the settings are applied from whichever text sMiscData ends
			// up holding, the empty string when the store had none.
			addMiscData(sMiscData);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getMiscData(int item) {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveMiscData() {
			IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_MISC_DATA, PERSISTENCE_STORE_WRITE, true);
			store.writeStringRecord("miscData", sMiscData);
			store.close();
		}

		//
		// Vector support
		//
		/// <summary>
		/// A store keeps its records one a line, as the server sends them: "J" and a job record in
		/// the jobs store, "S" and a job stop record, each followed by "P" and its pieces' records,
		/// in the stops store.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void loadVector(String storeName) {
			// Each stored record is one line of the same format a server reply uses.
			IPersistenceStore store = app.openPersistenceStore(storeName, PERSISTENCE_STORE_READ, false);
			System.Text.StringBuilder records = new System.Text.StringBuilder();
			for (Enumeration e = store.getEnumeration(); e.hasMoreElements(); )
				records.Append(e.nextElement()).Append('\n');
			store.close();
			// The records are joined with newlines and passed to addRecords, so stored data and
			// server replies go through one parser.
			addRecords(records.ToString());
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void saveVector(String storeName) {
			Vector v = new Vector();
			// Any store name other than the jobs store is written in the stops format.
			if (storeName == PERSISTENCE_STORE_JOBS) {
				foreach (JobInfo job in vJobInfo)
					v.addElement("J\t" + job.getPersistenceString());
			} else {
				foreach (JobStopItem jsitem in vJobStops) {
					// Each job stop is followed by its pieces, the order addRecords relies on to
					// attach a piece to the job stop above it.
					v.addElement("S\t" + jsitem.getPersistenceString());
					foreach (PieceItem piece in jsitem.vPieces)
						v.addElement("P\t" + piece.getPersistenceString());
				}
				// Documents go last, with the D prefix addRecords reads back into vOrderDocs.
				foreach (OrderDocItem doc in vOrderDocs)
					v.addElement("D\t" + doc.getPersistenceString());
			}
			// The store is written whole from the built vector on each save.
			IPersistenceStore store = app.openPersistenceStore(storeName, PERSISTENCE_STORE_WRITE, false);
			store.save(v);
			store.close();
		}
		/// <summary>
		/// Adds the jobs, job stops and pieces of the records, one a line; a piece belongs to the
		/// job stop above it.
		/// </summary>
		private void addRecords(String records) {
			// Holds the last job stop read, to which the piece lines after it are attached.
			JobStopItem jsitem = null;
			// Empty lines are dropped; e.g. "S\ta", "P\tb", "P\tc", "S\td" give two job stops, the
			// first with pieces b and c.
			foreach (String line in records.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
				// Each prefix is two characters, a letter and a tab, which Substring(2) strips;
				// lines with any other prefix are ignored.
				if (line.StartsWith("J\t"))
					vJobInfo.addElement(new JobInfo(line.Substring(2)));
				else if (line.StartsWith("S\t"))
					vJobStops.addElement(jsitem = new JobStopItem(line.Substring(2)));
				else if (line.StartsWith("P\t"))
					jsitem.addPiece(new PieceItem(line.Substring(2)));
				else if (line.StartsWith("D\t"))
					vOrderDocs.addElement(new OrderDocItem(line.Substring(2)));
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getJobs() {
			// Replaced before loading, so jobs are not appended twice.
			vJobInfo = new Vector();
			loadVector(PERSISTENCE_STORE_JOBS);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveJobs() {
			saveVector(PERSISTENCE_STORE_JOBS);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void addEvent(CreateEventItem eventItem) {
			// The event is added and the whole list saved under one lock, so the store holds it
			// before the send timer can run.
			lock (vEventsLock) {
				vEvents.addElement(eventItem);
				saveEvents();
			}
			// Outside the lock, since the timer callback may need vEventsLock to send.
			checkStartAutoSendEvents();
		}
		/// <summary>
		/// The events not yet sent, one record a line in the events store.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getEvents() {
			lock (vEventsLock) {
				// The list is rebuilt from the store under the lock, one event per stored record.
				vEvents = new Vector();
				IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_EVENTS, PERSISTENCE_STORE_READ, false);
				for (Enumeration e = store.getEnumeration(); e.hasMoreElements(); )
					vEvents.addElement(new CreateEventItem((String)e.nextElement()));
				store.close();
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveEvents() {
			lock (vEventsLock) {
				IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_EVENTS, PERSISTENCE_STORE_WRITE, false);
				store.save(vEvents);
				store.close();
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void addSelfAssign(SelfAssignEventItem eventItem) {
			lock (vSelfAssignLock) {
				// Same pattern as addEvent: add and save under the lock, then start the send timer
				// outside it.
				vSelfAssign.addElement(eventItem);
				saveSelfAssign();
			}
			checkStartAutoSendEvents();
		}
		/// <summary>
		/// The self-assign requests not yet sent, one record a line in the self-assign store.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getSelfAssign() {
			lock (vSelfAssignLock)
				vSelfAssign = loadItems(PERSISTENCE_STORE_SELF_ASSIGN, record => new SelfAssignEventItem(record));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveSelfAssign() {
			lock (vSelfAssignLock)
				saveItems(PERSISTENCE_STORE_SELF_ASSIGN, vSelfAssign);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getSupForms() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveSupForms() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getSupFormElements() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveSupFormElements() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void addSupFormEvent(SupplementalFormEventItem eventItem) {
			// Only the pending list; the event is saved and sent after
			// commitPendingSupplementalForms, and removeAllPendingSupplementalForms drops it.
			lock (vSupplementalFormsLock)
				vPendingSupplementalFormEvents.addElement(eventItem);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getSupFormEvents() {
			// Pending events are not stored, so loading starts them empty and only committed
			// events are read back.
			vPendingSupplementalFormEvents = new Vector();
			vSupplementalFormEvents = loadItems(PERSISTENCE_STORE_SUP_FORM_EVENTS, record => new SupplementalFormEventItem(record));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveSupFormEvents() {
			lock (vSupplementalFormsLock)
				saveItems(PERSISTENCE_STORE_SUP_FORM_EVENTS, vSupplementalFormEvents);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void addSupFormAnswers(SupplementalFormAnswers supFormAnswers) {
			lock (vSupplementalFormsLock)
				vPendingSupplementalFormMessages.addElement(supFormAnswers);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getSupFormAnswers() {
			// As with the events, pending answers start empty and only committed answers are
			// loaded.
			vPendingSupplementalFormMessages = new Vector();
			vSupplementalFormAnswers = loadItems(PERSISTENCE_STORE_SUP_FORM_ANSWERS, record => new SupplementalFormAnswers(record));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveSupFormAnswers() {
			lock (vSupplementalFormsLock)
				saveItems(PERSISTENCE_STORE_SUP_FORM_ANSWERS, vSupplementalFormAnswers);
		}
		/// <summary>
		/// The ad hoc items not yet sent, one record a line in the ad hoc store.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getAdHoc() {
			// Loaded without a lock; saveAdHoc locks the list object itself rather than a separate
			// lock object.
			vAdHoc = loadItems(PERSISTENCE_STORE_AD_HOC, record => new AdHocItem(record));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveAdHoc() {
			// Locks vAdHoc itself, so a null vAdHoc, as before getAdHoc runs, fails here.
			lock (vAdHoc)
				saveItems(PERSISTENCE_STORE_AD_HOC, vAdHoc);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getPhotos() {
			lock (vPhotosLock) {
				// The photos list lives in PhotoDataHandler and is replaced whole under
				// vPhotosLock, one PhotoInfo per stored record.
				PhotoDataHandler.vPhotosToSend = new Vector();
				IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_PHOTOS, PERSISTENCE_STORE_READ, false);
				for (Enumeration e = store.getEnumeration(); e.hasMoreElements(); )
					PhotoDataHandler.vPhotosToSend.addElement(new PhotoInfo((String)e.nextElement()));
				store.close();
			}
		}
		/// <summary>
		/// The photos queued for sending, a PhotoInfo record a line.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void savePhotos() {
			lock (vPhotosLock) {
				IPersistenceStore store = app.openPersistenceStore(PERSISTENCE_STORE_PHOTOS, PERSISTENCE_STORE_WRITE, false);
				store.save(PhotoDataHandler.vPhotosToSend);
				store.close();
			}
		}

		//
		// Order Docs to Send Persistence
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void getOrderDocsToSend() {
			// Pending documents are not stored, so they start empty; only documents already
			// committed are read back.
			vPendingDocsToSend = new Vector();
			vDocsToSend = loadItems(PERSISTENCE_STORE_ORDER_DOCS_SEND, record => new OrderDocItem(record));
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveOrderDocsToSend() {
			lock (vDocsToSendLock)
				saveItems(PERSISTENCE_STORE_ORDER_DOCS_SEND, vDocsToSend);
		}

		//
		// "All" Persistence
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void saveData() {
		}

		//
		// Link to Map an Address or Navigate to it
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void mapAddress(int mapType) {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void mapAddress(StopItem stop, int mapType) {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void mapAddress(String street, String city, String state, String zip, int mapType) {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void mapAddress(String street, String city, String state, String zip, double latitude, double longitude, int mapType) {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void mapAddress(String street, String city, String state, String zip, double latitude, double longitude, int mapType, int transitionToState) {
		}

		//
		// Check Messages
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void setDeferMessageAlert(int stateID) {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkShowMessageAlert() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkShowNotesDialog() {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkStartMessages() {
			// The first call starts the message handler; later calls, once its poll timer exists,
			// poll at once.
			if (messageHandler.pollTimer == null)
				messageHandler.start();
			else
				messageHandler.poll();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkStartGps() {
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkStartAutoSendEvents() {
			// The first call creates the timer with a due time of 0, so sendData runs at once and
			// then each period; the period is in seconds, e.g. 30 becomes 30000 ms.
			if (autoSendEventTimer == null)
				autoSendEventTimer = new System.Threading.Timer(state => sendData(), null, 0, AUTO_SEND_EVENTS_PERIOD * 1000);
			else
				autoSendEventTimer.Change(0, AUTO_SEND_EVENTS_PERIOD * 1000);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkCreateBarcode() {
			// A reader is created only when the device's reader is not attached, so repeated calls
			// do not make another.
			if (!app.getDevice().getBarcodeReader().isAttached())
				app.getDevice().createBarcodeReader();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkSuspend(String caller) {
		}

		//
		// Check Proximity to Proper Stop/Location
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void checkProximity(int bitPosition, StopItem stop, ButtonListener passAction, ButtonListener failAction) {
        }

		//
		// Logout
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void logout() {
		}

        //
		// Log / debugging
		//
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void log(int facility, int level, String message) {
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void log(int facility, int level, String message, System.Text.StringBuilder logSnippet) {
		}

		//
		// Arrive and depart locations
		//
		/// <summary>
		/// The location type (StopItem.departLocType) of a stop that is not departed.
		/// </summary>
		public const String LOC_TYPE_NO_DEPART = "NoDepart";
		/// <summary>
		/// The stops arrived at and not departed, as findAllStopsToDepart finds them.
		/// </summary>
		public DepartStack departStack = new DepartStack();
		/// <summary>
		/// The sequence and time of the arrival that started the manifest, which the scanner's
		/// profile keeps; none here.
		/// </summary>
		public String arrivalManifestSequence;
		public Date arrivalManifestDateTime;

		/// <summary>
		/// The locations a code may name: the manifest's stops.
		/// </summary>
		public Vector validLocationDataList {
			get { return vStops; }
		}

		public int selectedStop {
			get { return iStopIndex; }
			set { setSelectedStop(value); }
		}

		/// <summary>
		/// The indices of the stops whose location code is the code given.
		/// </summary>
		public Vector findStopsAtLocation(String locationCode) {
			Vector vStopIndexes = new Vector();
			// Compares with the argument's Equals, so a stop with a null location code never
			// matches; matching indices are added in ascending order.
			for (int i = 0; i < vStops.size(); ++i)
				if (locationCode.Equals(((StopItem)vStops.elementAt(i)).locationCode))
					vStopIndexes.addElement(i);
			return vStopIndexes;
		}

		/// <summary>
		/// The stop to arrive at when no location names one: the selected stop, else the first
		/// stop not arrived at; NO_STOP_SELECTED when there is none.
		/// </summary>
		public int findStopToArrive() {
			// A selected stop wins even if it was already arrived at.
			if (iStopIndex != NO_STOP_SELECTED)
				return iStopIndex;
			// Otherwise the lowest-index stop with a null or empty ArriveDateTime, so stops are
			// arrived at in vStops order.
			for (int i = 0; i < vStops.size(); ++i)
				if (String.IsNullOrEmpty(((StopItem)vStops.elementAt(i)).ArriveDateTime))
					return i;
			return NO_STOP_SELECTED;
		}

		/// <summary>
		/// Whether reaching a stop of the location type, by the match given, processes it: every
		/// type but LOC_TYPE_NO_DEPART does.
		/// </summary>
		public bool shouldDepartLocationType(String departLocType, int matchIndicator) {
			// Only the location type decides: a null or any other type returns true.
			return !LOC_TYPE_NO_DEPART.Equals(departLocType);
		}

		/// <summary>
		/// Writes the stop's weight to the devices that take it (scales, printers); this device
		/// has none.
		/// </summary>
		public void updateWeightByStop(int stopIndex, bool bArrive, bool bCopy) {
		}

		/// <summary>
		/// A comment for the devices that show the stop's events; this device has none.
		/// </summary>
		public void addComment(int stopIndex, String comment, Object data) {
		}

		/// <summary>
		/// The stop is arrived at (bArrive) or departed at the time: each of its job stops takes
		/// the time and queues an event of the type at the stop's location; bSave keeps the stops.
		/// </summary>
		public void addEvent(int stopIndex, bool bArrive, String eventType, Date dateTime, bool bSave) {
			StopItem stop = (StopItem)vStops.elementAt(stopIndex);
			// getTime is taken as milliseconds since the Unix epoch and shown in the device's
			// local time to the second, unlike the minute-level times processStopComplete
			// compares.
			String time = DateTimeOffset.FromUnixTimeMilliseconds(dateTime.getTime()).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			foreach (JobStopItem jsitem in stop.vJobStops) {
				// Every job stop of the stop takes the same time, so the stop's own arrive or
				// depart time follows from its job stops.
				if (bArrive)
					jsitem.ArriveDateTime = time;
				else
					jsitem.DepartDateTime = time;
				// One event per job stop, located by the stop's location code; each addEvent saves
				// the event list and restarts the send timer.
				addEvent(new CreateEventItem(jsitem.JobStopID, null, eventType, stop.locationCode, null, null, null, true, null));
			}
			// With bSave false the new times stay in memory until a later saveStops.
			if (bSave)
				saveStops();
		}

		/// <summary>
		/// The stops are made anew from their job stops, with the times these took.
		/// </summary>
		public void findAllStopsToArrive() {
			// Rebuilding the stops lets them take the arrive and depart times their job stops now
			// have.
			consolidateStops();
		}

		/// <summary>
		/// An entry on the depart stack for each stop arrived at and not departed.
		/// </summary>
		public void findAllStopsToDepart() {
			// The stack is rebuilt from nothing each time, so stops departed since the last call
			// drop out.
			departStack.removeAllElements();
			for (int i = 0; i < vStops.size(); ++i) {
				StopItem stop = (StopItem)vStops.elementAt(i);
				// Arrived means a non-empty ArriveDateTime and not departed an empty
				// DepartDateTime; each such stop gets a new entry holding its index.
				if (!String.IsNullOrEmpty(stop.ArriveDateTime) && String.IsNullOrEmpty(stop.DepartDateTime))
					departStack.addNewEntry(new DepartStackEntry(false) { stopIndex = i });
			}
		}

		/// <summary>
		/// The last photo taken, until the screen that asked for it takes it.
		/// </summary>
		public Uri photoURI;

		/// <summary>
		/// Whether a photo screen takes its photo on appearing (PHOTO_TAKE_AUTO) or on a tap.
		/// </summary>
		public const int PHOTO_TAKE_NONE = 0;
		public const int PHOTO_TAKE_AUTO = 1;
		/// <summary>
		/// Starts at PHOTO_TAKE_NONE, so a photo screen waits for a tap until this is set to
		/// PHOTO_TAKE_AUTO.
		/// </summary>
		public int photoTakeCode = PHOTO_TAKE_NONE;

		/// <summary>
		/// The app is running once a screen has appeared.
		/// </summary>
		public const int APP_STATE_RUNNING = 1;
		/// <summary>
		/// Set to APP_STATE_RUNNING once a screen has appeared; until then it holds the default 0.
		/// </summary>
		public int appState;

		/// <summary>
		/// Forwards to the static app, so it returns the device of whichever app the last
		/// constructor stored.
		/// </summary>
		public IDevice getDevice() {
			return app.getDevice();
		}

		/// <summary>
		/// Asks the server whose the session is: its driver's ID, code and site.
		/// </summary>
		public bool replyMe() {
			// Sends only the session GUID; the reply is left in httpResult for the caller to read.
			return sendRequest("me", UserGUID);
		}
	}
}
