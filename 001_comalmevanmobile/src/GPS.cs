/*
 * Base for platform location providers. Subclasses pass readings to setCurrentLocation, which
 * drops readings flagged as not good and wraps good ones in a pooled GPSFix for processGpsFix.
 * That method drops fake fixes, showing a notice at most every five minutes. Otherwise it makes
 * the fix lastFix, appends it to ApplicationData.vGPS once per update interval, and starts an HTTP
 * send of that history once per send interval. The altitude and speed methods write into lastFix,
 * so they must follow setCurrentLocation for the same reading.
 */
using System;
using System.Globalization;
using com.almevan.compatibility.java;

namespace com.almevan.mobile
{
    public abstract class GPS
    {
        public const int STATUS_STARTING = 0;
        public const int STATUS_RUNNING = 1;
        public const int STATUS_PAUSED = 2;
        public const int STATUS_STOPPING = 3;
        public const int STATUS_STOPPED = 4;

        public const int LOCATION_ENABLED = 0;
        public const int LOCATION_DISABLED_DEVICE = 1;
        public const int LOCATION_DISABLED_APP = 2;
        public const int LOCATION_DISABLED_BACKGROUND = 3;
        public const int LOCATION_DISABLED_RESOLVABLE = 4;
        public const int LOCATION_DISABLED_UNRESOLVABLE = 5;

        protected IApplication app;
        protected data.ApplicationData appData;
        protected bool bDebug;

        /// <summary>
        /// Holds one of the STATUS_ constants. The constructor and stop set it to stopped, and
        /// enable sets it to running.
        /// </summary>
        protected int status;
        /// <summary>
        /// Both intervals are in milliseconds and are compared with differences of
        /// currentTimeMillis values.
        /// </summary>
        protected int updateInterval;
        protected int sendInterval;
        protected GPSFix lastFix;
        /// <summary>
        /// Zero makes the first fix both save and send at once, since now minus 0 exceeds each
        /// interval.
        /// </summary>
        protected long lastSave;
        protected long lastSend;
        /// <summary>
        /// Number of fixes saved per send period: 300000 / 60000 = 5 with the default intervals.
        /// </summary>
        protected int updateSendRatio;

        /// <summary>
        /// Time of the last fake-location notice. A notice at time T suppresses further notices
        /// until T + 300000 ms.
        /// </summary>
        protected long lastFakeGpsDialog;
        protected int fakeGpsDialogInterval;

        private int bSendingData; // 0-not sending, 1-sending, 2-currently send loop active 
        /// <summary>
        /// Returned by allowFakeLocations, which subclasses may override.
        /// </summary>
        public bool bAllowFakeLocations;
        public string ConnectionStatusString;
        public string DebugInfo;
        protected int ConnectionCount;

        public abstract bool start();
        public virtual void stop()
        {
            status = STATUS_STOPPED;
        }
        public abstract bool isEnabled();
        public abstract int getEnabledStatus();
        public virtual void enable()
        {
            // the stored ApplicationData replaces the first one after the device is created
            appData = app.getData();
            resetIntervalValues();
            status = STATUS_RUNNING;
        }
        public abstract GPSFix getLastKnownLocation();
        public abstract double[] geoCode(string address);

        /// <summary>
        /// Whether the reading last given to setCurrentLocation was good enough to be the current
        /// location; the altitude and speed broadcasts that follow it apply only then.
        /// </summary>
        private bool bCurrentLocationGood;
        /// <summary>
        /// Last values logged as changes. Speed starts at -1, so the first reading, even 0, is
        /// logged. An altitude of exactly 0 at the start is not logged as a change.
        /// </summary>
        private double lastBroadcastAltitude;
        private double lastBroadcastSpeed = -1.0;

        /// <summary>
        /// The fix history is taken from this ApplicationData until enable fetches it again.
        /// </summary>
        public GPS(IApplication app)
        {
            this.app = app;
            this.appData = app.getData();
            status = STATUS_STOPPED;
            fakeGpsDialogInterval = 5 * 60 * 1000;
            resetIntervalValues();
        }

        /// <summary>
        /// True between enable and stop.
        /// </summary>
        protected bool currentlyRunning
        {
            get { return status == STATUS_RUNNING; }
        }

        public virtual void promptToEnable()
        {
            app.showOkDialog(data.ApplicationData.DIALOG_ENABLE_GPS, "Location", "Please allow this app to use your location in the device settings.");
        }

        public virtual bool allowFakeLocations()
        {
            return bAllowFakeLocations;
        }

        public virtual string getFakeLocationMessage()
        {
            return "Fake locations are not allowed. Please turn off any app that changes your location.";
        }

        public virtual GPSFix getLastFix()
        {
            return lastFix;
        }

        public virtual double getLatitude()
        {
            return lastFix != null ? lastFix.getLatitude() : 0.0;
        }

        public virtual double getLongitude()
        {
            return lastFix != null ? lastFix.getLongitude() : 0.0;
        }

        protected virtual void setConnectionStatusString()
        {
            ConnectionStatusString = lastFix != null && lastFix.ResponseCodeString != null ? lastFix.ResponseCodeString : "";
        }

        /// <summary>
        /// A fix is saved at most once per updateInterval and the saved fixes sent once per
        /// sendInterval.
        /// </summary>
        protected virtual void resetIntervalValues()
        {
            // 60000 ms and 300000 ms; the zeroed timestamps below make the next fix save and send
            // immediately.
            updateInterval = 60 * 1000;
            sendInterval = 5 * 60 * 1000;
            updateSendRatio = sendInterval / updateInterval;
            lastSave = 0L;
            lastSend = 0L;
        }

        protected bool isGoodLocation(double horizontalAccuracy)
        {
            // Negative accuracy is rejected along with anything above
            // Constants.MAX_HORIZ_ACCURACY; both bounds are inclusive.
            return horizontalAccuracy >= 0 && horizontalAccuracy <= Constants.MAX_HORIZ_ACCURACY;
        }

        /// <summary>
        /// A good reading becomes the last fix; a poor one is dropped.
        /// </summary>
        protected void setCurrentLocation(bool bGoodLocation, double latitude, double longitude)
        {
            // Recorded before the check, so the altitude and speed methods also skip a rejected
            // reading.
            bCurrentLocationGood = bGoodLocation;
            if (!bGoodLocation)
            {
                logDebug("location not accurate enough: " + latitude + "," + longitude);
                return;
            }
            // A pooled fix is cleared by init, so fields not set here start at zero, null or
            // false, including bIsFakeLocation.
            GPSFix fix = GPSFix.getFromPool();
            fix.setLatitude(latitude);
            fix.setLongitude(longitude);
            // Both stamps hold the receive time, and processGpsFix measures both intervals from
            // FixReceivedTimeStamp.
            fix.TimeStamp = fix.FixReceivedTimeStamp = currentTimeMillis();
            // UTC in a fixed invariant format, so the string does not change with the device
            // culture.
            fix.TimeStampString = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            processGpsFix(fix);
        }

        /// <summary>
        /// Location changes are broadcast as ApplicationData.GPSDebug ("latitude,longitude") and
        /// the GPS log.
        /// </summary>
        protected void detectAndBroadcastLocationChanges(double latitude, double longitude)
        {
            if (!bCurrentLocationGood)
                return;
            // The invariant culture keeps a dot as the decimal mark, so the comma between latitude
            // and longitude is unambiguous. The same position also always gives an equal string.
            string location = latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
            if (location == appData.GPSDebug)
                return;
            appData.GPSDebug = location;
            logDebug("location changed: " + location);
        }

        protected void detectAndBroadcastAltitudeChanges(double altitude)
        {
            if (!bCurrentLocationGood)
                return;
            // Stored on lastFix on every good reading; only the log line is skipped when the value
            // is unchanged.
            lastFix.Altitude = (float) altitude;
            lastFix.bHasAltitude = true;
            if (altitude == lastBroadcastAltitude)
                return;
            lastBroadcastAltitude = altitude;
            logDebug("altitude changed: " + altitude);
        }

        protected void detectAndBroadcastSpeedChanges(double speedInMetersPerSecond)
        {
            if (!bCurrentLocationGood)
                return;
            // Stored in kph, so 10 m/s becomes 36 kph, while change detection compares the raw m/s
            // value.
            lastFix.Speed = (float) (speedInMetersPerSecond * 3.6);
            if (speedInMetersPerSecond == lastBroadcastSpeed)
                return;
            lastBroadcastSpeed = speedInMetersPerSecond;
            logDebug("speed changed: " + lastFix.Speed + " kph");
        }

        protected virtual void processGpsFix(GPSFix fix)
        {
            long now = fix.FixReceivedTimeStamp;
            // A rejected fake fix goes straight back to the pool, because nothing else refers to
            // it.
            if (fix.bIsFakeLocation && !allowFakeLocations())
            {
                if (now - lastFakeGpsDialog >= fakeGpsDialogInterval)
                {
                    lastFakeGpsDialog = now;
                    app.showOkDialog(data.ApplicationData.DIALOG_ENABLE_GPS, "Location", getFakeLocationMessage());
                }
                GPSFix.returnToPool(fix);
                return;
            }
            lastFix = fix;
            // Saving and sending are checked separately. With the defaults, fixes arriving every
            // 10 s are saved about every 60 s and a send starts about every 300 s.
            if (now - lastSave >= updateInterval)
            {
                saveMapData(fix);
                lastSave = now;
            }
            if (now - lastSend >= sendInterval)
                sendMapData();
        }

        /// <summary>
        /// Keeps the fix in the GPS history of ApplicationData.
        /// </summary>
        protected virtual void saveMapData(GPSFix fix)
        {
            // The list is created on the first saved fix, and GPSCount grows by one for each
            // append.
            if (appData.vGPS == null)
                appData.vGPS = new Vector();
            appData.vGPS.addElement(fix);
            appData.GPSCount++;
        }

        /// <summary>
        /// Sends the saved fixes of ApplicationData.vGPS to the server on a worker thread
        /// (MODE_SEND_MAP_DATA); those not sent stay for the next send.
        /// </summary>
        public virtual void sendMapData()
        {
            // Stamped before the request starts, so later fixes in the same interval do not start
            // a second send.
            lastSend = currentTimeMillis();
            // A new HttpHandler is made for each send, separate from ApplicationData.httpHandler.
            data.HttpHandler handler = new data.HttpHandler();
            handler.setMode(data.HttpHandler.MODE_SEND_MAP_DATA);
            handler.startHttp(null);
            // Copies lastFix.ResponseCodeString, or an empty string when there is no fix or no
            // code.
            setConnectionStatusString();
        }

        protected virtual void log(int level, string message)
        {
            // Levels at or below LEVEL_INFO always reach the GPS log; higher levels reach it only
            // when bDebug is set.
            if (bDebug || level <= data.ApplicationData.LEVEL_INFO)
                app.log(data.ApplicationData.LOG_GPS, message);
        }

        protected virtual void logDebug(string message)
        {
            log(data.ApplicationData.LEVEL_DEBUG, message);
        }

        protected virtual void logException(Exception e, string prefix)
        {
            log(data.ApplicationData.LEVEL_ERROR, prefix + e);
        }

        protected static long currentTimeMillis()
        {
            // Unix epoch milliseconds in UTC, the clock that all interval comparisons here use.
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private void co(object data) { }
    }
}
