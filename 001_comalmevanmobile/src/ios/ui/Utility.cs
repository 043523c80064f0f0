using System;
using System.Globalization;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Colour and size helpers for screens that build buttons by code.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Reads "#RRGGBB".
        /// </summary>
        public static UIColor getColorFromHexString(string hex)
        {
            int rgb = int.Parse(hex.TrimStart('#'), NumberStyles.HexNumber);
            return UIColor.FromRGB((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }

        /// <summary>
        /// A value with one decimal.
        /// </summary>
        public static string formatFloat(float value)
        {
            return value.ToString("0.0", CultureInfo.InvariantCulture);
        }

        public static nfloat getButtonFontSizeByDeviceType()
        {
            return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 24 : 18;
        }

        public static int getLabelFontSizeByDeviceType()
        {
            return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 20 : 14;
        }

        public static nfloat getInstructionsFontSizeByDeviceType()
        {
            return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 18 : 13;
        }

        /// <summary>
        /// The app's name and version, as an alert's title.
        /// </summary>
        public static string getAppTitleAndVersion()
        {
            return com.almevan.mobile.data.ApplicationData.APP_NAME + " " + com.almevan.mobile.data.ApplicationData.sharedApplicationData().version;
        }

        /// <summary>
        /// A reference as typed, without the dashes a field's format puts in it.
        /// </summary>
        public static string resetReferenceFieldDashes(string reference, string field)
        {
            return reference == null ? "" : reference.Replace("-", "");
        }

        public static int getInputBoxFontSizeByDeviceType()
        {
            return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 22 : 16;
        }
    }

    public static class ViewUIConstants
    {
        public const int STANDARD_WIDTH = 280;
        public const int STANDARD_HEIGHT_72 = 72;
        public const int STANDARD_HEIGHT_96 = 96;
        public const int X_POSITION_EIGHTH = 20;
        public const int X_POSITION_32 = 32;
        public const int X_POSITION_16 = 16;
        public const int STANDARD_HEIGHT_32 = 32;
        public const int STANDARD_HEIGHT_88 = 88;
        public const int STANDARD_HEIGHT_120 = 120;
        public const int STANDARD_HEIGHT_208 = 208;
        public const int STANDARD_HEIGHT_44 = 44;
        public const int X_POSITION_60 = 60;
        public const int STANDARD_HEIGHT_60 = 60;
        public const int STANDARD_HEIGHT_152 = 152;
        public const int X_POSITION_44 = 44;
        public const int X_POSITION_SIXTEENTH = 24;
    }

    /// <summary>
    /// The screens' text resources.
    /// </summary>
    public static class Strings
    {
        public const string label = "Print Label";
        public const string model_num_is = "Model: ";
        public const string os_is = "OS: ";
        public const string PARAM_IOS_DRAWING = "iosDrawing";
        public const string PARAM_IOS_DRAWING_SAVEOFF = "iosDrawingSaveOff";
        public const string DLG_SAVE_TITLE = "Save";
        public const string DLG_SAVE_MSG = "Save the changes to the document?";
        public const string DLG_SAVE_YES = "Yes";
        public const string DLG_SAVE_NO = "No";
        public const string create_manifest = "Create Manifest";
        public const string start_mileage = "Start mileage";
        public const string zone = "Start zone";
        public const string enter = "Enter";
        public const string late_reason = "Late Reason";
        public const string cannot_be_empty = "cannot be empty";
        public const string scan_barcode = "Scan Barcode";
        public const string scan = "Scan";
        public const string action_create_event = "Create Event";
        public const string done = "Done";
        public const string take_photo = "Take Photo";
        public const string reference_created = "Event recorded for {reference}";
        public const string reference_empty = "Enter or scan a reference";
        public const string add_containers_to_piece = "Scan the containers of the piece";
    }

    public static class SystemMessageTypes
    {
        public const int ERROR = 3;
    }

    /// <summary>
    /// A screen's message box: an OK dialog with the title and message.
    /// </summary>
    public class SystemMessageBox
    {
        private IApplication app;

        public SystemMessageBox(IApplication app)
        {
            this.app = app;
        }

        public void showOkDialog(object screen, int messageType, string title, string message, string details)
        {
            app.showOkDialog(com.almevan.mobile.data.ApplicationData.DIALOG_INPUT_REQUIRED, title, message);
        }
    }

    /// <summary>
    /// The screens as the action controller's design names them, by state ID.
    /// </summary>
    public class ZENRIVEXActionController
    {
        /// <summary>
        /// The screen that offers a stop's choices, which here is the main menu.
        /// </summary>
        public const int FD_VIEW_CHOOSE_STOP_DETAIL = StateMachine.MENU_STATE;
        /// <summary>
        /// The dashboard and the screen a job is chosen on are the main menu too.
        /// </summary>
        public const int FD_VIEW_DASHBOARD = StateMachine.MENU_STATE;
        public const int FD_VIEW_CHOOSE_JOB = StateMachine.MENU_STATE;

        /// <summary>
        /// The prefix a ship-to code is given, and the length of the prefix a scanned code
        /// brings; this company's codes have none.
        /// </summary>
        public string edsPrefix = "";
        public int iShipToPrefixLength = 0;
    }

    public static class ChooseStopDetail
    {
        /// <summary>
        /// The input that reopens the stop choices: the mode and the tab to show.
        /// </summary>
        public static Foundation.NSDictionary GetEnterStateObject(int mode, int tab)
        {
            Foundation.NSMutableDictionary stateObject = new Foundation.NSMutableDictionary();
            stateObject.Add(new Foundation.NSString("mode"), new Foundation.NSString(mode.ToString()));
            stateObject.Add(new Foundation.NSString("tab"), new Foundation.NSString(tab.ToString()));
            return stateObject;
        }
    }

    /// <summary>
    /// The data handler of the screen shown last.
    /// </summary>
    public static class BaseController
    {
        public static object baseHandler;
    }
}

namespace DAC.Core
{
    /// <summary>
    /// Channels of a data handler's dataEvent.
    /// </summary>
    public static class Constants
    {
        public const int IO_STATUS = 1;

        /// <summary>
        /// A change of a screen's field: the sender and its event data.
        /// </summary>
        public delegate void NotificationEvent(Object sender, Object data);
    }
}
