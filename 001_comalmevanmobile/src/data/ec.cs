namespace com.almevan.mobile.data
{
    using System;

    using com.almevan.compatibility.java;
    using com.almevan.mobile.ui;

    /// <summary>
    /// The screens as the HttpHandler's design names them: each is a state of the state machine,
    /// found by its state ID.
    /// </summary>
    public interface GenericState
    {
        Object getBackScreenName();
        void setBackScreenName(Object backScreen);
    }

    public interface SplashState : GenericState
    {
        const String STATE_NAME = "Http";
    }

    public interface LoginState : GenericState
    {
        const String STATE_NAME = "Login";
    }

    public interface MenuState : GenericState
    {
        const String STATE_NAME = "Menu";
        const int iMainMenu = 0;

        void setDestinationScreenName(String screenName);
    }

    public interface ManifestListState : GenericState
    {
        const String STATE_NAME = "ManifestList";
    }

    public interface StopListState : GenericState
    {
        const String STATE_NAME = "StopList";

        Vector getReadyToLeaveList();
    }

    public interface StopState : GenericState
    {
        const String STATE_NAME = "Stop";
    }

    public interface RunMapState : GenericState
    {
        const String STATE_NAME = "Map";
    }

    public interface HistoryListState : GenericState
    {
        const String STATE_NAME = "HistoryList";
    }

    public interface PendingListState : GenericState
    {
        const String STATE_NAME = "PendingList";
    }

    public class SettingsState
    {
        public const String STATE_NAME = "Settings";

        /// <summary>
        /// The settings screen, entered again from the screen given.
        /// </summary>
        public SettingsState(Object ui)
        {
        }
    }

    public interface MessageListState : GenericState
    {
        const String STATE_NAME = "MessageList";

        void setJumpToNewMessage();
    }

    public interface MessageDetailState : GenericState
    {
        const String STATE_NAME = "MessageDetail";
    }

    /// <summary>
    /// The stop workflow, whose screen is the menu, and a job's details, the stop detail screen.
    /// </summary>
    public interface OrpWorkflowState : GenericState
    {
    }

    public interface JobDetailsDisplayState : GenericState
    {
    }

    /// <summary>
    /// The application as the HttpHandler's design reaches it.
    /// </summary>
    public static class ec
    {
        public const String EC_TRANSITION_NAMED_FROM_SPLASH = "fromSplash";
        public const String EC_TRANSITION_NAMED_FROM_MENU = "fromMenu";

        public static IApplication getApplication()
        {
            return ApplicationData.app;
        }

        public static ApplicationData getApplicationData()
        {
            return ApplicationData.app.getData();
        }

        public static IState getTopState()
        {
            return ApplicationData.app.getCurrentState();
        }

        public static void printError(String message)
        {
            Console.Error.WriteLine(message);
        }

        /// <summary>
        /// The state ID of a screen named by its type or its STATE_NAME.
        /// </summary>
        public static int getStateID(Object screen)
        {
            if (screen is Type) {
                Type type = (Type) screen;
                if (type == typeof(SplashState)) return StateMachine.HTTP_STATE;
                if (type == typeof(LoginState)) return StateMachine.LOGIN_STATE;
                if (type == typeof(MenuState)) return StateMachine.MENU_STATE;
                if (type == typeof(ManifestListState)) return StateMachine.LIST_MANIFESTS_STATE;
                if (type == typeof(StopListState)) return StateMachine.LIST_STOPS_STATE;
                if (type == typeof(StopState)) return StateMachine.STOP_DETAIL_STATE;
                if (type == typeof(MessageListState)) return StateMachine.LIST_MESSAGES_STATE;
                if (type == typeof(OrpWorkflowState)) return StateMachine.MENU_STATE;
                if (type == typeof(JobDetailsDisplayState)) return StateMachine.STOP_DETAIL_STATE;
                if (type == typeof(SettingsState)) return StateMachine.SETTINGS_STATE;
                return StateMachine.UNKNOWN_STATE;
            }
            if (screen is IState) {
                // A screen is named by the state type it implements.
                foreach (Type type in screen.GetType().GetInterfaces())
                    if (getStateID(type) != StateMachine.UNKNOWN_STATE)
                        return getStateID(type);
                return ((IState) screen).getStateID();
            }
            switch ((String) screen) {
                case SplashState.STATE_NAME: return StateMachine.HTTP_STATE;
                case LoginState.STATE_NAME: return StateMachine.LOGIN_STATE;
                case MenuState.STATE_NAME: return StateMachine.MENU_STATE;
                case ManifestListState.STATE_NAME: return StateMachine.LIST_MANIFESTS_STATE;
                case StopListState.STATE_NAME: return StateMachine.LIST_STOPS_STATE;
                case StopState.STATE_NAME: return StateMachine.STOP_DETAIL_STATE;
                case MessageListState.STATE_NAME: return StateMachine.LIST_MESSAGES_STATE;
                case MessageDetailState.STATE_NAME: return StateMachine.MESSAGE_DETAIL_STATE;
                case MenuHandler.MENU_EXIT_STATE: return StateMachine.CHECK_SEND_DATA_STATE;
                case RunMapState.STATE_NAME: return StateMachine.MAP_STATE;
                case SettingsState.STATE_NAME: return StateMachine.SETTINGS_STATE;
                case "LogonUI": return StateMachine.LOGIN_STATE;
                case "DriverUI": return StateMachine.SCAN_DRIVER_BADGE_STATE;
                case "StopsUI": return StateMachine.LIST_STOPS_STATE;
                case "SignatureCaptureState": return StateMachine.SIGNATURE_CAPTURE_STATE;
                default: return StateMachine.UNKNOWN_STATE;
            }
        }

        private static readonly String[] stateNames = {
            SplashState.STATE_NAME, LoginState.STATE_NAME, MenuState.STATE_NAME, ManifestListState.STATE_NAME,
            StopListState.STATE_NAME, StopState.STATE_NAME, MessageListState.STATE_NAME, MenuHandler.MENU_EXIT_STATE
        };

        /// <summary>
        /// The name of the screen with the state ID, or null when it has none.
        /// </summary>
        public static String getStateName(int stateID)
        {
            foreach (String name in stateNames)
                if (getStateID(name) == stateID)
                    return name;
            return null;
        }

        /// <summary>
        /// A listener that moves to the screen when pressed.
        /// </summary>
        public static ButtonListener buttonListener(Object screen)
        {
            return data => getApplication().transitionState(getStateID(screen));
        }

        /// <summary>
        /// A listener that moves to the screen when the handler's request succeeded, and back to
        /// the login screen with the request's message when it failed.
        /// </summary>
        public static ButtonListener buttonListener(Object screen, HttpHandler handler)
        {
            return data => {
                if (handler.getModeResult() == HttpHandler.RESULT_SUCCESS) {
                    getApplication().transitionState(getStateID(screen));
                } else {
                    getApplication().transitionState(StateMachine.LOGIN_STATE);
                    getApplication().showOkDialog(ApplicationData.DIALOG_HTTP_FAIL, null, handler.uiMessage);
                }
            };
        }
    }

    /// <summary>
    /// The requests a screen may ask the HTTP state to make, as the HttpUI's design numbers them.
    /// </summary>
    public static class StateIDs
    {
        public const int INCOMING_PACKAGE = 2001;
        public const int PICKUP = 2002;
        public const int AD_HOC_MANIFEST = 2003;
        public const int AD_HOC_MENU = StateMachine.AD_HOC_MENU_STATE;
    }

    public static class ServerCommands
    {
        public const int GETMANIFEST = HttpHandler.MODE_GET_MANIFESTS;
    }

    /// <summary>
    /// Holds the map data the GPS sends.
    /// </summary>
    public class MapHandler : DataHandler
    {
    }

    /// <summary>
    /// A countdown shown while a request runs.
    /// </summary>
    public interface ICountDown
    {
    }

    /// <summary>
    /// The states as the handlers' design names them, by state ID.
    /// </summary>
    public static class BaseState
    {
        public const int ST_COMPLETE = StateMachine.CHOOSE_STOP_COMPLETE_STATE;
        // This app has no IMPB completion screen.
        public const int ST_IMPB_COMPLETE = StateMachine.UNKNOWN_STATE;
        public const int ST_DEPART_LOCATION = StateMachine.DEPART_LOCATION_STATE;
        public const int ST_CHOOSE_STOP_CHECKIN = StateMachine.ARRIVE_LOCATION_STATE;
        public const int ST_CHOOSE_ACTIVITY = StateMachine.MENU_STATE;
        public const int ST_IDLE = StateMachine.MENU_STATE;
    }
}

namespace com.almevan.mobile.data
{
    /// <summary>
    /// Where a stop list leads once a stop is chosen, by state ID.
    /// </summary>
    public static class PostStopArrivalAction
    {
        public const int POST_STOP_ARRIVE_GOTO_STOP_COMPLETE = StateMachine.CHOOSE_STOP_COMPLETE_STATE;
    }
}
