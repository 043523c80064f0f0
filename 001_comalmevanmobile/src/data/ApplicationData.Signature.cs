using System;

using com.almevan.compatibility.java;
using com.almevan.mobile.driver.address.capture;

namespace com.almevan.mobile.data {
	/// <summary>
	/// What the signature capture screen and its document scans read and set.
	/// </summary>
	public partial class ApplicationData
	{
		/// <summary>
		/// The tab that shows the signature pad.
		/// </summary>
		public const int PHOTO_TAB = 0;

		/// <summary>
		/// The last photo taken, as a file.
		/// </summary>
		public Uri lastPhotoURI;
		public IFile lastPhotoFile;

		/// <summary>
		/// Where photos and signatures come from: this device takes both with its camera and screen.
		/// </summary>
		public const int PHOTO_SOURCE_NONE = 0;
		public const int PHOTO_SOURCE_CAMERA = 1;
		public const int SIGNATURE_SOURCE_NONE = 0;
		public const int SIGNATURE_SOURCE_SCREEN = 1;

		public int getCurrentPhotoSource() {
			return PHOTO_SOURCE_CAMERA;
		}

		public int getCurrentSignatureSource() {
			return SIGNATURE_SOURCE_SCREEN;
		}

		/// <summary>
		/// How a document scan goes: straight to the camera, or first through the documents the
		/// customer has (which this device does not keep), leaving out none, the checked ones or
		/// all.
		/// </summary>
		public bool alwaysOpenCameraOnDocumentScan = true;
		public bool forceScanForAllDocTypes = false;
		public bool scannedDocumentSupported = false;
		public bool forceDocNotRequired = false;
		public const int SCAN_EXCLUDE_NONE = 0;
		public const int SCAN_EXCLUDE_CHECKED = 1;
		public const int SCAN_EXCLUDE_NO = 2;
		public int scanExcludeType = SCAN_EXCLUDE_NO;
		public Vector vDocsToCapture = new Vector();
		public Vector vDocumentDescriptions = new Vector();

		/// <summary>
		/// The image a scan dialog shows, and the greys of its list.
		/// </summary>
		public const int IMAGE_TO_DISPLAY = 1;
		public const int GRAY_220 = 220;
		public const int LIGHT_GRAY = 211;

		public bool isIos7OrGreater() {
			return true;
		}

		/// <summary>
		/// The driver's entries kept for the next screen; a signature source screen has none.
		/// </summary>
		public void clearUserEnteredInfo() {
		}

		public void setTransientDataByUser(bool bByUser) {
		}

		/// <summary>
		/// The screen that takes a signature from the signature source: the photo capture.
		/// </summary>
		public ApplicationActivity createActivityForContainer(IApplication app) {
			return new ConformingImageCaptureActivity(app);
		}

		/// <summary>
		/// Deletes the images of the app's folder whose name starts with the prefix.
		/// </summary>
		public void deleteImagesWithPrefix(String prefix) {
			foreach (String file in System.IO.Directory.GetFiles(app.getDevice().getDataDir(), prefix + "*"))
				System.IO.File.Delete(file);
		}
	}
}
