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

        public GPSFix() { }

        public static void returnToPool(GPSFix fix) { }
        public virtual void init() { }
        public virtual void setValuesFrom(GPSFix other) { }
        public virtual void setLatitude(double lat) { }
        public virtual void setLongitude(double lon) { }
    }
}
