using com.almevan.mobile;
using com.almevan.mobile.http;

namespace com.almevan.mobile
{
    /// <summary>
    /// State IDs are passed as ints to transitionState, so each constant must stay unique.
    /// SHUTDOWN_STATE is 0 and EULA_STATE is 45.
    /// </summary>
    public class StateMachine
    {
        /// <summary>
        /// -1 lies outside the 0 to 45 range of real states.
        /// </summary>
        public const int UNKNOWN_STATE = -1;
        public const int SHUTDOWN_STATE = 0;
        public const int INITIAL_STATE = 1; // Start up & renew dynamic license
        public const int LOGIN_STATE = 2; // If app configuration is set to login asynchronously
        public const int HTTP_STATE = 3;  // Send HTTP request & parse response
        public const int CHECK_SEND_DATA_STATE = 4; // Determines if stored data is in database & user tries to go elsewhere
        public const int MENU_STATE = 5; // Main GUI: Like start screen for application but after login

        public const int LIST_MANIFESTS_STATE = 6;
        public const int CREATE_MANIFEST_STATE = 7;
        public const int CLOSE_MANIFEST_STATE = 8;

        public const int ARRIVE_LOCATION_STATE = 9; // All locations can use STATE_LOCATION
        public const int DEPART_LOCATION_STATE = 10; // State for departing a location
        public const int LIST_STOPS_STATE = 11;	// List of stops
        public const int LIST_STOP_DETAIL_STATE = 12;	// List a stops detail, including pieces
        public const int STOP_DETAIL_STATE = 13;	// List a stops detail, including pieces

        public const int SCAN_MATCH_STATE = 14;  // Scans a barcode and matches it to a piece
        public const int ADD_PIECE_STATE = 15;		// Prints a barcode for a new piece. Scans a barcode & matches it to a piece
        public const int LIST_PIECES_STATE = 16; // List of pieces
        public const int PIECE_DETAIL_STATE = 17;  // Piece details

        public const int CHOOSE_STOP_COMPLETE_STATE = 18;// Select all or none of the stops, then complete them
        public const int POD_STATE = 19; // Proof of delivery. Capture signature & any fees
        public const int LATE_REASON_STATE = 20;	// Late reason when recording late pick-ups or deliveries
        public const int COD_STATE = 21; // Cash on delivery state

        public const int SIGNATURE_CAPTURE_STATE = 22;

        public const int LIST_MESSAGES_STATE = 23;
        public const int MESSAGE_DETAIL_STATE = 24;
        public const int CREATE_EVENT_STATE = 25; // Record time of arrival/departure from a delivery address
        public const int SELF_ASSIGN_STATE = 26;// a work order board which allows drivers to request jobs
        public const int GPS_INFO_STATE = 27; // lat/lon
        public const int ACCEPT_REJECT_JOBS_STATE = 28; // Stop job offer 
        public const int CHOOSE_REJECT_JOBS_STATE = 29; // Stop job offer 
        public const int ADD_STOPS_STATE = 30; // Create new job with stop offer 
        public const int MESSAGE_SEND_STATE = 31;
        public const int WEB_STATE = 32; // web page associated with a specific stop

        public const int GET_MANIFESTS_FOR_STATE = 33; // only available if manifests split
        public const int AD_HOC_MENU_STATE = 34;
        public const int AD_HOC_PICKUP_STATE = 35;
        public const int AD_HOC_DELIVERY_STATE = 36;

        public const int SUPPLEMENTAL_FORM_STATE = 37;
        public const int STOP_RESEQUENCE_STATE = 38;  // sequence and find stop number

        public const int CAMERA_STATE = 39; // to take generic photos
        public const int SETTINGS_STATE = 40;
        public const int ABOUT_STATE = 41;
        public const int SCAN_DRIVER_BADGE_STATE = 42;
        public const int PDF_STATE = 43;

        public const int MAP_STATE = 44;

        public const int EULA_STATE = 45;  // End-User License Agreement

        protected IApplication app;
        public IState currentState;
        /// <summary>
        /// Allows deinitState of the old state to run after the new state is entered, not before.
        /// </summary>
        protected bool bDeferDeinitState;
        protected long lastTransitionTime;
        protected object locker;
        /// <summary>
        /// The table of state ID to state object; the platform's state machine fills it.
        /// </summary>
        protected StateConfig[] stateConfigs = new StateConfig[EULA_STATE + 1];
        protected object stateChangeMonitor = new object();
        protected IState currentStateObj, nextStateObj;

        public class StateConfig
        {
            public IState state;

            public StateConfig(IState state)
            {
                this.state = state;
            }
        }

        public StateMachine(IApplication app)
        {
            this.app = app;
            locker = new object();
        }

        public IState getCurrentState()
        {
            return currentState;
        }

        public IState getState(int stateID)
        {
            return stateID < 0 || stateID >= stateConfigs.Length || stateConfigs[stateID] == null ? null : stateConfigs[stateID].state;
        }

        public void transitionState(int newStateID)
        {
            transitionState(newStateID, null);
        }

        public void transitionState(IState callingState, int newStateID)
        {
            transitionState(callingState, newStateID, null);
        }

        /// <summary>
        /// The overload taking callingState tells the machine which state asked for the transition.
        /// </summary>
        public virtual void transitionState(int newStateID, object stateConfig)
        {
            transitionState(currentState, newStateID, stateConfig);
        }
        public virtual void transitionState(IState callingState, int newStateID, object stateConfig) { }
    }
}
