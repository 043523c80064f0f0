using System;
using System.Globalization;

namespace com.almevan.mobile.util
{
    /// <summary>
    /// Time stamps in the formats the data code sends and shows.
    /// </summary>
    public class DateHelper
    {
        public static String getSapTimestamp()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static long getSapTimestampLong()
        {
            return long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        }

        public static String getLocalTimestampString()
        {
            return DateTime.Now.ToString("G", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "HH:mm" plus anything after it, as a 12-hour time: "14:05" gives "2:05 PM".
        /// </summary>
        public static String formatTime(String time)
        {
            int hour = int.Parse(time.Substring(0, 2), CultureInfo.InvariantCulture);
            return (hour % 12 == 0 ? 12 : hour % 12) + time.Substring(2, 3) + (hour < 12 ? " AM" : " PM") + time.Substring(5);
        }
    }
}
