/*
 * An abstract barcode screen with a strip of photos. Its photo members forward to static helpers
 * in NavBarPhotoState, passing the shared vPhotos vector and the photoPadY spacing. Each time the
 * view appears, the app is marked running. Any photo URI left in the application data is then
 * added to the strip and cleared. If an automatic photo was requested, the request is reset and a
 * capture starts. Subclasses supply the first photo's Y position and how a photo is removed.
 */
using System;

using UIKit;
using Foundation;
using CoreGraphics;

using com.almevan.compatibility.java;
using com.almevan.mobile;
using com.almevan.mobile.Views;
using com.almevan.mobile.ui;
using com.almevan.mobile.data;


namespace com.almevan.mobile.ios.ui {
	public abstract class NavBarBarcodeAndPhotoState: NavBarBarcodeState, IPhotoState {

		protected Vector vPhotos;
		protected NSObject orientationNotification;

		#region IPhotoState

		public nfloat photoPadY { set; private get; }

		public System.Collections.Generic.List<Uri> photoURIs { get; set; }

		void IPhotoState.positionPhotos() => positionPhotos();

		/// <summary>
		/// No step counter is shown beside the photos.
		/// </summary>
		public virtual int firstVisibleCol() => 0;

		public virtual int countVisibleCols() => 0;

		public abstract int getFirstPhotoY();

		protected virtual void addPhotosToUI(UIView parent, Object photoURIs, bool bRemoveExisting) {
			// vPhotos is passed by ref so the helper can create or replace the vector.
			NavBarPhotoState.addPhotosToUI(this, parent, photoURIs, ref vPhotos, app, photoPadY, bRemoveExisting);
		}

		protected virtual void removePhotoFromUI(UIImageView imageView) {
			NavBarPhotoState.removePhotoFromUI(imageView, vPhotos, photoPadY);
		}

		protected virtual void removeAllPhotosFromUI() {
			NavBarPhotoState.removeAllPhotosFromUI(vPhotos, photoPadY);
		}

		protected virtual void positionPhotos() {
			NavBarPhotoState.positionPhotos(this, vPhotos, photoPadY);
		}

		public abstract void removePhoto(Uri photoURI);


		#endregion

		#region lifecycle

		public override void ViewWillAppear(Boolean animated) {
		}

		public override void ViewDidAppear(Boolean animated) {
			ApplicationData appData = ApplicationData.sharedApplicationData();

			appData.appState = ApplicationData.APP_STATE_RUNNING;

			addPhotosToUI(View, appData.photoURI, false);
			// Cleared so that the next appearance does not add the same photo again.
			appData.photoURI = null;

			// auto take photo if requested
			if (ApplicationData.PHOTO_TAKE_AUTO == appData.photoTakeCode) {
				// The request is reset before capture starts, so appearing again after the capture
				// does not start another one.
				appData.photoTakeCode = ApplicationData.PHOTO_TAKE_NONE;
				((IOSDevice)appData.getDevice()).startNewPhotoCapture(false);
			}
		}

		public override void ViewWillDisappear(Boolean animated) {
		}

		public override void ViewDidDisappear(Boolean animated) {
		}

		internal virtual void orientationChanged(NSNotification notification, UIScrollView sv) {
			// The one-argument overload is a hook for subclasses and runs before the frame change.
			orientationChanged(notification);

			var scrollViewFrame = sv.Frame;

			// The scroll view moves up 50 points on each call, and its height becomes the view's
			// bottom minus 140. For example, a bottom of 600 gives a height of 460.
			CGRect newFrame = new CGRect(scrollViewFrame.X, scrollViewFrame.Y - 50.0f,
													scrollViewFrame.Width, View.Frame.Bottom - 140.0f);
			sv.Frame = newFrame;
		}

		internal virtual void orientationChanged(NSNotification notification) {
		}

		#endregion lifecycle
	}
}
