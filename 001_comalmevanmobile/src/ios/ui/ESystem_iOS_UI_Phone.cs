using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using CoreGraphics;
using CoreLocation;
using Foundation;
using Google.Maps;
using PdfKit;
using UIKit;
using com.almevan.mobile.ui;
using com.almevan.mobile.dotNet;
using static com.almevan.compatibility.java.ListExtensions;

namespace com.almevan.mobile.ios.ui
{
    public abstract class NavBarPhotoState : NavBarState, IPhotoState {
        public nfloat photoPadY { get; set; }
        public List<Uri> photoURIs { get; set; }

        void IPhotoState.positionPhotos () => positionPhotos ();

        /// <summary>
        /// No step counter is shown beside the photos.
        /// </summary>
        public virtual int firstVisibleCol () => 0;

        public virtual int countVisibleCols () => 0;

        // Callbacks
        protected NSObject orientationNotification;
        // Photo controls
        protected compatibility.java.Vector vPhotos;

        public abstract int getFirstPhotoY ();

        protected virtual void addPhotosToUI (UIView parent, object photoURIs, bool bRemoveExisting) => addPhotosToUI (this, parent, photoURIs, ref vPhotos, app, photoPadY, bRemoveExisting);

        internal static void addPhotosToUI (IPhotoState ui, UIView parent, object photoURIs, ref compatibility.java.Vector vPhotos, IApplication app, nfloat photoPadY, bool bRemoveExisting) {
            // If the photo data object is a list of URIs (pending photo transfers).
            if (photoURIs is List<Uri>) {
                var data = (List<Uri>) photoURIs;

                // Save the photos in memory.
                ui.photoURIs = data;

                // Load and add the photos to the photos vector.
                vPhotos = Utils.loadPhotos (app, Utils.SCALED_WIDTH_512, data);

                // Position all photos on the screen.
                ui.positionPhotos ();
            }
            // Else if the photo data object is an actual vector of photos (current photos).
            else if (photoURIs is compatibility.java.Vector) {
                // If we need to remove the existing photos.
                if (bRemoveExisting)
                    removeAllPhotosFromUI (vPhotos, photoPadY);

                var data = (compatibility.java.Vector) photoURIs;

                // Add the photos to the photo vector.
                vPhotos.addAll (data);

                // Position all photos on the screen.
                ui.positionPhotos ();

                // If there are photos added.
                if (vPhotos.size () > 0) setScrollViewContentSize (parent, photoPadY);
            }
        }

        protected virtual void removePhotoFromUI (UIImageView imageView) => removePhotoFromUI (imageView, vPhotos, photoPadY);

        internal static void removePhotoFromUI (UIImageView imageView, compatibility.java.Vector vPhotos, nfloat photoPadY) {
            // Remove the photo and adjust positions.
            lock (vPhotos.SyncRoot) {
                imageView.RemoveFromSuperview ();
                vPhotos.remove (imageView);

                positionPhotos (null, vPhotos, photoPadY);
            }
        }

        protected virtual void removeAllPhotosFromUI () => removeAllPhotosFromUI (vPhotos, photoPadY);

        internal static void removeAllPhotosFromUI (compatibility.java.Vector vPhotos, nfloat photoPadY) {
            if (vPhotos is null || vPhotos.size () == 0) return;

            // Remove each photo from the UI.
            while (vPhotos.size () > 0) removePhotoFromUI ((UIImageView) vPhotos.get (0), vPhotos, photoPadY);
        }

        internal static void disposeImage (UIImageView imageView) {
            if (imageView is null || imageView.Image is null) return;

            imageView.Image.Dispose ();
            imageView.Image = null;
        }

        public abstract void removePhoto (Uri photoURI);

        protected virtual void positionPhotos () => positionPhotos (this, vPhotos, photoPadY);

        internal static void positionPhotos (IPhotoState ui, compatibility.java.Vector vPhotos, nfloat photoPadY) {
            if (vPhotos is null) return;

            int firstPhotoY = -1;

            try {
                firstPhotoY = ui.getFirstPhotoY ();
            } catch (Exception) { }

            int size = vPhotos.size ();
            int y = Utils.PAD_STANDARD;

            // Sort the photos by max.
            Comparison<object> vComparator = (o1, o2) => (int) (((UIImageView) o2).Image.Size.Width + ((UIImageView) o2).Image.Size.Width - (((UIImageView) o1).Image.Size.Width + ((UIImageView) o1).Image.Size.Width));

            vPhotos.sort (vComparator);

            // Re-position the photos based on new screen orientation.
            // NOTE: The imageView frames of the photos are "rotated" and do not correspond to the actual photo image views in the photos[] vector. The photos[] vector is sorted by max dimension and therefore it's order is changed when the device's orientation changes.
            for (int i = 0; i < size; ++i) {
                var imageView = (UIImageView) vPhotos.get (i);

                // If this is the first photo being added.
                if (i == 0 && firstPhotoY > y) y = firstPhotoY;

                // Move the y position. Check if this is the last photo.
                if (i + 1 == size)
                    imageView.Frame = new CGRect (imageView.Frame.X, y, imageView.Frame.Width, imageView.Frame.Height);
                else {
                    var nextImageView = (UIImageView) vPhotos.get (i + 1);

                    imageView.Frame = new CGRect (imageView.Frame.X, y, imageView.Frame.Width, imageView.Frame.Height);
                    y += (int) imageView.Frame.Height + (int) photoPadY;

                    // If the next photo image will overlap the step counter, move next photo to the left.
                    if (ui is not null && (int) nextImageView.Frame.Width > (int) imageView.Frame.Width * 2 / 3) {
                        if (ui.firstVisibleCol () == 0 && ui.countVisibleCols () == 4)
                            nextImageView.Frame = new CGRect (Utils.PAD_COL_LEFT, y, nextImageView.Frame.Width, nextImageView.Frame.Height);
                        else if (ui.firstVisibleCol () == 1 || ui.countVisibleCols () == 3)
                            nextImageView.Frame = new CGRect (Utils.PAD_COL_CENTER, y, nextImageView.Frame.Width, nextImageView.Frame.Height);
                        else if (ui.firstVisibleCol () == 2)
                            nextImageView.Frame = new CGRect (Utils.PAD_COL_RIGHT, y, nextImageView.Frame.Width, nextImageView.Frame.Height);

                        y += (int) nextImageView.Frame.Height + (int) photoPadY;
                    }
                }
            }
        }

        internal static void setScrollViewContentSize (UIView parent, nfloat photoPadY) {
            if (parent is not UIScrollView svParent) return;

            int y = Utils.PAD_TOP;
            int size = parent.Subviews.Length;

            for (int i = 0; i < size; ++i) {
                var subview = parent.Subviews [i];
                y += subview.Frame.Width > 0 ? (int) (subview.Frame.Height + photoPadY) : 0;
            }

            y += (int) (300 + photoPadY);

            svParent.ContentSize = new CGSize (svParent.Frame.Width, y);
        }

        public override void ViewWillAppear (bool animated) {
            base.ViewWillAppear (animated);

            // Move photos if orientation changes and we need to remove the photos.
            orientationNotification = UIDevice.Notifications.ObserveOrientationDidChange ((sender, args) => orientationChanged (args.Notification));
        }

        public override void ViewDidAppear (bool animated) {
            base.ViewDidAppear (animated);
        }

        public override void ViewWillDisappear (bool animated) {
            base.ViewWillDisappear (animated);

            orientationNotification?.Dispose ();
        }

        public override void ViewDidDisappear (bool animated) {
            base.ViewDidDisappear (animated);
        }

        internal virtual void orientationChanged (NSNotification notification, UIScrollView sv) {
            if (vPhotos is null || vPhotos.size () == 0) return;

            // Re-position the photos based on new screen orientation.
            positionPhotos ();

            // Update the content size of the scroll view.
            setScrollViewContentSize (sv, photoPadY);

            notification.Dispose ();
        }

        internal virtual void orientationChanged (NSNotification notification) => orientationChanged (notification, null);
    }


    [Register ("PdfUI")]
    public class PdfUI : NavBarState {
        // Content controls
        protected object callingStateConfig;
        protected PdfView pdfView;

        // Drawing
        protected UIBezierPath drawingPath;

        protected PdfAnnotation currentAnnotation;

        protected bool bAnnotationAdded;
        protected double lastMoved;

        // Nav Bar
        protected UIBarButtonItem btnEdit;
        protected compatibility.java.Vector vAnnotations;

        // OUTLETS
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UINavigationBar navBar { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UIView uiView { get; set; }

        protected override void initUI () {
            base.initUI ();

            if (intent.getResult () == null) intent.putIData (Strings.PARAM_IOS_DRAWING, null);

            // Annotations.
            vAnnotations = new compatibility.java.Vector (100);
            drawingPath = new UIBezierPath ();

            foreach (UIGestureRecognizer gr in View.GestureRecognizers) if (gr is UITapGestureRecognizer) View.RemoveGestureRecognizer (gr);

            // Nav Bar
            navBar.ShadowImage = new UIImage ();

            btnEdit = new UIBarButtonItem (createNavButton (UIImage.FromBundle ("Icons40x40/edit.png"), "Icons40x40/editOn.png", "Icons40x40/editOff.png", editDocument, false));
            navBar.TopItem.RightBarButtonItem = btnEdit;
            initUI (navBar);

            // The document fills the content view.
            pdfView = new PdfView (uiView.Bounds);
            uiView.AddSubview (pdfView);
        }

        /// <summary>
        /// The document shown is the file the screen is entered with, kept as the stop's document
        /// viewed (the signature capture's Docs go with its order); back from the signature
        /// capture, the document stays.
        /// </summary>
        protected override void showUI (bool bSetVisible) {
            if (System.IO.File.Exists (stateInput as string))
                pdfView.Document = new PdfDocument (NSUrl.FromFilename ((string) stateInput));
            foreach (data.OrderDocItem doc in app.getData ().vOrderDocs)
                if (app.getData ().getOrderDocPath (doc) == stateInput as string)
                    app.getData ().getCurrentStop ().addViewedDocument (doc);
        }

        protected virtual void editDocument (object sender, EventArgs args) => app.transitionState (this, StateMachine.SIGNATURE_CAPTURE_STATE, stateID);

        public override void TouchesBegan (NSSet touches, UIEvent evt) {
            lastMoved = 0;
            bAnnotationAdded = false;
        }

        public override void TouchesMoved (NSSet touches, UIEvent evt) {
            var touch = touches.AnyObject as UITouch;
            DateTime time = (DateTime) NSDate.Now;
            double seconds = time.Second + (double) time.Millisecond / 1000;

            if (lastMoved == 0 || seconds - lastMoved < 1.5) {
                lastMoved = seconds;
                drawingPath.AddLineTo (touch.LocationInView (null));

                if (!drawingPath.Empty) pdfView.SetNeedsDisplayInRect (drawingPath.Bounds);

                return;
            }

            lastMoved = 0;

            if (currentAnnotation is not null) {
                pdfView.CurrentPage.RemoveAnnotation (currentAnnotation);

                int pathCount = currentAnnotation.Paths.Length;

                for (int j = 0; j < pathCount; ++j) {
                    drawingPath.MoveTo (touch.LocationInView (null));
                }
                currentAnnotation.AddBezierPath (drawingPath);

                currentAnnotation.Border.LineWidth = 1.4F;

                pdfView.CurrentPage.AddAnnotation (currentAnnotation);
                pdfView.AnnotationsChanged (pdfView.CurrentPage);

                if (!vAnnotations.contains (currentAnnotation)) vAnnotations.add (currentAnnotation);

                intent.putIData (Strings.PARAM_IOS_DRAWING, vAnnotations);
            } else {
                currentAnnotation = new PdfAnnotation (new CGRect (drawingPath.Bounds.X, drawingPath.Bounds.Y, drawingPath.Bounds.Width, drawingPath.Bounds.Height), PdfAnnotationSubtype.Ink, null);
                drawingPath.MoveTo (touch.LocationInView (null));

                currentAnnotation.AddBezierPath (drawingPath);

                currentAnnotation.BackgroundColor = UIColor.Clear;
                currentAnnotation.Color = UIColor.Black;
                currentAnnotation.Border = new PdfBorder ();
                currentAnnotation.Border.LineWidth = 1.4F;

                pdfView.CurrentPage.AddAnnotation (currentAnnotation);
                pdfView.AnnotationsChanged (pdfView.CurrentPage);
                pdfView.SetNeedsDisplayInRect (drawingPath.Bounds);

                vAnnotations.add (currentAnnotation);

                intent.putIData (Strings.PARAM_IOS_DRAWING, vAnnotations);
            }

            drawingPath.RemoveAllPoints ();
            drawingPath.MoveTo (touch.LocationInView (null));

            bAnnotationAdded = true;
        }

        public override void TouchesEnded (NSSet touches, UIEvent evt) {
            lastMoved = 0;

            if (!bAnnotationAdded) {
                currentAnnotation = null;
                drawingPath.RemoveAllPoints ();
                pdfView.SetNeedsDisplay ();
            }

            bAnnotationAdded = false;
        }

        protected override void backButtonPressed () {
            var data = new compatibility.java.Vector (10);

            intent.putIData (Strings.PARAM_IOS_DRAWING_SAVEOFF, data);
            transition ("StopsUI");
        }

        public override void ViewDidLoad () {
            base.ViewDidLoad ();

            // Perform any additional setup after loading the view, typically from a nib.
        }

        public override void DidReceiveMemoryWarning () {
            base.DidReceiveMemoryWarning ();

            // Release any cached data, images, etc that aren't in use.
        }

        void ReleaseDesignerOutlets () {
            if (navBar is not null) {
                navBar.Dispose ();
                navBar = null;
            }

            if (uiView is not null) {
                uiView.Dispose ();
                uiView = null;
            }
        }

        void showQrCode (object data) => transition ("QrCodeUI");

        void showSaveDialog (object data) {
            // Open the save dialog.
            var dialog = UIAlertController.Create (Strings.DLG_SAVE_TITLE, Strings.DLG_SAVE_MSG, UIAlertControllerStyle.Alert);

            // Create the Yes and No Actions.
            dialog.AddAction (UIAlertAction.Create (Strings.DLG_SAVE_YES, UIAlertActionStyle.Default, action =>
            {
                var annotations = new compatibility.java.Vector (pdfView.CurrentPage.Annotations.Length);

                for (int j = 0; j < pdfView.CurrentPage.Annotations.Length; ++j) annotations.add (pdfView.CurrentPage.Annotations [j]);

                intent.putIData (Strings.PARAM_IOS_DRAWING_SAVEOFF, annotations);

                transition ("StopsUI");
            }));
            dialog.AddAction (UIAlertAction.Create (Strings.DLG_SAVE_NO, UIAlertActionStyle.Default, action => transition ("LogonUI")));

            // Present the dialog.
            PresentViewController (dialog, true, null);
        }
    }


    [Register ("MapUI")]
    public class MapUI : NavBarState, IMapViewDelegate {
        protected List<Marker> aMarkers;

        protected bool bCenterMapAtMyLocation;
        protected bool bEnableMyLocation;
        protected bool bEnableMapToolbar;
        protected bool bEnableZoom;

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        MapView map { get; set; }

        // OUTLETS
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UINavigationBar navBar { get; set; }

        protected override void initUI () {
            // Create the map
            map = new MapView ();
            map.BackgroundColor = UIColor.FromRGBA (0, 0, 0, 0);
            map.MyLocationEnabled = bEnableMyLocation;
            map.Delegate = this;

            View = map;
            View.SendSubviewToBack (map);
            // The nav bar of the view that the map takes the place of stays on top of it.
            map.AddSubview (navBar);

            base.initUI ();
            initUI (navBar);
        }

        /// <summary>
        /// The map shows the selected stop, or the manifest's stops while none is selected; the
        /// markers of an earlier visit come off.
        /// </summary>
        protected override void showUI (bool bSetVisible) {
            if (aMarkers is not null) foreach (Marker old in aMarkers) old.Map = null;
            aMarkers = new List<Marker> ();
            foreach (data.StopItem stop in app.getData ().getCurrentStop () != null ? new compatibility.java.Vector { app.getData ().getCurrentStop () } : app.getData ().vStops) {
                var marker = Marker.FromPosition (new CLLocationCoordinate2D (stop.latitude, stop.longitude));
                marker.Title = stop.name;
                marker.Map = map;
                aMarkers.Add (marker);
            }

            centerMapOnMarkers ();
        }

        protected void centerMapOnMarkers () {
            double minLat = double.MaxValue, minLong = double.MaxValue;
            double maxLat = double.MinValue, maxLong = double.MinValue;

            int markerSize = aMarkers.Count;

            for (int i = 0; i < markerSize; ++i) {
                Marker marker = aMarkers [i];
                maxLat = Math.Max (marker.Position.Latitude, maxLat);
                minLat = Math.Min (marker.Position.Latitude, minLat);

                maxLong = Math.Max (marker.Position.Longitude, maxLong);
                minLong = Math.Min (marker.Position.Longitude, minLong);
            }

            float zoom = markerSize == 1 ? 15.0F : 13.4F; // default zoom for multiple points

            // zoom out relative to the difference between different spots, by 10 at most
            float differenceZoom = markerSize == 1 ? 0 : -com.almevan.compatibility.java.Math.min (10F, (float) (0.75F * (Math.Abs (maxLat - minLat) + Math.Abs (maxLong - minLong))));

            // Offset new Value to 20% of its height
            var newValue = new CLLocationCoordinate2D ((minLat + maxLat) / 2.0F, (minLong + maxLong) / 2.0F);
            // The projection is the camera's: the camera first goes to the markers at the new zoom.
            map.Camera = CameraPosition.FromCamera (newValue, zoom + differenceZoom);
            CGPoint point = map.Projection.PointForCoordinate (newValue);
            point.Y = (int) (View.Frame.Y + (View.Frame.Height * 0.2));
            CLLocationCoordinate2D newLocation = map.Projection.CoordinateForPoint (point);

            // Create a CameraPosition
            var position = CameraPosition.FromCamera (newLocation.Latitude, newLocation.Longitude, zoom + differenceZoom);

            // Set the SDKs camera
            map.Camera = position;
        }

        protected override void backButtonPressed () => transition ("StopsUI");

        public void DidTapAtCoordinate (MapView mapView, CLLocationCoordinate2D coordinate) {
            if (bEnableZoom) {
                map.MapType = MapViewType.Normal;
                map.MapStyle = null;
                map.Animate (CameraPosition.FromCamera (map.Camera.Target, map.Camera.Zoom + 1));
            }
        }

        public override void ViewDidLoad () {
            base.ViewDidLoad ();

            // Load up Maps -- THIS ABSOLUTELY NEEDS TO BE DONE FIRST... BEFORE ANYTHING
            MapServices.ProvideApiKey (com.almevan.mobile.Configuration.kMapsAPIKey);
        }

        public override void DidReceiveMemoryWarning () {
            base.DidReceiveMemoryWarning ();

            // Release any cached data, images, etc that aren't in use.
        }

        void ReleaseDesignerOutlets () {
            if (map is not null) {
                map.Dispose ();
                map = null;
            }

            if (navBar is not null) {
                navBar.Dispose ();
                navBar = null;
            }
        }
    }


    [Register ("EulaUI")]
    public class EulaUI : WebUI
    {
        [Outlet]
        UINavigationBar navBar { get; set; }

        [Outlet]
        UIWebView webView { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UIButton btnAgree { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UIButton btnDisagree { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (navBar is not null) {
                navBar.Dispose ();
                navBar = null;
            }

            if (webView is not null) {
                webView.Dispose ();
                webView = null;
            }

            if (btnAgree is not null) {
                btnAgree.Dispose ();
                btnAgree = null;
            }

            if (btnDisagree is not null) {
                btnDisagree.Dispose ();
                btnDisagree = null;
            }
        }

        public EulaUI ()
        {
        }

        // This app shows no phone connection and captures no contact on the agreement.
        protected UIView phoneConnection;
        protected UILabel phoneConnectionLabel;

        protected void setupContactCaptureLogic ()
        {
        }

        protected void deinitContactCaptureLogic ()
        {
        }

        protected override void initUI ()
        {
            // The screen's own nav bar and web view: WebUI's outlets of the same names stay unset.
            initUI (navBar, webView);

            navBar.ShadowImage = new UIImage ();

            // Create button
            var button = createNavButton (UIImage.FromBundle ("Icons40x40/privacy_policy.png"), "Icons40x40/privacy_policyOn.png", "Icons40x40/privacy_policyOff.png");

            // Make it a bar button item
            var barButtonItem = new UIBarButtonItem (button);

            navBar.TopItem.RightBarButtonItem = barButtonItem;
            
            btnAgree.TouchUpInside += (sender, e) =>
            {
                transition ("LogonUI");
            };

            btnDisagree.TouchUpInside += (sender, e) =>
            {
                transition ("LogonUI");
            };
        }

        protected override void showUI (bool bSetVisible)
        {
            showUI (bSetVisible, webView);

            if (phoneConnection is not null) phoneConnection.Hidden = !bSetVisible;
            if (phoneConnectionLabel is not null) phoneConnectionLabel.Hidden = !bSetVisible;

            if (bSetVisible)
            {
                setupContactCaptureLogic ();
            }
        }

        public override void deinitState ()
        {
            base.deinitState ();

            deinitContactCaptureLogic ();
        }

        protected override void backButtonPressed ()
        {
            transition ("LogonUI");
        }
    }
}
