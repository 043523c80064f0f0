using System;

using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios
{
    /// <summary>
    /// Facts about the device the screens and dialogs check.
    /// </summary>
    public static class EcDevice
    {
        public const int iOS8 = 8;

        public static int version
        {
            get { return int.Parse(UIDevice.CurrentDevice.SystemVersion.Split('.')[0]); }
        }

        public static bool isEmulator
        {
            get { return false; }
        }
    }

    public static class EcConstants
    {
        public const int DEFAULT_FALLBACK = Device.DEFINITE_BEEP;
    }

    /// <summary>
    /// The settings that name each dialog's sound.
    /// </summary>
    public class GlobalValues
    {
        public static GlobalValues instance = new GlobalValues();

        /// <summary>
        /// A dialog's sound setting is named by the dialog's sound key.
        /// </summary>
        public String getAlertDialog(String soundKey)
        {
            return soundKey;
        }
    }

    /// <summary>
    /// The last location fix, which scans are stamped with.
    /// </summary>
    public static class EcLocationProvider
    {
        public static bool hasUlpLocation()
        {
            return LandeVo.app.getDevice().hasGPS() && LandeVo.app.getDevice().getGPS().getLastFix() != null;
        }

        public static UlpLocation getUlpLocation()
        {
            return new UlpLocation(LandeVo.app.getDevice().getGPS().getLastFix());
        }

        public class UlpLocation
        {
            private GPSFix fix;

            internal UlpLocation(GPSFix fix)
            {
                this.fix = fix;
            }

            public DateTime getTime()
            {
                return DateTimeOffset.FromUnixTimeMilliseconds(fix.TimeStamp).UtcDateTime;
            }
        }
    }
}
