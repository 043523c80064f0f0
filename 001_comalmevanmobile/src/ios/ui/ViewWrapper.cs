using UIKit;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Styles applied to views; this app draws no styles, so a view keeps its look.
    /// </summary>
    public static class ViewWrapper
    {
        public static void ApplyStyle(UIView view, int style)
        {
        }
    }

    public static class StyleHandler
    {
        public const int STYLE_UI_TITLE = 1;
    }

    public static class AppConstants
    {
        public const string TITLE_MESSAGE_LIST = "Messages";
        public const string TITLE_MESSAGE = "Message";
        public const string BTN_DELETE = "Delete";
        public const string BTN_REPLY = "Reply";
        public const string BTN_SEND = "Send";
        public const string TITLE_MAIN_MENU = "Main Menu";
        public const string TITLE_MANIFEST_LIST = "Manifests";
    }

    public static class PlatformConstants
    {
        public const string FONT_FAMILY_REGULAR = "Helvetica";
    }

    public enum BarcodeScannerOption { ZXING, EVSANIX }

    /// <summary>
    /// Which camera scanner reads barcodes: the SDK's needs a licence, so ZXing reads them.
    /// </summary>
    public class GlobalState
    {
        public static GlobalState instance = new GlobalState();

        public BarcodeScannerOption BarcodeScannerOption = BarcodeScannerOption.ZXING;
    }

    /// <summary>
    /// Usage events of the screens, written to the trace.
    /// </summary>
    public static class EcFlurryLogger
    {
        public static void logEvent(string eventName)
        {
            Trace.WriteLine("event " + eventName);
        }

        public static void logTimedEvent(string eventName)
        {
            Trace.WriteLine("timed event " + eventName);
        }

        public static void endTimedEvent(string eventName)
        {
            Trace.WriteLine("end of timed event " + eventName);
        }
    }
}
