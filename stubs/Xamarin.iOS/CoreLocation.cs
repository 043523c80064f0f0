// Stand-in for Xamarin.iOS CoreLocation: the location manager, its delegate and the location
// types the project calls. While updating is started, the text-mode host's `gps LAT LON [ALT]`
// command is the location manager reporting a fix: its Delegate gets LocationsUpdated on the
// main thread.
using System;
using System.Globalization;
using Foundation;
using UIKit;

namespace CoreLocation
{
    public struct CLLocationCoordinate2D
    {
        public double Latitude;
        public double Longitude;

        public CLLocationCoordinate2D(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public static class CLLocationDistance
    {
        public static readonly double FilterNone = -1.0;
    }

    public enum CLAuthorizationStatus
    {
        NotDetermined = 0,
        Restricted = 1,
        Denied = 2,
        AuthorizedAlways = 3,
        AuthorizedWhenInUse = 4,
    }

    public partial class CLLocation : NSObject
    {
        public static readonly double AccuracyBest = -1.0;

        public CLLocationCoordinate2D Coordinate { get; private set; }
        /// <summary>Meters; negative when the latitude and longitude are invalid.</summary>
        public double HorizontalAccuracy { get; private set; }
        public double Altitude { get; private set; }
        /// <summary>Meters; negative when the altitude is invalid.</summary>
        public double VerticalAccuracy { get; private set; }
        /// <summary>Meters per second; negative when invalid.</summary>
        public double Speed { get; private set; } = -1.0;

        public CLLocation(CLLocationCoordinate2D coordinate, double altitude, double hAccuracy, double vAccuracy, NSDate timestamp)
        {
            Coordinate = coordinate;
            Altitude = altitude;
            HorizontalAccuracy = hAccuracy;
            VerticalAccuracy = vAccuracy;
        }
    }

    public partial class CLLocationManagerDelegate : NSObject
    {
        public virtual void LocationsUpdated(CLLocationManager manager, CLLocation[] locations) { }
    }

    public partial class CLLocationManager : NSObject
    {
        private bool bUpdating;

        public static bool LocationServicesEnabled { get { return true; } }
        /// <summary>The host's phone has granted the app location access at all times.</summary>
        public static CLAuthorizationStatus Status { get { return CLAuthorizationStatus.AuthorizedAlways; } }

        public CLLocationManagerDelegate Delegate { get; set; }
        public double DistanceFilter { get; set; } = CLLocationDistance.FilterNone;
        public double DesiredAccuracy { get; set; } = CLLocation.AccuracyBest;
        public bool PausesLocationUpdatesAutomatically { get; set; } = true;
        public bool AllowsBackgroundLocationUpdates { get; set; }
        /// <summary>The last location reported, or null before the first.</summary>
        public CLLocation Location { get; private set; }

        public void StartUpdatingLocation()
        {
            if (bUpdating) return;
            bUpdating = true;
            UIApplication.Host.command += onCommand;
        }

        public void StopUpdatingLocation()
        {
            if (!bUpdating) return;
            bUpdating = false;
            UIApplication.Host.command -= onCommand;
        }

        /// <summary>`gps LAT LON [ALT]`: a fix with 5 m horizontal accuracy; with ALT, 10 m vertical.</summary>
        private void onCommand(string verb, string[] args)
        {
            if (verb != "gps") return;
            double latitude, longitude, altitude = 0.0;
            if (args.Length < 2
                || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude)
                || (args.Length > 2 && !double.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out altitude)))
            {
                Console.WriteLine("usage: gps LAT LON [ALT]");
                return;
            }
            CLLocation location = new CLLocation(new CLLocationCoordinate2D(latitude, longitude), altitude, 5.0, args.Length > 2 ? 10.0 : -1.0, null);
            Location = location;
            UIApplication.Host.post(() =>
            {
                if (Delegate != null) Delegate.LocationsUpdated(this, new[] { location });
            });
        }
    }
}
