using System.Globalization;
using com.almevan.compatibility.java;

namespace com.almevan.mobile
{
    /// <summary>
    /// One location reading, plus the server response fields for the last send.
    /// </summary>
    public class GPSFix
    {
        /// <summary>
        /// Static pool shared by all threads, holding at most maxPoolSize (10) fixes.
        /// </summary>
        private static Vector pool = new Vector();
        private static int maxPoolSize = 10;

        public string LatitudeDegMinSec;
        public string LongitudeDegMinSec;

        public string LatitudeDegrees;
        public string LongitudeDegrees;

        /// <summary>
        /// Kept private, so they are set only through setLatitude and setLongitude.
        /// </summary>
        double Latitude;    // WGS84 latitude
        double Longitude;   // WGS84 longitude
        public float Altitude;   // Meters above/below sea level
        public bool bHasAltitude;

        public float Speed;      // kph
        public float TravelDirection;    // in degrees (0 is north)

        public string StatusCode;
        public int ConnectionStatus;
        public int ResponseCode;    // 0xff - success, 0 - No GPS, 1 - Antenna problem, 2 - logged off
                                    // 3 - No data available, 6 - Outside Geo-Fence, 12 - protocol error
                                    // 60 - SSL Send Failure, 61 - SSL Receive Failure, 
                                    // 62 - Connection Failure, 63 - Unexpected State, 
                                    // 64 - Transport Layer Failure, 99 - System failure
        public string ResponseCodeString;

        public int NumberOfSatsUsed;

        /// <summary>
        /// Stored as int, unlike Latitude and Longitude, which are double.
        /// </summary>
        public int ServingCellLatitude;  // WGS84 latitude, valid only if #SatsUsed < 4
        public int ServingCellLongitude; // WGS84 longitude, valid only if #SatsUsed < 4
        public string ServingCellLatitudeDegMinSec;
        public string ServingCellLongitudeDegMinSec;
        public string ServingCellLatitudeDegrees;
        public string ServingCellLongitudeDegrees;


        /// <summary>
        /// TimeStamp comes from the receiver. FixReceivedTimeStamp is a separate field for when the
        /// fix arrived.
        /// </summary>
        public long TimeStamp;  // GPS receiver time stamp in ms (UTC)
        public string TimeStampString;	// time stamp in GMT

        public long FixReceivedTimeStamp; // GPS receiver time stamp in ms (UTC)

        public string provider;             // android or iphone
        public bool AssistanceUsed = false; // used for iPhone 3GS GPS assistance
        public float LatLonAccuracy;	    // accuracy in meters
        /// <summary>
        /// Set when TravelDirection has been assigned, so a direction of 0 (north) can be told
        /// apart from no direction.
        /// </summary>
        bool bTravelDirection;      // true if the travel direction has been set
        public bool bIsScheduledUpdate;
        public bool bIsFakeLocation;
        public string DebugInfo;

        public GPSFix() { init(); }

        /// <summary>
        /// A cleared fix from the pool, or a new one when the pool is empty.
        /// </summary>
        public static GPSFix getFromPool()
        {
            lock (pool)
            {
                if (pool.size() > 0)
                {
                    GPSFix fix = (GPSFix) pool.remove(pool.size() - 1);
                    fix.init();
                    return fix;
                }
            }
            return new GPSFix();
        }

        public static void returnToPool(GPSFix fix)
        {
            lock (pool)
            {
                if (pool.size() < maxPoolSize && !pool.contains(fix))
                    pool.addElement(fix);
            }
        }

        public virtual void init()
        {
            setLatitude(0.0);
            setLongitude(0.0);
            Altitude = 0.0f;
            bHasAltitude = false;
            Speed = 0.0f;
            TravelDirection = 0.0f;
            bTravelDirection = false;
            StatusCode = null;
            ConnectionStatus = 0;
            ResponseCode = 0;
            ResponseCodeString = null;
            NumberOfSatsUsed = 0;
            ServingCellLatitude = 0;
            ServingCellLongitude = 0;
            ServingCellLatitudeDegMinSec = null;
            ServingCellLongitudeDegMinSec = null;
            ServingCellLatitudeDegrees = null;
            ServingCellLongitudeDegrees = null;
            TimeStamp = 0L;
            TimeStampString = null;
            FixReceivedTimeStamp = 0L;
            provider = null;
            AssistanceUsed = false;
            LatLonAccuracy = 0.0f;
            bIsScheduledUpdate = false;
            bIsFakeLocation = false;
            DebugInfo = null;
        }

        public virtual void setValuesFrom(GPSFix other)
        {
            setLatitude(other.Latitude);
            setLongitude(other.Longitude);
            Altitude = other.Altitude;
            bHasAltitude = other.bHasAltitude;
            Speed = other.Speed;
            TravelDirection = other.TravelDirection;
            bTravelDirection = other.bTravelDirection;
            StatusCode = other.StatusCode;
            ConnectionStatus = other.ConnectionStatus;
            ResponseCode = other.ResponseCode;
            ResponseCodeString = other.ResponseCodeString;
            NumberOfSatsUsed = other.NumberOfSatsUsed;
            ServingCellLatitude = other.ServingCellLatitude;
            ServingCellLongitude = other.ServingCellLongitude;
            ServingCellLatitudeDegMinSec = other.ServingCellLatitudeDegMinSec;
            ServingCellLongitudeDegMinSec = other.ServingCellLongitudeDegMinSec;
            ServingCellLatitudeDegrees = other.ServingCellLatitudeDegrees;
            ServingCellLongitudeDegrees = other.ServingCellLongitudeDegrees;
            TimeStamp = other.TimeStamp;
            TimeStampString = other.TimeStampString;
            FixReceivedTimeStamp = other.FixReceivedTimeStamp;
            provider = other.provider;
            AssistanceUsed = other.AssistanceUsed;
            LatLonAccuracy = other.LatLonAccuracy;
            bIsScheduledUpdate = other.bIsScheduledUpdate;
            bIsFakeLocation = other.bIsFakeLocation;
            DebugInfo = other.DebugInfo;
        }

        public virtual void setLatitude(double lat)
        {
            Latitude = lat;
            LatitudeDegrees = lat.ToString(CultureInfo.InvariantCulture);
            LatitudeDegMinSec = toDegMinSec(lat, 'N', 'S');
        }

        public virtual void setLongitude(double lon)
        {
            Longitude = lon;
            LongitudeDegrees = lon.ToString(CultureInfo.InvariantCulture);
            LongitudeDegMinSec = toDegMinSec(lon, 'E', 'W');
        }

        /// <summary>
        /// The fix's values under the names the GPS screen reads them.
        /// </summary>
        public string time { get { return TimeStampString; } }
        public double latitude { get { return Latitude; } }
        public double longitude { get { return Longitude; } }
        public float course { get { return TravelDirection; } }
        public float altitude { get { return Altitude; } }
        public float speed { get { return Speed; } }

        public double getLatitude() { return Latitude; }
        public double getLongitude() { return Longitude; }

        /// <summary>
        /// Degrees, minutes and seconds with the hemisphere letter, e.g. 51°30'26.5"N.
        /// </summary>
        private static string toDegMinSec(double value, char positive, char negative)
        {
            long tenthsOfSeconds = (long) System.Math.Round(System.Math.Abs(value) * 36000.0);
            long degrees = tenthsOfSeconds / 36000;
            long minutes = tenthsOfSeconds % 36000 / 600;
            double seconds = tenthsOfSeconds % 600 / 10.0;
            return degrees + "\u00b0" + minutes + "'" + seconds.ToString("0.0", CultureInfo.InvariantCulture) + "\"" + (value < 0 ? negative : positive);
        }
    }
}
