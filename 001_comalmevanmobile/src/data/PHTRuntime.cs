using System;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// The runtime of the PHT design, joined onto the app: poBen is the driver's side of it.
    /// </summary>
    public class PHTRuntime
    {
        public static readonly Ben poBen = new Ben();

        public class Ben
        {
            /// <summary>
            /// The last GPS fix as "latitude,longitude", or an empty string without one.
            /// </summary>
            public String getLocation()
            {
                IDevice device = ApplicationData.app.getDevice();
                if (!device.hasGPS() || device.getGPS().getLastFix() == null) return "";
                GPSFix fix = device.getGPS().getLastFix();
                return fix.LatitudeDegrees + "," + fix.LongitudeDegrees;
            }
        }
    }

    /// <summary>
    /// Date formats by name, as a SimpleDateFormat-like formatter.
    /// </summary>
    public class StringHelpers
    {
        public const String SDF_NEW_MESSAGE = "yyyy-MM-dd HH:mm:ss";

        public static DateFormat getParseLocalSdf(String pattern)
        {
            return new DateFormat(pattern);
        }

        public class DateFormat
        {
            private String pattern;

            public DateFormat(String pattern)
            {
                this.pattern = pattern;
            }

            public String Format(DateTime dt)
            {
                return dt.ToString(pattern, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
