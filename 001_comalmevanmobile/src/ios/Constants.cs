namespace com.almevan.mobile
{
    /// <summary>
    /// Values the iOS screens and state machine name.
    /// </summary>
    public static class Constants
    {
        public const int SHUTDOWN_STATE = StateMachine.SHUTDOWN_STATE;
        public const int MAIN_MENU_STATE = StateMachine.MENU_STATE;
        public const int MENU = StateMachine.MENU_STATE;
        // This app has no route verification, connection or authorisation error screens.
        public const int ROUTE_VERIFICATION_ERROR_STATE = StateMachine.UNKNOWN_STATE;
        public const int NO_CONNECTION_STATE = StateMachine.UNKNOWN_STATE;
        public const int AUTH_FAILED_STATE = StateMachine.UNKNOWN_STATE;

        public const int CPCL_PRINTER_TYPE = 1;
        public const string COLOR_BUTTON_GREY = "#808080";
        public const string BOLD_FONT_NAME = "Helvetica-Bold";
        public const string REGULAR_FONT_NAME = "Helvetica";
        public const string COLOR_BUTTON_BLUE = "#1E90FF";
        /// <summary>
        /// Names of the fields of the late reason and create event screens.
        /// </summary>
        public const string FIELD_LATE_REASON = "lateReason";
        public const string FIELD_LOCATION = "location";
        public const string FIELD_EVENT_TYPE = "eventType";
        public const string FIELD_EVENT_REASON = "eventReason";
        public const string FIELD_NOTE = "note";
        public const string FIELD_REFERENCE = "reference";
        public const string FIELD_CONTAINER_ID = "containerId";
        public const string FIELD_PIECE_CODE = "pieceCode";
        public const string FIELD_ORDER_NUMBER = "orderNumber";
        public const string FIELD_NAME = "name";
        /// <summary>
        /// The key of a field change's event data, and the changes by name.
        /// </summary>
        public const string NOTIFICATION_EVENT_KEY = "notificationEvent";
        public const string NOTIFICATION_EVENT_LOCATION_CHANGED = "locationChanged";
        public const string NOTIFICATION_EVENT_EVENTTYPE_CHANGED = "eventTypeChanged";
        public const string NOTIFICATION_EVENT_REFERENCE_CHANGED = "referenceChanged";
        public const string NOTIFICATION_EVENT_CONTAINER_ID_CHANGED = "containerIdChanged";
        public const string NOTIFICATION_EVENT_PIECE_CHANGED = "pieceChanged";
        public const string NOTIFICATION_EVENT_ORDER_NUMBER_CHANGED = "orderNumberChanged";
        /// <summary>
        /// How an event type handles its reference: any, a piece, a bag of pieces, a shed that
        /// takes containers, or photos without a piece or container.
        /// </summary>
        public const int EVENT_TYPE_COBOL_NONE = 0;
        public const int EVENT_TYPE_COBOL_PIECE = 1;
        public const int EVENT_TYPE_COBOL_BAG = 2;
        public const int EVENT_TYPE_COBOL_SHED = 3;
        public const int EVENT_TYPE_COBOL_PICS = 4;
        public const string PLACEHOLDER_REFERENCE = "{reference}";
        public const string COLOR_BUTTON_GREEN = "#228B22";

        // GPS: a fix is good when its accuracy, in meters, is within these
        public const double MAX_HORIZ_ACCURACY = 100.0;
        public const double MAX_VERT_ACCURACY = 100.0;
        // Above 1.0 only consistent speed changes would be broadcast; at 1.0 every change is
        public const double CONSISTENT_SPEED_CHANGE_THRESHOLD = 1.0;
        /// <summary>
        /// A job box's rows before the stop's jobs are loaded into it: none.
        /// </summary>
        public static com.almevan.compatibility.java.Vector EcChoiceBoxItems { get { return new com.almevan.compatibility.java.Vector(); } }

        // The depart screen's task when it changes a scanned code
        public const int TASK_CHANGE_SCAN = 1;
        // The preference that names the screen a workflow returns to
        public const string CURRENT_SCREEN_BACK_TASK = "currentScreenBackTask";
    }
}

namespace com.almevan.mobile.data
{
    /// <summary>
    /// Names of the preferences the app keeps.
    /// </summary>
    public static class Constants
    {
        public const string AUTHORIZATION_KEY_ID = "authorizationKey";
        public const string DEVICE_TOKEN_ID = "deviceToken";
        /// <summary>
        /// The status bar of a large display (with a notch), in points.
        /// </summary>
        public const int DEVICE_LARGE_HEIGHT = 44;
        public const string EC_EARROW = "Icons40x40/back.png";
        /// <summary>
        /// The steps of loading a stop: the stop, its job stops, then all of their data.
        /// </summary>
        public const int BO_QUERY_STEPONE = 1;
        public const int BO_QUERY_STEPTWO = 2;
        public const int BO_QUERY_FULL = 3;
    }
}
