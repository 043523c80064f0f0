/*
 * Feeds iOS Core Location fixes into the shared GPS base class. The constructor creates a
 * CLLocationManager and attaches the nested delegate. enable sets best accuracy, no distance
 * filter and background updates, then starts updating; stop halts updating. Both return early
 * depending on currentlyRunning. Each batch of locations the delegate receives is cut to its
 * newest fix and replayed on the main thread, where repeated coordinates are thinned before the
 * fix is stored and location, altitude and speed changes are broadcast through base-class methods.
 * Authorization states are mapped to the base class's LOCATION_ status codes.
 */
using System;

using CoreFoundation;
using Foundation;

using CoreLocation;

namespace com.almevan.mobile.ios
{
    public class GpsIOS : GPS, IGPS
    {
        private CoreLocation.CLLocationManager locationManager;
        /// <summary>
        /// previousLocation and the two counters are read and written by the delegate on the main
        /// thread, and together they decide which repeated fixes are skipped.
        /// </summary>
        private CoreLocation.CLLocation previousLocation = null;

        int identicalLocationCount = 0;
        int identicalAltitudeCount = 0;

        public GpsIOS(IApplication app) : base(app)
        {
            locationManager = new CLLocationManager();
            locationManager.Delegate = new EcLocationManagerDelegate(this);
        }

        public override bool start()
        {
            // start refuses unless the status is fully enabled; it still returns true when enable
            // finds updates already running.
            if (!isEnabled())
                return false;
            enable();
            return true;
        }

        public override bool isEnabled()
        {
            return getEnabledStatus() == LOCATION_ENABLED;
        }

        public override int getEnabledStatus()
        {
            // Device-wide location services being off wins over any app authorization. When-in-use
            // authorization is reported as disabled for background use, so only a status not
            // listed in the switch, such as always-authorized, reaches LOCATION_ENABLED.
            if (!CLLocationManager.LocationServicesEnabled)
                return LOCATION_DISABLED_DEVICE;
            switch (CLLocationManager.Status)
            {
                case CLAuthorizationStatus.Denied:
                case CLAuthorizationStatus.Restricted:
                    return LOCATION_DISABLED_APP;
                case CLAuthorizationStatus.NotDetermined:
                    return LOCATION_DISABLED_RESOLVABLE;
                case CLAuthorizationStatus.AuthorizedWhenInUse:
                    return LOCATION_DISABLED_BACKGROUND;
            }
            return LOCATION_ENABLED;
        }

        public override GPSFix getLastKnownLocation()
        {
            // Reads the manager's cached last fix without starting updates. The fix comes from
            // GPSFix.getFromPool, and this sets only latitude, longitude, horizontal accuracy and
            // provider on it.
            CLLocation location = locationManager.Location;
            if (location == null)
                return null;
            GPSFix fix = GPSFix.getFromPool();
            fix.setLatitude(location.Coordinate.Latitude);
            fix.setLongitude(location.Coordinate.Longitude);
            fix.LatLonAccuracy = (float) location.HorizontalAccuracy;
            fix.provider = "iphone";
            return fix;
        }

        /// <summary>
        /// There is no geocoding service here: no address resolves.
        /// </summary>
        public override double[] geoCode(string address)
        {
            return null;
        }

        internal void invokeOnUIThread(EventHandler handler)
        {
            // Wraps the handler so that it runs on the main thread with this GPS object as sender
            // and empty event args.
            locationManager.InvokeOnMainThread(() => handler(this, EventArgs.Empty));
        }

        public override void stop()
        {
            if (!currentlyRunning)
                return;
            // turn off updating of location - this could be controlled through a settings parameter
            locationManager.StopUpdatingLocation();

            base.stop();
        }

        // StartService
        public override void enable()
        {
            if (currentlyRunning)
            {
                return;
            }
            // FilterNone reports every movement however small; PausesLocationUpdatesAutomatically
            // lets iOS pause updates when it judges the device to be stationary.
            locationManager.DistanceFilter = CLLocationDistance.FilterNone;
            locationManager.PausesLocationUpdatesAutomatically = true;
            locationManager.DesiredAccuracy = CLLocation.AccuracyBest;
            locationManager.AllowsBackgroundLocationUpdates = true;

            locationManager.StartUpdatingLocation();

            base.enable();
        }

        protected override void setConnectionStatusString()
        {
            ConnectionStatusString = "";
        }

        internal class EcLocationManagerDelegate : CLLocationManagerDelegate
        {
            private GpsIOS gpsIOS;

            internal EcLocationManagerDelegate(GpsIOS _gpsIOS)
            {
                this.gpsIOS = _gpsIOS;
            }

            private void processLocationUpdate(CLLocationManager manager, CLLocation newLocation)
            {
                double latitude = newLocation.Coordinate.Latitude;
                double longitude = newLocation.Coordinate.Longitude;
                double horizontalAccuracy = newLocation.HorizontalAccuracy;
                double altitude = newLocation.Altitude;
                double verticalAccuracy = newLocation.VerticalAccuracy;
                double speedInMetersPerSecond = newLocation.Speed;

                // A repeated coordinate is dropped for its first two repeats; from the third in a
                // row it is processed. Example: A, A, A, A, each at another altitude, processes the
                // first A, drops the next two, and takes the fourth.
                if (gpsIOS.previousLocation != null && gpsIOS.previousLocation.Coordinate.Latitude == latitude && gpsIOS.previousLocation.Coordinate.Longitude == longitude)
                {
                    ++(gpsIOS.identicalLocationCount);
                    if (gpsIOS.identicalLocationCount <= 2)
                    {
                        return;
                    }
                }
                // Altitude repeats of a repeated coordinate are counted separately with the same
                // limit of two, so A, A, A, A, A, A at one altitude takes the first and the sixth.
                // The counters only reset after a fix is processed.
                if (gpsIOS.previousLocation != null && gpsIOS.previousLocation.Coordinate.Latitude == latitude && gpsIOS.previousLocation.Coordinate.Longitude == longitude && gpsIOS.previousLocation.Altitude == altitude)
                {
                    ++(gpsIOS.identicalAltitudeCount);
                    if (gpsIOS.identicalAltitudeCount <= 2)
                    {
                        return;
                    }
                }

                // Both counters restart once a fix gets through, so the next run of repeats of
                // this coordinate is again dropped twice.
                gpsIOS.identicalAltitudeCount = gpsIOS.identicalLocationCount = 0;

                com.almevan.compatibility.slf4j.Logger logger = com.almevan.compatibility.slf4j.Logger.getLogger(typeof(GpsIOS));
                logger.info("gps service started");

                bool bGoodLocation = false;
                if (horizontalAccuracy >= 0 && verticalAccuracy >= 0)
                {
                    if (horizontalAccuracy <= Constants.MAX_HORIZ_ACCURACY &&
                        verticalAccuracy <= Constants.MAX_VERT_ACCURACY)
                    {
                        bGoodLocation = true;
                    }
                }

                // The stored fix is judged by the base class's isGoodLocation on horizontal
                // accuracy alone.
                gpsIOS.setCurrentLocation(gpsIOS.isGoodLocation(horizontalAccuracy), latitude, longitude);

                gpsIOS.detectAndBroadcastLocationChanges(latitude, longitude);
                // An altitude of exactly 0.0 is treated as absent and is not broadcast.
                if (altitude != 0.0)
                    gpsIOS.detectAndBroadcastAltitudeChanges(altitude);

                // only broadcast perpetual speed changes if we don't want to coarse graining
                if(speedInMetersPerSecond >= 0 && Constants.CONSISTENT_SPEED_CHANGE_THRESHOLD <= 1.0)
                    gpsIOS.detectAndBroadcastSpeedChanges(speedInMetersPerSecond);
                // Only processed fixes become previousLocation, so the repeat checks compare
                // against the last fix that was taken.
                gpsIOS.previousLocation = newLocation;
            }

            public override void LocationsUpdated(CLLocationManager manager, CLLocation[] locations)
            {
                Trace.WriteLine("coalescing locations - locations.Length = " + locations.Length);
                // Core Location may deliver several fixes in one call. Only the last and newest is
                // processed, and the rest are discarded; an empty array does nothing.
                if (locations.Length == 0)
                    return;
                CLLocation newLocation = locations[locations.Length - 1];
                // Processing is deferred to the main thread, which is where the shared counters
                // and previousLocation are touched.
                this.gpsIOS.invokeOnUIThread(new EventHandler((sender, args) => processLocationUpdate(manager, newLocation)));
            }
        }
    }
}
