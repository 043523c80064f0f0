using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile
{
    /// <summary>
    /// Platform-neutral location tracker. Subclasses supply start, stop, enablement and geocoding.
    /// </summary>
    public abstract class GPS
    {
        /// <summary>
        /// Lifecycle values kept in status, ranging from 0 to 4.
        /// </summary>
        public const int STATUS_STARTING = 0;
        public const int STATUS_RUNNING = 1;
        public const int STATUS_PAUSED = 2;
        public const int STATUS_STOPPING = 3;
        public const int STATUS_STOPPED = 4;

        /// <summary>
        /// Values returned by getEnabledStatus. Only 0 means location is usable.
        /// </summary>
        public const int LOCATION_ENABLED = 0;
        public const int LOCATION_DISABLED_DEVICE = 1;
        public const int LOCATION_DISABLED_APP = 2;
        public const int LOCATION_DISABLED_BACKGROUND = 3;
        public const int LOCATION_DISABLED_RESOLVABLE = 4;
        public const int LOCATION_DISABLED_UNRESOLVABLE = 5;

        protected IApplication app;
        protected data.ApplicationData appData;
        protected bool bDebug;

        protected int status;
        protected int updateInterval;
        protected int sendInterval;
        protected GPSFix lastFix;
        /// <summary>
        /// lastSave and lastSend are millisecond timestamps, compared against updateInterval and
        /// sendInterval.
        /// </summary>
        protected long lastSave;
        protected long lastSend;
        protected int updateSendRatio;

        protected long lastFakeGpsDialog;
        protected int fakeGpsDialogInterval;

        /// <summary>
        /// An int rather than a bool because it needs three values, as the comment on this line
        /// lists.
        /// </summary>
        private int bSendingData; // 0-not sending, 1-sending, 2-currently send loop active 
        public bool bAllowFakeLocations;
        public string ConnectionStatusString;
        public string DebugInfo;
        protected int ConnectionCount;

        public abstract bool start();
        public abstract void stop();
        public abstract bool isEnabled();
        public abstract int getEnabledStatus();
        public abstract void enable();
        public abstract GPSFix getLastKnownLocation();
        public abstract double[] geoCode(string address);

        public GPS(IApplication app) { }
        public virtual void promptToEnable() { }
        protected virtual void setConnectionStatusString() { }
        protected virtual void resetIntervalValues() { }
        protected virtual void processGpsFix(GPSFix fix) { }
        protected virtual void saveMapData(GPSFix fix) { }
        public virtual void sendMapData() { }
        protected virtual void log(int level, string message) { }
        protected virtual void logDebug(string message) { }
        protected virtual void logException(Exception e, string prefix) { }

        private void co(object data) { }
    }
}
