/*
 * Runs one server request at a time on a background thread and then moves the UI to the screen
 * that request leads to. A caller sets the mode, and the input through startHttp, before the
 * thread starts. run calls doUpdate(int), which dispatches on mode to a process method. That
 * method calls an ApplicationData reply method, records RESULT_SUCCESS or RESULT_FAILURE, fills
 * uiMessage and builds transitionToMenuState. The parameterless doUpdate then shows uiMessage on
 * ui and fires that listener. The send locks and the sendData thread counter are static, so every
 * handler instance shares them.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.Linq;
	using System.Text;

    using com.almevan.compatibility.java;
    using com.almevan.mobile.ui;


    /// <summary>
    /// Summary description for HttpHandler.
    /// </summary>
    public class HttpHandler : DataHandler, Runnable {
        /// <summary>
        /// int.MinValue matches no branch in doUpdate(int), so a thread started in this mode only
        /// moves httpState through its steps.
        /// </summary>
        public const int MODE_UNDEFINED = int.MinValue;
        public const int MODE_LOGIN = 2;
        public const int MODE_GET_MANIFESTS = 6;
        public const int MODE_GET_STOPS = 11;
        public const int MODE_CREATE_MANIFEST = 7;
        public const int MODE_CLOSE_MANIFEST = 8;
        public const int MODE_SEND_TEXT_MESSAGE = 31;
        public const int MODE_GET_EVSANIX_LICENSE = 1000001;
        public const int MODE_GET_VALID_EVENT_REFS = 1000002;
        public const int MODE_READY_TO_LEAVE = 1000003;
        public const int MODE_REJECT_JOB = 1000004;
        public const int MODE_SEND_MAP_DATA = 1000005;
        public const int MODE_SEND_DATA = 1000006;
        public const int MODE_GET_CAMSCANNER_LICENSE = 1000007;
        public const int MODE_LOGOUT = 1000008;
        public const int MODE_OPTIMIZE_MANIFEST = 1000009;
        public const int MODE_STOP_RESEQUENCE = 1000010;

        /// <summary>
        /// httpState goes from NOT_STARTED (the field's default 0) to STARTING in startHttp, to
        /// IN_PROGRESS when the thread begins, and to COMPLETE after doUpdate returns. COMPLETE is
        /// set only if doUpdate returns without throwing.
        /// </summary>
        public const int HTTP_STATE_NOT_STARTED = 0;
        public const int HTTP_STATE_STARTING = 1;
        public const int HTTP_STATE_IN_PROGRESS = 2;
        public const int HTTP_STATE_COMPLETE = 3;

        /// <summary>
        /// The process methods shown here record only RESULT_SUCCESS or RESULT_FAILURE.
        /// </summary>
        public const int RESULT_FAILURE = 0;
        public const int RESULT_SUCCESS = 1;
        public const int RESULT_LOGIN_INVALID = -20;
        public const int RESULT_FAIL_GET_MANIFESTS = -60;
        public const int RESULT_FAIL_GET_STOPS = -110;
        public const int RESULT_FAIL_CREATE_MANIFEST = -70;
        public const int RESULT_FAIL_CLOSE_MANIFEST = -80;

        public const string MSG_EXCEPTION = "Internal Error: \n\n";
        /// <summary>
        /// Shown when httpResult.httpException is set, meaning no HTTP response came back. When a
        /// response did come back with an error status, its own text is shown instead.
        /// </summary>
        public const string MSG_CONNECT_FAILED = "Failed to connect to server. \nFor assistance, please contact the courier company you are using this app for.";

        /// <summary>
        /// These are static, so they serialise sending per kind across all handler instances.
        /// Events, supplemental forms, ad hoc and self-assign items share sendEventsLock. Photos
        /// and order documents each have their own lock.
        /// </summary>
        private static Object sendEventsLock = new Object();
        private static Object sendPhotosLock = new Object();
        private static Object sendOrderDocsLock = new Object();
        /// <summary>
        /// Counts the threads currently inside sendData. It is changed only through Interlocked, so
        /// concurrent threads agree on its value.
        /// </summary>
        private static int numThreadsInSendData = 0;
        public const int DEBUG_SENDEVENTS = 131;
        public const int DEBUG_SENDDATA = 132;

        public const int BASE64_ENCODE_FILE = 1;
        public const int EMBED_FILE_CONTENTS = 2;

        public const string BASE64_ENCODE_FILE_START = "_base64EncodeFile(";
        public const string EMBED_FILE_CONTENTS_START = "_embedFileContents(";
        public const string EMBED_FILE_CONTENTS_END = ")";

        // Used during debugging to store the data for failed events.
        private static bool bSendDebug = false;
        private static StringBuilder debugSendData = null;

        private int mode;
        /// <summary>
        /// Each mode casts this in doUpdate(int). It is an object[] for the manifests,
        /// create-manifest and licence modes, and a string for reject, event refs, text message and
        /// resequence.
        /// </summary>
        private Object input; // only used if httpState == HTTP_STATE_STARTING
        private System.Threading.Thread httpThread;
        private int httpState;

        /// <summary>
        /// Every mode that calls doUpdate() sets this first. A mode that does not set it keeps
        /// whatever value an earlier request left.
        /// </summary>
        private ButtonListener transitionToMenuState;

        /// <summary>
        /// Several modes cast this to GenericState, StopListState or ManifestListState, so it must
        /// already hold the matching screen before those modes start. getManifests replaces it with
        /// the manifest list screen.
        /// </summary>
        public IUI ui;
        public string uiMessage;

        public const string STR_NEW_MANIFEST = "Creating new manifest...";
        public const string STR_JOB_STOP_LIST = "Getting job stop list...";
        public const string STR_MANIFEST_LIST = "Manifest ";
        public const string STR_ERROR_CLOSE_MANIFEST = "Could not close manifest ";
        public const string STR_ERROR_READY_TO_LEAVE = "Could not alert dispatch: ";
        public const string STR_SENDING_MESSAGE_OK = "Message sent";
        public const string STR_SENDING_MESSAGE_ERROR = "Message could not be sent";
        public const string STR_MANIFEST_OPTIMIZATION_OK = "Manifest optimization started";
        public const string STR_MANIFEST_OPTIMIZATION_ERROR = "Manifest optimization could not be started";

        /// <summary>
        /// Holds the outcome of the last request, read through getModeResult.
        /// </summary>
        private int modeResult;
        private Object transition;

        protected void setModeResult (int result) {
            modeResult = result;
        }

        public int getModeResult () {
            return modeResult;
        }

        /// <summary>
        /// The named transition the screen change takes.
        /// </summary>
        protected void setTransition (Object transition) {
            this.transition = transition;
        }

        /// <summary>
        /// Overwrites uiMessage with "Manifest " plus the selected manifest number; for example,
        /// manifest 42 gives "Manifest 42".
        /// </summary>
        protected void setUIMessageManifestList () {
            uiMessage = STR_MANIFEST_LIST + ec.getApplicationData().SelectedManifestNumber;
        }

        /// <summary>
        /// Starts the request a screen asks for.
        /// </summary>
        public void HttpRequest (int _mode) {
            // startHttp(null) passes no input, so only modes whose branch reads no input can be
            // started this way. Casting a null input to object[] and indexing it throws.
            setMode (_mode);
            startHttp (null);
        }

        public void setMode (int _mode) {
            mode = _mode;
        }

        /// <summary>
        /// Each call creates a new thread. input is stored before Start so the thread can read it.
        /// Calling again before the earlier thread ends replaces httpThread and input.
        /// </summary>
        public void startHttp (Object input) {
            httpThread = new System.Threading.Thread(run);
            this.input = input;

            // The state is set before Start, so once this call returns nobody sees NOT_STARTED.
            httpState = HTTP_STATE_STARTING;
            httpThread.Start();
        }

        public void run () {
            httpState = HTTP_STATE_IN_PROGRESS;

            // RESULT_FAILURE (0) is passed as stateID. Only processLogout reads it, and since 0 is
            // not greater than 0, logout takes the splash transition.
            doUpdate(RESULT_FAILURE);

            httpState = HTTP_STATE_COMPLETE;
        }

        /// <summary>
        /// Ends a mode: shows its result and hands over to the screen the mode chose.
        /// </summary>
        protected void doUpdate () {
            // Both steps are null-guarded, so a mode that set neither still finishes. The listener
            // is called with a null argument on the worker thread.
            if (ui != null)
                ui.setMessage (uiMessage);
            if (transitionToMenuState != null)
                transitionToMenuState (null);
        }

        /// <summary>
        /// Clears uiMessage, then dispatches on mode.
        /// </summary>
        protected void doUpdate (int stateID) {
            ApplicationData appData = ec.getApplicationData();

            // Clearing first means a mode that sets no message does not show one left over from
            // the previous request.
            uiMessage = "";

            if (mode == MODE_LOGIN) {
                processLogin();
            } else if (mode == MODE_LOGOUT) {
                processLogout (stateID);
            } else if (mode == MODE_GET_MANIFESTS) {
                // Manifests input: the MANIFESTS_FOR_* kind, then the driver ID, driver code or route.
                object [] oInput = (object []) input;
                // Unboxing needs oInput[0] to be exactly a boxed int, or it throws
                // InvalidCastException.
                getManifests ((int) oInput[0], (string) oInput[1]);
            } else if (mode == MODE_GET_STOPS) {
                // The stops request runs first, and its bool outcome is handed to processGetStops,
                // which then inspects vStops.
                processGetStops (appData.replyJobStopsFromManifest(appData.SelectedManifestNumber));
            } else if (mode == MODE_CREATE_MANIFEST) {
                object [] oInput = (object []) input;
                // The order is driverID, startZone, startZip, startMileage, driverCode, all
                // strings.
                processCreateManifest ((string) oInput[0],
                                       (string) oInput[1],
                                       (string) oInput[2],
                                       (string) oInput[3],
                                       (string) oInput[4]);
            } else if (mode == MODE_CLOSE_MANIFEST) {
                processCloseManifest ();
            } else if (mode == MODE_READY_TO_LEAVE) {
                processReadyToLeave ();
            } else if (mode == MODE_REJECT_JOB) {
                processRejectJob ((string) input);
            } else if (mode == MODE_GET_VALID_EVENT_REFS) {
                getValidEventRefs ((string) input);
            } else if (mode == MODE_SEND_TEXT_MESSAGE) {
                sendTextMessage ((string) input);
            } else if (mode == MODE_OPTIMIZE_MANIFEST) {
                initiateManifestOptimization ();
            } else if (mode == MODE_GET_EVSANIX_LICENSE || mode == MODE_GET_CAMSCANNER_LICENSE) {
                // Both licence modes share one method, which passes mode on to replyLicense to
                // choose the licence.
                processLicense ((object []) input);
            } else if (mode == MODE_SEND_DATA) {
                sendData ();
            } else if (mode == MODE_SEND_MAP_DATA) {
                // This mode only records the result: no message is set and doUpdate() is not
                // called, so the screen stays as it is.
                setModeResult (appData.replyMapData() ? RESULT_SUCCESS : RESULT_FAILURE);
            } else if (mode == MODE_STOP_RESEQUENCE) {
                resequenceStops ((string) input);
            }
        }
///////////////////////////////////////////////////////////////////////
// connection to server -> Connect & Authenticate

        protected void processLogin () {
            ApplicationData appData = ec.getApplicationData();
            IApplication app = ec.getApplication();

            bool bAuthWindowDismissed = false;
            bool bAuthSucceeded = false;

            ICountDown countDown = app.getCountDown();

///////////////////////////////////////////////////////////////////
// perform authentication

            bAuthSucceeded = appData.mobileServerConnect ();
            if (appData.httpResult.httpException == null) {
                // For example, status 204 counts as success, while 302 or 500 puts the server's
                // response text into uiMessage.
                if (appData.httpResult.statusCode >= 200 && appData.httpResult.statusCode < 300) {
                    uiMessage = "\nConnection successful";
                    bAuthSucceeded = true;
                } else {
                    uiMessage = appData.httpResult.response;
                }
            } else {
                bAuthWindowDismissed = true;
                uiMessage = MSG_CONNECT_FAILED;
            }

            bool bProvisionComplete = false;
            // provisionDevice runs first, so appData.mobileDeviceID is set before the data and
            // background-task calls that follow.
            if (bAuthSucceeded) {
                provisionDevice();
                bProvisionComplete = true;
                appData.getMiscData(true);
                DataAccessor.instance().getSessionCustomerData(true);
                appData.checkStartAutoSendEvents();
                appData.checkStartMessages();
            }

            // If any of the follow-up calls throws, this line is not reached.
            setModeResult (bProvisionComplete ? RESULT_SUCCESS : RESULT_FAILURE);
            // The screen chosen here depends on whether the splash screen is on top, not on the
            // login outcome. When it is not, the login screen is the destination.
            if (ec.getTopState() is SplashState) {
                GenericState menuState;

                // With pending messages, the message list opens on the newest message and its back
                // screen is named "Login".
                if (appData.showMessageListState) {
                    menuState = app.getState (typeof (MessageListState));
                    ((MessageListState)menuState).setJumpToNewMessage();
                    ((MessageListState)menuState).setBackScreenName ("Login");
                } else {
                    menuState = app.getMenuState();
                    // Both selection cases give the menu the same destination screen name.
                    if (appData.isSelectingFromManifestList())
                        ((MenuState)menuState).setDestinationScreenName ("Login");
                    else if (appData.isSelectingFromMessageList())
                        ((MenuState)menuState).setDestinationScreenName ("Login");
                }

                setTransition (ec.EC_TRANSITION_NAMED_FROM_SPLASH);
                transitionToMenuState = ec.buttonListener (
                                                            menuState,
                                                            this);
                // The transition fires before the handler references below are refreshed from the
                // app.
                doUpdate ();

                // clean up background activities...
                EcListItem.setEncoding();   // re-setting this will stop the console thread which is monitoring input

                appData.httpHandler = (HttpHandler) app.getHandler (typeof (HttpHandler));
                appData.mapHandler  = (MapHandler)  app.getHandler (typeof (MapHandler));
            } else {
                GenericState loginState = app.getState (typeof (LoginState));
                setTransition (ec.EC_TRANSITION_NAMED_FROM_SPLASH);
                transitionToMenuState = ec.buttonListener (
                                                            loginState);

                doUpdate();
            }
        }

        protected void processLogout (int transitionToState) {
            ApplicationData appData = ec.getApplicationData();
            setModeResult (RESULT_SUCCESS);
            IApplication app = ec.getApplication();
            // For example, a stateID of 5 is used as the transition, while 0 or a negative value
            // falls back to the splash transition.
            setTransition (transitionToState > 0 ? transitionToState : ec.EC_TRANSITION_NAMED_FROM_SPLASH);
            transitionToMenuState = ec.buttonListener (
                                                        app.getState (typeof (LoginState)));
            doUpdate();
        }

        protected void getManifests (int manifestsFor, String driverOrRoute) {
            ApplicationData appData = ec.getApplicationData();

            // Setting this before the request means a failed request still leaves the manifest
            // label in uiMessage. On success it is rebuilt from whatever SelectedManifestNumber
            // holds after the reply.
            setUIMessageManifestList ();

            bool httpResult = appData.replyManifestListForDriver(manifestsFor, driverOrRoute);
            if (httpResult) {
                setUIMessageManifestList();
            }

            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            IApplication app = ec.getApplication();
            GenericState manifestListState = app.getState (typeof (ManifestListState));
            setTransition (ec.EC_TRANSITION_NAMED_FROM_SPLASH);
            transitionToMenuState = ec.buttonListener (
                                                        manifestListState);
            // From here ui is the manifest list screen, so later modes that use ui talk to it. The
            // message is set directly and then again by doUpdate.
            ui = (IUI) manifestListState;
            ui.setMessage (uiMessage);
            doUpdate();
        }

        /// <summary>
        /// Once the chosen manifest's jobs and stops are kept, the menu shows the manifest's menu;
        /// when they could not be had, a dialog tells why, and the manifest is dropped unless its
        /// stops are kept.
        /// </summary>
        protected void processGetStops (bool httpResult) {
            ApplicationData appData = ec.getApplicationData();
            IApplication app = ec.getApplication();
            if (httpResult) {
                setUIMessageManifestList();
            } else {
                // On failure the message is the server's response text if a response came back,
                // and MSG_CONNECT_FAILED otherwise.
                uiMessage = appData.httpResult.httpException == null ? appData.httpResult.response : MSG_CONNECT_FAILED;
                // The manifest is abandoned only when no stops are held, whether vStops is null or
                // empty.
                if (appData.vStops == null || appData.vStops.size() == 0)
                    appData.abandonManifest();
                app.showOkDialog(ApplicationData.DIALOG_HTTP_FAIL, null, uiMessage);
            }
            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            // The listener leads to MenuState whether the request succeeded or not. No named
            // transition is set here, so transition keeps its previous value.
            transitionToMenuState = ec.buttonListener (app.getState (typeof (MenuState)));
            doUpdate();
        }

        protected void processCreateManifest (String driverID,
                                              String startZone,
                                              String startZip,
                                              String startMileage,
                                              String driverCode) {
            ApplicationData appData = ec.getApplicationData();

            uiMessage = STR_NEW_MANIFEST;
            // ui is used without a null check, so it must be set before this mode starts.
            ui.setMessage (uiMessage);

            bool httpResult = appData.replyCreateNewManifest (driverID,
                                                             startZone,
                                                             startZip,
                                                             startMileage,
                                                             driverCode);

            if (httpResult) {
                uiMessage = STR_JOB_STOP_LIST;
                // setUIMessageManifestList overwrites STR_JOB_STOP_LIST straight away, so the text
                // shown is "Manifest N".
                setUIMessageManifestList();
                ui.setMessage (uiMessage);
            }
            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            // The transition is built only when ui is a GenericState. Otherwise doUpdate fires
            // whatever listener an earlier request left.
            if (ui is GenericState) {
                IApplication app = ec.getApplication();
                setTransition (ec.EC_TRANSITION_NAMED_FROM_SPLASH);
                transitionToMenuState = ec.buttonListener (
                                                            app.getState (typeof (MenuState)));
            }
            doUpdate();
        }

        protected void processCloseManifest () {
            ApplicationData appData = ec.getApplicationData();

            uiMessage = "";
            bool bUpdateList = false;
            ICountDown countDown = ec.getApplication().getCountDown();

///////////////////////////////////////////////////////////////////////
// Close Manifest

            bool httpResult = appData.replyCloseManifest();
            if (httpResult) {
                uiMessage = "";
                setUIMessageManifestList();
                ui.setMessage (uiMessage);

                bUpdateList = true;
            } else {
                // On failure the error text goes straight to ui, while uiMessage stays empty.
                ui.setMessage (STR_ERROR_CLOSE_MANIFEST + appData.SelectedManifestNumber);
            }

            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            if (ui is GenericState) {
                GenericState origin;
                if (bUpdateList) {
                    // On success ui must be a ManifestListState or the cast throws. Job-stop
                    // selection is cleared and the list is shown through the from-menu transition.
                    origin = (ManifestListState) ui;
                    appData.SelectionForJobStops = false;
                    setTransition (ec.EC_TRANSITION_NAMED_FROM_MENU);
                    transitionToMenuState = ec.buttonListener (
                                                                origin);
                } else {
                    // On failure the transition goes back to ui's own screen, using its back
                    // screen name.
                    origin = (GenericState)ui;
                    setTransition (origin.getBackScreenName());
                    transitionToMenuState = ec.buttonListener (origin);
                }
            }

            doUpdate();
        }

        protected void processReadyToLeave() {
            ApplicationData appData = ec.getApplicationData();
            // ui must be a StopListState, since the list of jobs ready to leave comes from it.
            StopListState stopListState = (StopListState)ui;

            try {
                appData.setJobReadyToLeave(stopListState.getReadyToLeaveList());
                uiMessage = appData.httpResult.response;
                setModeResult (RESULT_SUCCESS);
                GenericState origin = (GenericState)ui;
                setTransition (origin.getBackScreenName());
            } catch (Exception e) {
                // Any exception from the request turns into a failure message carrying the
                // exception's text.
                uiMessage = STR_ERROR_READY_TO_LEAVE + e.Message;
                setModeResult (RESULT_FAILURE);
                GenericState origin = (GenericState)ui;
                setTransition (origin.getBackScreenName());
            }
            // ui has the static type IUI here, so this call picks the buttonListener overload that
            // takes IUI.
            transitionToMenuState = ec.buttonListener (ui);

            doUpdate();
        }

        protected void processRejectJob (String jobStopIDs) {
            ApplicationData appData = ec.getApplicationData();

            bool httpResult = appData.replyRejectJob (jobStopIDs);

            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            GenericState origin = (GenericState)ui;
            setTransition (origin.getBackScreenName());
            // Inside the type test ui is still typed IUI while origin is typed GenericState, so
            // the two calls bind to different buttonListener overloads even though they pass the
            // same object.
            if (ui is ButtonListener) {
                transitionToMenuState = ec.buttonListener (ui);
            } else {
                transitionToMenuState = ec.buttonListener (origin);
            }

            doUpdate();
        }

        protected void getValidEventRefs (String sFilter) {
            ApplicationData appData = ec.getApplicationData();

            bool httpResult;
            httpResult = appData.replyValidEventRefs (sFilter);

            // No message is set, so doUpdate shows the empty uiMessage left by doUpdate(int).
            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            // The lookup goes back to the screen that asked for it, which checks its reference
            // against the references found.
            transitionToMenuState = ec.buttonListener (ui);

            doUpdate();
        }

        protected void sendTextMessage (String message) {
            ApplicationData appData = ec.getApplicationData();

            bool httpResult = appData.replyMessageSend (message);

            if (httpResult) {
                uiMessage = STR_SENDING_MESSAGE_OK;
            } else {
                uiMessage = STR_SENDING_MESSAGE_ERROR;
            }
            ui.setMessage (uiMessage);

            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            // ui must be a GenericState. After doUpdate fires the listener, the code below also
            // moves to the back screen by name.
            GenericState origin = (GenericState)ui;
            setTransition (origin.getBackScreenName());
            if (ui is ButtonListener) {
                transitionToMenuState = ec.buttonListener (ui);
            } else {
                transitionToMenuState = ec.buttonListener (origin);
            }

            doUpdate();

            // return to the main menu
            ec.getApplication().transitionToLocation(origin.getBackScreenName(), origin);
        }

        /// <summary>
        /// A licence granted puts the SDK in use; a refusal is shown, and the choice box given
        /// (input[0], may be null) goes back to the choice before (input[1]), which is kept.
        /// </summary>
        protected void processLicense (object [] oInput) {
            ApplicationData appData = ec.getApplicationData();

            // Both licence modes call the same setter on success. On success nothing is shown and
            // no screen change happens.
            bool httpResult = appData.replyLicense (mode);
            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            if (httpResult) {
                appData.setUseEvsanix ();
                return;
            }
            ec.getApplication().showOkDialog (ApplicationData.DIALOG_LICENSE_ACTIVATION, "Licence",
                                              appData.httpResult.httpException == null ? appData.httpResult.response : MSG_CONNECT_FAILED);
            // oInput[0] is the choice box and oInput[1] a boxed int index. This work runs on a
            // worker thread, so the choice-box update and the save are posted to the main thread
            // through BeginInvokeOnMainThread.
            IChoiceBox cb = (IChoiceBox) oInput[0];
            if (cb != null)
                UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread (() => {
                    cb.setSelectedIndex ((int) oInput[1]);
                    // The restored choice's text is saved as the scanner preference and persisted.
                    appData.UserPrefScannerApp = cb.getSelectedString ();
                    appData.saveUserPrefs ();
                });
        }

        protected void initiateManifestOptimization() {
            ApplicationData appData = ec.getApplicationData();

            bool httpResult = appData.replyManifestOptimization();

            // The outcome of re-downloading the stops is not checked, so the request counts as a
            // success even if that refresh fails.
            if (httpResult) {
                uiMessage = STR_MANIFEST_OPTIMIZATION_OK;
                // The stops come again, in their new order.
                appData.replyJobStopsFromManifest(appData.SelectedManifestNumber);
            } else {
                uiMessage = STR_MANIFEST_OPTIMIZATION_ERROR;
            }

            ui.setMessage(uiMessage);

            setModeResult(httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            // ui must be a GenericState or this cast throws.
            GenericState origin = (GenericState)ui;
            setTransition(origin.getBackScreenName());
            transitionToMenuState = ec.buttonListener (ui);

            doUpdate();
        }

        /// <summary>
        /// Sends what was recorded: events, supplemental forms, photos and documents, each kind
        /// under its lock. A thread that comes while another sends leaves the sending to it.
        /// </summary>
        protected void sendData () {
            ApplicationData appData = ec.getApplicationData();
            bool bSent = false;
            // Only the thread that raises the counter from 0 to 1 sends anything. For example, a
            // second concurrent thread sees 2, skips the block, and reports RESULT_FAILURE because
            // bSent is still false.
            if (System.Threading.Interlocked.Increment (ref numThreadsInSendData) == 1) {
                // The && chain stops early, so if events fail, supplemental forms are not tried in
                // this call.
                lock (sendEventsLock)
                    bSent = appData.sendItems ("event", appData.vEvents, appData.vEventsLock, ApplicationData.PERSISTENCE_STORE_EVENTS)
                         && appData.sendItems ("supFormEvent", appData.vSupplementalFormEvents, appData.vSupplementalFormsLock, ApplicationData.PERSISTENCE_STORE_SUP_FORM_EVENTS)
                         && appData.sendItems ("supFormAnswers", appData.vSupplementalFormAnswers, appData.vSupplementalFormsLock, ApplicationData.PERSISTENCE_STORE_SUP_FORM_ANSWERS);
                // The send call comes before "&& bSent", so photos are always tried even when an
                // earlier kind failed. The same holds for order documents.
                lock (sendPhotosLock)
                    bSent = appData.sendItems ("photo", PhotoDataHandler.vPhotosToSend, appData.vPhotosLock, ApplicationData.PERSISTENCE_STORE_PHOTOS) && bSent;
                lock (sendOrderDocsLock)
                    bSent = appData.sendItems ("orderDoc", appData.vDocsToSend, appData.vDocsToSendLock, ApplicationData.PERSISTENCE_STORE_ORDER_DOCS_SEND) && bSent;
                // The count is taken before sending, so a smaller queue afterwards shows that some
                // self-assign requests went out.
                int nSelfAssign = appData.vSelfAssign.size();
                // The ad hoc queue serves as its own lock object. If ad hoc sending fails,
                // self-assign items are not tried.
                lock (sendEventsLock)
                    bSent = appData.sendItems ("adHoc", appData.vAdHoc, appData.vAdHoc, ApplicationData.PERSISTENCE_STORE_AD_HOC)
                         && appData.sendItems ("selfAssign", appData.vSelfAssign, appData.vSelfAssignLock, ApplicationData.PERSISTENCE_STORE_SELF_ASSIGN) && bSent;
                // All was sent: what is queued from now on is told by the queues themselves.
                if (bSent)
                    appData.bSendData = false;
                // Self-assigned jobs join the manifest: its stops come again.
                if (appData.vSelfAssign.size() < nSelfAssign) {
                    // The stops are fetched again by ManifestID, which differs from the
                    // SelectedManifestNumber used elsewhere in this handler.
                    appData.replyJobStopsFromManifest (appData.ManifestID);
                    ec.getApplication().showOkDialog (ApplicationData.DIALOG_SELF_ASSIGNED, "Self Assign", "Self-assign request sent");
                }
            }
            // Every thread that reaches this line decrements, including those that skipped the
            // sending.
            System.Threading.Interlocked.Decrement (ref numThreadsInSendData);
            setModeResult (bSent ? RESULT_SUCCESS : RESULT_FAILURE);
        }

        /// <summary>
        /// The stops' new order goes to the server; the stop list then shows the stops as the
        /// server has them, and a refusal says why.
        /// </summary>
        protected void resequenceStops (String sequence) {
            ApplicationData appData = ec.getApplicationData();
            IApplication app = ec.getApplication();

            // The sequence string goes to the server unchanged.
            bool httpResult = appData.replyStopResequence (sequence);
            if (!httpResult)
                app.showOkDialog (ApplicationData.DIALOG_HTTP_FAIL, null, appData.httpResult.httpException == null ? appData.httpResult.response : MSG_CONNECT_FAILED);

            setModeResult (httpResult ? RESULT_SUCCESS : RESULT_FAILURE);
            // The listener is built from the stop list state's name and fires whatever the result,
            // so the list reloads the stops as the server holds them.
            transitionToMenuState = ec.buttonListener (StopListState.STATE_NAME);
            doUpdate();
        }

        private void provisionDevice () {
            ApplicationData appData = ec.getApplicationData();
            IApplication app = ec.getApplication();
            // A device ID persisted from an earlier run takes precedence over the value currently
            // in memory.
            if (app.hasPersistedValue ("mobileDeviceId")) {
                appData.mobileDeviceID = (string)app.getPersistedValue ("mobileDeviceId");
            }

            // With no ID, a new GUID string is made, mobileXferID restarts at 0, and both the
            // value and the whole persistence store are committed so the same ID survives a
            // restart.
            if (string.IsNullOrEmpty (appData.mobileDeviceID)) {
                appData.mobileDeviceID = System.Guid.NewGuid().ToString();
                appData.mobileXferID = 0;
                app.setPersistedValue ("mobileDeviceId", appData.mobileDeviceID);
                app.commitEntirePersistence();
            }
        }

        /// <summary>
        /// Builds a header from the method name, adds uiMessage when it is non-empty, then adds
        /// sendStatus, which must not be null. For example, "sendData" gives the header "********
        /// ERROR in HttpHandler.sendData()".
        /// </summary>
        private void logDebugFailedToUpdate (String callingMethodName, String sendStatus) {
            StringBuilder errorMessage = new StringBuilder();
            errorMessage.Append ("******** ERROR in HttpHandler." + callingMethodName + "()\n");
            if (uiMessage != null && uiMessage.Length > 0) {
                errorMessage.Append (" *** uiMessage=" + uiMessage + " ***\n");
            }

            if (sendStatus.Length > 0) {
                errorMessage.Append (sendStatus);
            }

            ec.printError (errorMessage.ToString());
        }
    }
}
