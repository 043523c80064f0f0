using System;
using UIKit;

namespace com.almevan.mobile.ios.device
{
    /// <summary>
    /// The device's components, by name.
    /// </summary>
    public static class IConfiguration
    {
        public const String CONFIG_SCANNER_BUILD_INFO = "scannerBuildInfo";
    }
}

namespace com.almevan.mobile.ios.barcode
{
    /// <summary>
    /// What scanner the device is built with: a phone has none, so its scanning goes through the
    /// camera.
    /// </summary>
    public class ScannerBuildInfo
    {
        public bool isScannerDevice()
        {
            return false;
        }
    }
}

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// A field's text from data, empty for none.
    /// </summary>
    public static class SimpleTextData
    {
        public static void setText(UITextField textField, String text)
        {
            textField.Text = text ?? "";
        }
    }
}

namespace Belrivik.Debug
{
    /// <summary>
    /// Log lines of the screens, to the trace.
    /// </summary>
    public static class Logger
    {
        public enum Level { Info, Warning, Error }

        public static void LogEvent(String source, Level level, String message)
        {
            com.almevan.mobile.Trace.WriteLine(level + " " + source + ": " + message);
        }
    }
}
