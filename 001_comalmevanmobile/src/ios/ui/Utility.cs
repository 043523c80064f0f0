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
    }

    public static class ViewUIConstants
    {
        public const int STANDARD_WIDTH = 280;
        public const int STANDARD_HEIGHT_72 = 72;
        public const int STANDARD_HEIGHT_96 = 96;
        public const int X_POSITION_EIGHTH = 20;
        public const int X_POSITION_32 = 32;
    }

    /// <summary>
    /// The screens' text resources.
    /// </summary>
    public static class Strings
    {
        public const string label = "Print Label";
        public const string model_num_is = "Model: ";
        public const string os_is = "OS: ";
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
    }
}
