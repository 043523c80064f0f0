// Stand-in for Google Maps for iOS: a map view with a camera, a plain projection and markers.
// Nothing is drawn: the host prints the camera's target and zoom and each marker on the map.
using System;
using System.Collections.Generic;
using System.Globalization;
using CoreGraphics;
using CoreLocation;
using Foundation;
using UIKit;

namespace Google.Maps
{
    public interface IMapViewDelegate { }

    public enum MapViewType { Normal = 1 }

    public partial class MapStyle : NSObject { }

    public static class MapServices
    {
        public static bool ProvideApiKey(string key) { return true; }
    }

    public partial class CameraPosition : NSObject
    {
        public CLLocationCoordinate2D Target { get; private set; }
        public float Zoom { get; private set; }

        public static CameraPosition FromCamera(double latitude, double longitude, float zoom)
        {
            return new CameraPosition { Target = new CLLocationCoordinate2D(latitude, longitude), Zoom = zoom };
        }

        public static CameraPosition FromCamera(CLLocationCoordinate2D target, float zoom)
        {
            return FromCamera(target.Latitude, target.Longitude, zoom);
        }
    }

    /// <summary>
    /// Screen points of the map view and coordinates, for its camera: the target is at the
    /// view's centre, 256 * 2^zoom points span 360 degrees.
    /// </summary>
    public partial class Projection : NSObject
    {
        private readonly MapView map;
        internal Projection(MapView map) { this.map = map; }

        /// <summary>
        /// Latitude scales linearly here, just like longitude, unlike Google Maps, whose Mercator
        /// projection stretches north-south distances more the farther a point is from the equator.
        /// </summary>
        private double pointsPerDegree { get { return 256 * Math.Pow(2, map.Camera.Zoom) / 360; } }

        public CGPoint PointForCoordinate(CLLocationCoordinate2D coordinate)
        {
            CLLocationCoordinate2D target = map.Camera.Target;
            return new CGPoint((double)map.Frame.Width / 2 + (coordinate.Longitude - target.Longitude) * pointsPerDegree,
                               (double)map.Frame.Height / 2 - (coordinate.Latitude - target.Latitude) * pointsPerDegree);
        }

        public CLLocationCoordinate2D CoordinateForPoint(CGPoint point)
        {
            CLLocationCoordinate2D target = map.Camera.Target;
            return new CLLocationCoordinate2D(target.Latitude + ((double)map.Frame.Height / 2 - (double)point.Y) / pointsPerDegree,
                                              target.Longitude + ((double)point.X - (double)map.Frame.Width / 2) / pointsPerDegree);
        }
    }

    public partial class Marker : NSObject
    {
        private MapView map;
        public CLLocationCoordinate2D Position { get; set; }
        public string Title { get; set; }

        public static Marker FromPosition(CLLocationCoordinate2D position)
        {
            return new Marker { Position = position };
        }

        /// <summary>Setting the map puts the marker on it; null takes it off.</summary>
        public MapView Map
        {
            get { return map; }
            set
            {
                if (map != null) map.markers.Remove(this);
                map = value;
                if (map != null) map.markers.Add(this);
                UIApplication.Host.changed();
            }
        }
    }

    public partial class MapView : UIView
    {
        internal readonly List<Marker> markers = new List<Marker>();
        private CameraPosition camera = CameraPosition.FromCamera(0, 0, 0);

        public MapView() { Projection = new Projection(this); }

        public bool MyLocationEnabled { get; set; }
        public IMapViewDelegate Delegate { get; set; }
        public Projection Projection { get; private set; }
        public MapViewType MapType { get; set; } = MapViewType.Normal;
        public MapStyle MapStyle { get; set; }
        public CameraPosition Camera { get { return camera; } set { camera = value; UIApplication.Host.changed(); } }

        /// <summary>
        /// The camera jumps to the new position at once, unlike Google Maps, which moves it there
        /// in an animation.
        /// </summary>
        public void Animate(CameraPosition cameraPosition) { Camera = cameraPosition; }

        internal override void describe(UIApplication.Screen screen)
        {
            screen.line("map", "camera " + format(camera.Target) + ", zoom " + camera.Zoom.ToString(CultureInfo.InvariantCulture), null);
            foreach (Marker marker in markers)
                screen.line("marker", (marker.Title == null ? "" : marker.Title + " ") + "at " + format(marker.Position), null);
        }

        private static string format(CLLocationCoordinate2D c)
        {
            return c.Latitude.ToString("0.0####", CultureInfo.InvariantCulture) + ", " + c.Longitude.ToString("0.0####", CultureInfo.InvariantCulture);
        }
    }
}
