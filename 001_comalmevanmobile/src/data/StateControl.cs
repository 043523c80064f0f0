using System;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// The state requests of the piece screens' design: a command and the screen it asks for, by
    /// state ID; the arguments are fields joined by SC_DELIMITER.
    /// </summary>
    public static class StateControl
    {
        public const int SC_GO_TO = 0;
        public const int SC_SWITCH_TASK = 1;
        /// <summary>
        /// A piece's detail, shown over the screen that asks for it.
        /// </summary>
        public const int SC_PIECE_DETAIL = StateMachine.PIECE_DETAIL_STATE;
        /// <summary>
        /// A piece's action is done by the scan screen: "REFERENCE|LOCATION|TASK".
        /// </summary>
        public const int SC_PIECE_ACTION = StateMachine.SCAN_MATCH_STATE;
        /// <summary>
        /// The stop's screen the piece list goes back to: here the menu that opened it, with the
        /// stop's rows.
        /// </summary>
        public const int SC_POD = StateMachine.MENU_STATE;
        public const String SC_DELIMITER = "|";
    }

    /// <summary>
    /// The actions a piece or job stop has recorded, and the scan screen's input.
    /// </summary>
    public static class StopInputHandler
    {
        public const int SCAN_INPUT = 14;
        public const String ACTION_NO_ACTION = "";
        public const String ACTION_SCANNED = "Scanned";
        public const String ACTION_DO_NOT_PROCESS = "Do not process";
        public const String ACTION_STATUS_NONE = "";
        public const String ACTION_STATUS_LOADED = "Loaded";
        public const String ACTION_STATUS_DELIVERED = "Delivered";
    }

    /// <summary>
    /// The scan screen's messages about a reference it cannot take.
    /// </summary>
    public static class ScanMsgInvalid
    {
        public const String SCAN_NOTONLIST = "Not on the list.";
        public const String ADD = "Add";
        public const String SCAN_NOTFOUND = "not found";
        public const String SCAN_CODE = "Code";
        public const String ALREADY_SCANNED = "already scanned";
        public const String SCAN_ALREADY_SCANNED = "already scanned";
    }

    /// <summary>
    /// The dialogs of the scan screen's errors.
    /// </summary>
    public static class ApplicationErrorCode
    {
        public const int PIECE_NOT_FOUND = ApplicationData.DIALOG_PIECE_NOT_FOUND;
        public const int PIECE_DUPLICATE = ApplicationData.DIALOG_PIECE_ALREADY_PROCESSED;
    }
}

// The scan screen's device and barcode parts are the app's own (IOSDevice, NavBarBarcodeState).
namespace com.almevan.mobile.ios.device { }
namespace com.almevan.mobile.ios.barcode { }
