using System;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile
{
    /// <summary>
    /// Calls that code written for other designs makes on the application, joined onto
    /// IApplication's own methods (getData, getDevice, transitionState, ...).
    /// </summary>
    public static class IApplicationExtensions
    {
        public static String getDriverCode(this IApplication app)
        {
            return app.getData().DriverCode;
        }

        /// <summary>
        /// Sends the driver's login to the server; the HTTP state shows its progress and result.
        /// </summary>
        public static void checkLogin(this IApplication app)
        {
            ApplicationData appData = app.getData();
            appData.httpHandler.setMode(HttpHandler.MODE_LOGIN);
            appData.httpHandler.ui = (com.almevan.mobile.ui.IUI)app.getState(StateMachine.HTTP_STATE);
            app.transitionState(StateMachine.HTTP_STATE, HttpHandler.MODE_LOGIN);
            // The request starts once the HTTP state is the current state.
            UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(() => appData.httpHandler.startHttp(null));
        }

        /// <summary>
        /// The screen a GenericState type names.
        /// </summary>
        public static GenericState getState(this IApplication app, Type stateType)
        {
            return app.getState(ec.getStateID(stateType)) as GenericState;
        }

        public static GenericState getMenuState(this IApplication app)
        {
            return app.getState(typeof(MenuState));
        }

        /// <summary>
        /// Screens here are not stacked, so there is no state to drop: the next transition leaves it.
        /// </summary>
        public static void removeState(this IApplication app, int stateID)
        {
        }

        public static void checkState(this IApplication app, int stateID)
        {
            app.transitionState(stateID);
        }

        public static void checkState(this IApplication app, int stateID, Object stateConfig)
        {
            app.transitionState(stateID, stateConfig);
        }

        /// <summary>
        /// A string resource is its text.
        /// </summary>
        public static String getString(this IApplication app, String resource)
        {
            return resource;
        }

        public static void showMessage(this IApplication app, String message, int beep)
        {
            app.showMessage(message);
            app.playSound(null, beep);
        }

        public static void showErrorAlert(this IApplication app, String message)
        {
            app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, "Error", message);
        }

        public static void showErrorMessage(this IApplication app, String message)
        {
            app.showErrorAlert(message);
        }

        /// <summary>
        /// The prompt, with the items under it.
        /// </summary>
        public static void showListMessage(this IApplication app, com.almevan.compatibility.java.Vector items, Object listener, String prompt, int beep)
        {
            app.showMessage(prompt + "\n" + String.Join("\n", items));
            app.playSound(null, beep);
        }

        internal static bool yesNoAnswer;

        /// <summary>
        /// Asks a yes or no question; off the main thread it waits for the answer, which
        /// alertYesNoValue then holds. The main thread cannot wait, so there the answer is No.
        /// </summary>
        public static void showNoYesMessage(this IApplication app, String message)
        {
            System.Threading.ManualResetEventSlim answered = new System.Threading.ManualResetEventSlim();
            yesNoAnswer = false;
            app.showDialog(ApplicationData.DIALOG_INPUT_REQUIRED, "Please confirm", message,
                           new ButtonSpec(ButtonSpec.NO, data => answered.Set()),
                           new ButtonSpec(ButtonSpec.YES, data => { yesNoAnswer = true; answered.Set(); }));
            if (!Foundation.NSThread.IsMain)
                answered.Wait();
        }

        /// <summary>
        /// The stop chosen, and what its job stops being completed have to collect ("" for nothing).
        /// </summary>
        public static StopItem getSelectedStopItem(this IApplication app)
        {
            return app.getData().getSelectedStopItem();
        }

        public static String getStopCOD(this IApplication app)
        {
            return app.getSelectedStopItem().codAmount;
        }

        /// <summary>
        /// The device's component of the name (ios.device.IConfiguration).
        /// </summary>
        public static Object getComponent(this IApplication app, String name)
        {
            return new com.almevan.mobile.ios.barcode.ScannerBuildInfo();
        }

        /// <summary>
        /// A screen started for its result: the listener added for its closing hears of it.
        /// </summary>
        public static void startActivityForResult(this IApplication app, com.almevan.mobile.driver.address.capture.ApplicationActivity activity, Object listener)
        {
            com.almevan.mobile.driver.address.capture.ImageCaptureActivity.activity = activity;
            com.almevan.mobile.driver.address.capture.ImageCaptureActivity.listener = (EventHandler)listener;
        }

        public static Object addClosingListener(this IApplication app, int closingEvent, EventHandler listener)
        {
            return listener;
        }

        public static void removeClosingListener(this IApplication app, int closingEvent, Object listener)
        {
            com.almevan.mobile.driver.address.capture.ImageCaptureActivity.listener = null;
        }

        public static IApplication getApp(this IApplication app)
        {
            return app;
        }

        public static UIKit.UIView getCurrentView(this IApplication app)
        {
            return com.almevan.mobile.ios.StateMachineIOS.viewControllerOf(app.getCurrentState()).View;
        }

        public static com.almevan.mobile.Views.Resources getResources(this IApplication app)
        {
            return new com.almevan.mobile.Views.Resources();
        }

        public static void transitionToLocation(this IApplication app, Object screen, Object origin)
        {
            app.transitionState(ec.getStateID(screen));
        }

        /// <summary>
        /// The app has no countdown to show while a request runs.
        /// </summary>
        public static ICountDown getCountDown(this IApplication app)
        {
            return null;
        }

        private const String PERSISTED_VALUES_STORE = "persistedValues";

        /// <summary>
        /// Values kept across restarts, in a keyed record store.
        /// </summary>
        public static bool hasPersistedValue(this IApplication app, String key)
        {
            return getPersistedValue(app, key) != null;
        }

        public static Object getPersistedValue(this IApplication app, String key)
        {
            IPersistenceStore store = app.openPersistenceStore(PERSISTED_VALUES_STORE, ApplicationData.PERSISTENCE_STORE_READ, true);
            String value = store.readStringRecord(key, null);
            store.close();
            return value;
        }

        public static void setPersistedValue(this IApplication app, String key, Object value)
        {
            IPersistenceStore store = app.openPersistenceStore(PERSISTED_VALUES_STORE, ApplicationData.PERSISTENCE_STORE_WRITE, true);
            store.writeStringRecord(key, value.ToString());
            store.close();
        }

        /// <summary>
        /// Each persisted value is written when it is set; the app state and preferences are saved here.
        /// </summary>
        public static void commitEntirePersistence(this IApplication app)
        {
            app.getData().saveAppState();
            app.getData().saveUserPrefs();
        }

        public static DataAccessor getDataAccessor(this IApplication app)
        {
            return new DataAccessor(app);
        }

        public static ApplicationState getApplicationState(this IApplication app)
        {
            return new ApplicationState(app);
        }

        public static BrightpointUI getUI(this IApplication app)
        {
            return new BrightpointUI(app);
        }

        /// <summary>
        /// A finished message poll shows the count of new jobs and texts on the app badge.
        /// </summary>
        public static void uiEvent(this IApplication app, EventArgs e)
        {
            var poll = e as MessageHandler.MessagePollFinishedEventArgs;
            if (poll != null) app.setBadgeValue(poll.numJobs + poll.numTexts);
            // Jobs offered on the chosen manifest are shown to accept or reject.
            if (poll != null && poll.numJobs > 0 && app.getData().ManifestID != null)
            {
                app.getData().bNewJobsPending = true;
                app.transitionState(StateMachine.ACCEPT_REJECT_JOBS_STATE);
            }
        }

        /// <summary>
        /// Settings come from the server's name/value configuration.
        /// </summary>
        public static String getSettingAsString(this IApplication app, String key)
        {
            var h = app.getData().hNvConfig;
            return h == null ? null : (String)h.get(key);
        }

        public static bool getSettingAsBoolean(this IApplication app, String key)
        {
            return Config.getBoolean(key);
        }

        /// <summary>
        /// Runs the mode's server request while the HTTP state shows its progress; ui gets the
        /// mode's messages and is the screen the mode may go back to.
        /// </summary>
        public static void startHttp(this IApplication app, int mode, com.almevan.mobile.ui.IUI ui, Object input)
        {
            HttpHandler httpHandler = app.getData().httpHandler;
            httpHandler.setMode(mode);
            httpHandler.ui = ui;
            ((com.almevan.mobile.ui.IUI)app.getState(StateMachine.HTTP_STATE)).setMessage("");
            app.transitionState(StateMachine.HTTP_STATE, mode);
            UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(() => httpHandler.startHttp(input));
        }

        public static void playSound(this IApplication app, String soundFilename, int fallback)
        {
            app.getDevice().playSound(soundFilename, fallback);
        }

        /// <summary>
        /// A read of the external scanner reaches the barcode reader's listeners.
        /// </summary>
        public static void fireASIScannerRead(this IApplication app, String barcodeData)
        {
            app.getDevice().getBarcodeReader().notifyBarcodeListeners(barcodeData);
        }

        /// <summary>
        /// The piece screens' state request: a piece's detail shows over the current screen (its
        /// Back closes it); any other screen is moved to with the arguments as its input.
        /// </summary>
        public static void requestStateChange(this IApplication app, int command, int stateID, String args = null)
        {
            if (stateID != StateControl.SC_PIECE_DETAIL)
            {
                app.transitionState(app.getCurrentState(), stateID, args);
                return;
            }
            IState state = app.getState(stateID);
            state.initState(app, stateID, args);
            ios.StateMachineIOS.viewControllerOf(app.getCurrentState()).PresentViewController((UIKit.UIViewController)state, true, null);
            state.enterState(args);
        }

        /// <summary>
        /// Arriving at a location while stops require departure: the message naming a stop at
        /// another location that was arrived at and not departed, else null.
        /// </summary>
        public static String checkDepartLocation(this IApplication app, String locationCode, String locationName, String address)
        {
            ApplicationData appData = app.getData();
            appData.findAllStopsToDepart();
            foreach (DepartStackEntry entry in appData.departStack)
            {
                StopItem stop = (StopItem)appData.vStops.elementAt(entry.stopIndex);
                if (Config.stopsRequireDepart && stop.locationCode != locationCode)
                    return "Depart " + stop.name + " before arriving at " + locationName + ", " + address + ".";
            }
            return null;
        }

        public static String getLocationFullAddress(this IApplication app, StopItem stop)
        {
            return stop.address1 + ", " + stop.city + ", " + stop.state + " " + stop.zip;
        }

        public static void showMessage(this IApplication app, String message)
        {
            app.showOkDialog(ApplicationData.DIALOG_ARRIVE_LOCATION_REQUIRED, null, message);
        }

        public static void setRequestParameter(this IApplication app, String name, String value)
        {
            app.PassedData.setRequestParameter(name, value);
        }

        /// <summary>
        /// Sends the process code's request (PassedData keeps the answer), then runs the handler.
        /// </summary>
        public static void ecRequest(this IApplication app, String processCode, BrightpointHandler handler)
        {
            app.PassedData.send(processCode);
            if (handler != null) handler(app.PassedData);
        }

        /// <summary>
        /// Sends the request on a worker thread; once it is answered, the handler runs on the main
        /// thread, or the error handler, if there is one, when the request failed.
        /// </summary>
        public static void ecRequestAsync(this IApplication app, String processCode, BrightpointHandler handler, BrightpointHandler errorHandler)
        {
            var data = app.PassedData;
            new BrightpointThread(d =>
            {
                BrightpointHandler next = !data.send(processCode) && errorHandler != null ? errorHandler : handler;
                UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(() => next(data));
            }).Start();
        }

        /// <summary>
        /// The manifest's stops are downloaded again, then the menu shows them.
        /// </summary>
        public static void requestAndGoBack(this IState state)
        {
            ApplicationData.app.startHttp(HttpHandler.MODE_GET_STOPS, (com.almevan.mobile.ui.IUI)state, null);
        }
    }

    /// <summary>
    /// An external keyboard scanner; SLS2200 marks the model whose reads end with a return.
    /// </summary>
    public class ASIScanner
    {
        public bool SLS2200;
    }
}
