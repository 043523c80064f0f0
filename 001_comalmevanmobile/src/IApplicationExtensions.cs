using System;
using com.almevan.mobile.data;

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

        extension(IApplication app)
        {
            /// <summary>
            /// The external keyboard scanner paired with the device; none is paired here.
            /// </summary>
            public ASIScanner MyASIScanner { get { return null; } }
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
    }

    /// <summary>
    /// An external keyboard scanner; SLS2200 marks the model whose reads end with a return.
    /// </summary>
    public class ASIScanner
    {
        public bool SLS2200;
    }
}
