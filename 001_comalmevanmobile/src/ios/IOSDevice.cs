using System;
using System.IO;

using Foundation;
using SystemConfiguration;
using MobileCoreServices;
using UIKit;
using CoreGraphics;
using CoreLocation;

using com.almevan.compatibility.slf4j;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios
{
    /// <summary>
    /// iOS device: keeps files under Library/AppDir, tracks network reachability, and drives photo
    /// capture through UIImagePickerController.
    /// </summary>
    public class IOSDevice : dotNet.DotNetDevice, IDisposable
    {
        private EventHandler<PhotoCapturedEventArgs> photoCapturedHandler;
        /// <summary>
        /// The notification of a photo taken (PhotoCaptured).
        /// </summary>
        public const String PHOTO_CAPTURED = "PhotoCaptured";

        /// <summary>
        /// The listener of the photo screen's closing, while it is open.
        /// </summary>
        public Object onPhotoClosedEventListener;

        /// <summary>
        /// The photo at the URI was taken: the screens listening hear of it.
        /// </summary>
        public void onPhotoCaptured(Uri photoUri)
        {
            OnPhotoCaptured(new PhotoCapturedEventArgs(photoUri, UIImage.FromFile(photoUri.LocalPath)));
        }

        /// <summary>
        /// The path of a file named from the name and extension in the folder, which is made; a
        /// number follows the name where a file already has it.
        /// </summary>
        public String findNamelessFileName(String name, String extension, String folder)
        {
            Directory.CreateDirectory(folder);
            String path = Path.Combine(folder, name + extension);
            for (int i = 1; File.Exists(path); ++i)
                path = Path.Combine(folder, name + "_" + i + extension);
            return path;
        }

        /// <summary>
        /// The camera's files are JPEG images.
        /// </summary>
        public PhotoCapturer getPhotoCapturer()
        {
            return new PhotoCapturer();
        }

        public class PhotoCapturer
        {
            public String getExtension()
            {
                return ".jpg";
            }
        }

        public com.almevan.mobile.driver.scan.data.IFileManager getFileManager()
        {
            return new com.almevan.mobile.driver.scan.data.FileManager();
        }

        internal event EventHandler<PhotoCapturedEventArgs> PhotoCaptured
        {
            add
            {
                photoCapturedHandler += value;
                Trace.WriteLine("IOSDevice(), added PhotoCaptured handler");
            }

            remove
            {
                photoCapturedHandler -= value;
            }
        }
        private NetworkReachability networkChecker = null;
        private bool bNetworkAvailable;
        private bool bHasCamera;
        private GpsIOS gps;

        private string appDir = null;

        public IOSDevice(IApplication app) : base(app)
        {
            device = this;
            // No barcode reader until one is made (the menu's Enable Barcode).
            barcodeReader = new BarcodeReaderDummy();
            setDataDir();
        }

        /// <summary>
        /// A device of the app that takes photos for one screen: its PhotoCaptured tells only that
        /// screen of them.
        /// </summary>
        public IOSDevice() : this(ApplicationData.app)
        {
        }

        /// <summary>
        /// The scanner built into the device, whose reads go to the screen listening; the
        /// scanning SDK needs its licence before it captures anything.
        /// </summary>
        public BarcodeListenerHandle barcodeListener
        {
            get { return new BarcodeListenerHandle(this); }
        }

        public bool isBarcodeDataCaptureAvailable
        {
            get { return false; }
        }

        public bool isBarcodeListening()
        {
            return BarcodeListenerHandle.listener != null;
        }

        public class BarcodeListenerHandle
        {
            internal static IBarcodeListener listener;
            private IOSDevice device;

            internal BarcodeListenerHandle(IOSDevice device)
            {
                this.device = device;
            }

            public void start(IBarcodeListener _listener)
            {
                listener = _listener;
                device.getBarcodeReader().addBarcodeListener(listener);
            }

            public void stop()
            {
                device.getBarcodeReader().removeBarcodeListener(listener);
                listener = null;
            }
        }

        public void beginCapturePhoto()
        {
            startNewPhotoCapture(false);
        }

        public void TakePhoto()
        {
            capturePhoto(StateMachineIOS.viewControllerOf(app.getCurrentState()), null);
        }

        public void initSounds()
        {
        }

        #region Overrides
        public override void initDevice()
        {
            Trace.WriteLine("IOSDevice, initDevice");
            gps = new GpsIOS(app);
            gps.start();
            app.getData().gps = gps;
        }

        public override void deinitDevice()
        {
        }

        protected override void setDataDir()
        {
            setAppDir();
        }

        /// <summary>
        /// Resolves the per-user Library directory and creates AppDir inside it. On failure it only
        /// logs, so appDir can stay null.
        /// </summary>
        private void setAppDir()
        {
            // on IOS, base dir is data/Documents/Library, but we put all app specific files in data/Documents/Library/AppDir
            // to prevent collision with system records
            dataDir = "AppDir";
            try
            {
                NSFileManager man = new NSFileManager();
                NSUrl[] urls = man.GetUrls(NSSearchPathDirectory.LibraryDirectory, NSSearchPathDomain.User);
                if (urls.Length > 0)
                {
                    appDir = urls[0].Path + "/" + dataDir;
                }
                if (appDir == null)
                {
                    Trace.WriteLine("we could not create an app storage directory in our library directory");
                    return;
                }
                bool isDirectory = false;
                bool fileExists = man.FileExists(appDir, ref isDirectory);

                // A plain file with the same name also leads to a CreateDirectory attempt.
                if (!fileExists || !isDirectory)
                {
                    // our app dir needs to be created
                    Trace.WriteLine("creating app dir: " + appDir);
                    man.CreateDirectory(appDir, false, null, out NSError error);
                    if (error != null)
                    {
                        Trace.WriteLine("error creating directory: " + appDir + " = " + error);
                    }
                }
            }
            catch (Exception iox)
            {
                Trace.WriteLine(iox.ToString());
            }
        }

        public void networkStatusChanged(NetworkReachabilityFlags flags)
        {
            bool newNetworkAvail = false;
            bool statusChanged = false;

            // A local address counts as reachable. Otherwise the network counts as up only when it
            // is reachable and no connection is required first.
            if ((flags & NetworkReachabilityFlags.IsLocalAddress) != 0)
            {
                newNetworkAvail = true;
            }
            else
            {
                newNetworkAvail = ((flags & NetworkReachabilityFlags.Reachable) != 0) && ((flags & NetworkReachabilityFlags.ConnectionRequired) == 0);
            }
            // The status is logged only on a change; statusChanged is not returned.
            if (bNetworkAvailable != newNetworkAvail)
            {
                statusChanged = true;
                bNetworkAvailable = newNetworkAvail;
                Logger logger = Logger.getLogger(typeof(IOSDevice));
                logger.info("Network status changed to " + (bNetworkAvailable ? "up" : "down"));
            }
        }

        /// <summary>
        /// The scanner SDK's reader while its licence is in use, else the camera's, which ZXing
        /// decodes.
        /// </summary>
        public override void createBarcodeReader()
        {
            if (app.getData().bUseEvsanix)
                this.barcodeReader = new EvsanixBarcodeReader();
            else
                base.createBarcodeReader();
        }

        /// <summary>
        /// Reads a barcode with the camera (ZXing's scanner) for the listener.
        /// </summary>
        public async void beginScanBarcode(IBarcodeListener listener)
        {
            ZXing.Result result = await new ZXing.Mobile.MobileBarcodeScanner().Scan();
            if (result != null)
                listener.onReadBarcode(result.Text);
        }

        /// <summary>
        /// The picker is presented modally from viewController; the result arrives later through
        /// PhotoCaptured, not as a return value.
        /// </summary>
        public void capturePhoto(UIViewController viewController, String outFilename)
        {
            Trace.WriteLine("in IOSDevice::capturePhoto()");

            UIImagePickerController cameraController = new UIImagePickerController();
            cameraController.SourceType = UIImagePickerControllerSourceType.Camera;
            cameraController.MediaTypes = new string[] { UTType.Image, UTType.RTF };

            CameraDelegate cameraDelegate = new CameraDelegate(this, cameraController, outFilename);

            cameraController.Delegate = cameraDelegate;
            viewController.PresentModalViewController(cameraController, true);
        }

        /// <summary>
        /// Takes a new photo over the current screen; it arrives through PhotoCaptured. The flag
        /// asks for the photo library in place of the camera, which this device does not offer.
        /// </summary>
        public void startNewPhotoCapture(bool bFromLibrary)
        {
            capturePhoto(StateMachineIOS.viewControllerOf(app.getCurrentState()), null);
        }

        /// <summary>
        /// The scanner, if the device made one, stops reading, so the camera scan that follows
        /// reads alone.
        /// </summary>
        public void stopCapture()
        {
            if (getBarcodeReader() != null)
                getBarcodeReader().disable();
        }

        /// <summary>
        /// The last photo taken is no longer waiting for a screen.
        /// </summary>
        public void clearLastPhoto()
        {
            app.getData().photoURI = null;
        }

        /// <summary>
        /// A later photo reaches none of the listeners of the screen shown; the other screens keep
        /// theirs.
        /// </summary>
        public void clearPhotoCallbacks()
        {
            if (photoCapturedHandler == null)
                return;
            foreach (Delegate listener in photoCapturedHandler.GetInvocationList())
                if (listener.Target == app.getCurrentState())
                    photoCapturedHandler -= (EventHandler<PhotoCapturedEventArgs>)listener;
        }

        private void OnPhotoCaptured(PhotoCapturedEventArgs e)
        {
            Trace.WriteLine("in OnPhotoCaptured()");
            EventHandler<PhotoCapturedEventArgs> handler = photoCapturedHandler;
            Trace.WriteLine("cp = " + handler);
            if (handler != null)
            {
                Trace.WriteLine("handler = " + handler);
                handler(this, e);
            }
        }
        #endregion Overrides

        public CGRect deviceBounds
        {
            get { return UIScreen.MainScreen.Bounds; }
        }

        /// <summary>
        /// The UIColor of one of ApplicationData's COLOR_ values.
        /// </summary>
        public static UIColor getColorForColorId(int color)
        {
            switch (color)
            {
                case ApplicationData.COLOR_BLUE: return LandeVo.COLOR_BLUE;
                case ApplicationData.COLOR_GREEN: return LandeVo.COLOR_GREEN;
                case ApplicationData.COLOR_RED: return LandeVo.COLOR_RED;
                case ApplicationData.COLOR_YELLOW: return LandeVo.COLOR_YELLOW;
                default: return UIColor.Black;
            }
        }

        #region Files
        public override string getDataDir()
        {
            return appDir;
        }

        public override IFile getSoundsDir()
        {
            return new com.almevan.compatibility.java.FileWrapper(appDir, "sounds");
        }

        public override IFile getDocsDir(bool bUsePublicDirectory)
        {
            return new com.almevan.compatibility.java.FileWrapper(appDir, "docs");
        }

        public override IFile getPhotoDir()
        {
            return new com.almevan.compatibility.java.FileWrapper(appDir, "photos");
        }

        public override string getFilePath(string fileName)
        {
            return Path.Combine(appDir, fileName);
        }

        public override char getDirectorySeparatorChar()
        {
            return Path.DirectorySeparatorChar;
        }

        public override bool copyFile(string sourcePath, string destPath, bool bOverwrite)
        {
            try
            {
                File.Copy(sourcePath, destPath, bOverwrite);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override bool copyFile(FileInfo source, FileInfo dest, bool bOverwrite)
        {
            return copyFile(source.FullName, dest.FullName, bOverwrite);
        }

        public override bool copyFile(IFile source, IFile dest, bool bOverwrite)
        {
            return copyFile(source.getAbsolutePath(), dest.getAbsolutePath(), bOverwrite);
        }

        public override bool deleteFile(string filePath)
        {
            if (!File.Exists(filePath))
                return false;
            File.Delete(filePath);
            return true;
        }

        public override bool deleteFile(FileInfo file)
        {
            return deleteFile(file.FullName);
        }

        public override bool deleteFile(Uri uri)
        {
            return deleteFile(uri.LocalPath);
        }

        public override bool deleteFile(IFile file)
        {
            return file.delete();
        }

        public override bool moveFile(string sourcePath, string destPath, bool bOverwrite)
        {
            try
            {
                File.Move(sourcePath, destPath, bOverwrite);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override bool moveFile(FileInfo source, FileInfo dest, bool bOverwrite)
        {
            return moveFile(source.FullName, dest.FullName, bOverwrite);
        }

        public override bool moveFile(IFile source, IFile dest, bool bOverwrite)
        {
            return moveFile(source.getAbsolutePath(), dest.getAbsolutePath(), bOverwrite);
        }
        #endregion Files

        #region Network
        public override int checkNetworkStatus()
        {
            return 0;
        }

        public override HttpResult sendHttp(String URL, String sRequest)
        {
            return sendHttp(URL, sRequest, null);
        }

        /// <summary>
        /// POSTs the request to the URL; with an output file the response body is written there.
        /// </summary>
        public override HttpResult sendHttp(String URL, Object oRequest, string outputFile)
        {
            HttpResult result = new HttpResult();
            ++gNumberOfSendHttp;
            try
            {
                using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
                {
                    System.Net.Http.HttpResponseMessage response = client.PostAsync(URL, new System.Net.Http.StringContent(oRequest == null ? "" : oRequest.ToString())).Result;
                    result.statusCode = (int)response.StatusCode;
                    result.statusMessage = response.ReasonPhrase;
                    if (outputFile == null)
                        result.response = response.Content.ReadAsStringAsync().Result;
                    else
                        File.WriteAllBytes(outputFile, response.Content.ReadAsByteArrayAsync().Result);
                }
            }
            catch (Exception e)
            {
                result.httpException = e;
            }
            return result;
        }
        #endregion Network

        #region Device information
        public override bool hasGPS()
        {
            return gps != null;
        }

        public override IGPS getGPS()
        {
            return gps;
        }

        public override bool hasBarcodeReader()
        {
            return barcodeReader != null;
        }

        public override IBarcodeReader getBarcodeReader()
        {
            return barcodeReader;
        }

        public override bool hasCamera()
        {
            return true;
        }

        public override string getManufacturer()
        {
            return "Apple";
        }

        public override string getModel()
        {
            return UIDevice.CurrentDevice.Model;
        }

        public override string getRevision()
        {
            return UIDevice.CurrentDevice.SystemVersion;
        }

        public override string getDeviceID()
        {
            return UIDevice.CurrentDevice.IdentifierForVendor.AsString();
        }

        public override string getIMEI()
        {
            return null;
        }

        public override string getIMSI()
        {
            return null;
        }

        public override string getPushMessagingDeviceToken()
        {
            return Firebase.InstanceID.InstanceId.SharedInstance.Token;
        }

        public override string getEvsanixID()
        {
            return getDeviceID();
        }

        public override int getOSMajorVersion()
        {
            return int.Parse(UIDevice.CurrentDevice.SystemVersion.Split('.')[0]);
        }

        public override int getPlatform()
        {
            return data.ApplicationData.IOS;
        }
        #endregion Device information

        #region overrides
        /// <summary>
        /// A fallback alert shown on the main thread, in place of sound. As on the other devices,
        /// only DEFINITE_BEEP has a fallback.
        /// </summary>
        protected override void playFallback(int fallback)
        {
            if (fallback == DEFINITE_BEEP)
            device.app.runOnMainUIThread(new com.almevan.compatibility.slf4j.Runnable(() => new UIAlertView("Notice!", "Please look for an alert",
                        null, "OK", null).Show(), "playFallback() runnable"));
        }
        #endregion overrides

        /// <summary>
        /// Starts at 0.
        /// </summary>
        private static int iosMajorVersion = 0;

        public void Dispose()
        {
        }

        #region inner classes

        // Photo capture event-argument
        internal class PhotoCapturedEventArgs : EventArgs
        {
            public readonly Uri photoUri;
            public readonly UIImage image;
            public UIImage Picture { get { return image; } }
            public Uri PhotoFileURI { get { return photoUri; } }
            public NSUrl PictureURL { get { return NSUrl.FromFilename(photoUri.LocalPath); } }
            public PhotoCapturedEventArgs(Uri photoUri, UIImage img)
            {
                this.photoUri = photoUri;
                this.image = img;
            }
        }

        // delegate used to detect when photo capture is complete 
        internal class CameraDelegate : UIImagePickerControllerDelegate
        {
            private IOSDevice device;
            private UIImagePickerController cameraUI;
            private String outFilename;

            // this is the constructor that gets called when we do "new CameraDelegate()"
            internal CameraDelegate(IOSDevice device, UIImagePickerController cameraUI, String outFilename)
            {
                this.device = device;
                this.cameraUI = cameraUI;
                this.outFilename = outFilename;
            }

            public override void Canceled(UIImagePickerController picker)
            {
                dismissCamera();
            }

            /// <summary>
            /// Dismissal runs on the UI thread, because the picker callbacks give no promise about
            /// which thread they run on.
            /// </summary>
            private void dismissCamera()
            {
                device.app.runOnUIThread(() => cameraUI.DismissViewController(true, null));
            }

            public override void FinishedPickingMedia(UIImagePickerController picker, NSDictionary info)
            {
                Trace.WriteLine("in FinishedPickingMedia()");
                Trace.WriteLine("picker = " + picker);
                Trace.WriteLine("info = " + info);
                // this event is typical called by the camera app
                UIImage image = null;
                Uri photoUri = null;
                try
                {
                    image = info.ValueForKey(new NSString("UIImagePickerControllerOriginalImage")) as UIImage;
                    if (image != null)
                    {
                        // set image quality
                        NSData jpegData = image.AsJPEG(.9f);

                        // pack it up and save it in AppDir
                        string fileName = outFilename;
                        if (fileName == null)
                        {
                            // With no name given, the file is named from a UTC timestamp with
                            // colons swapped out, so the name is legal on disk.
                            fileName = DateTime.UtcNow.ToString("u").Replace(":", "_") + ".jpg";
                        }
                        string filePath = Path.Combine(device.appDir, fileName);
                        // saveError is not checked, so the event fires even if the write failed.
                        jpegData.Save(filePath, true, out NSError saveError);
                        Foundation.NSUrl url = NSUrl.FromFilename(filePath);

                        photoUri = new Uri(url.ToString());

                        // Fires before dismissal, so handlers run while the picker is still on
                        // screen.
                        device.OnPhotoCaptured(new PhotoCapturedEventArgs(photoUri, image));

                        // get out of our way!
                        dismissCamera();
                    }
                    else
                    {
                        Trace.WriteLine("image is returned null");

                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
            }
        }
        // used for assessing file modification dates
        public enum Comparator { Undefined = 0, LessThan = 1, Equals = 2, GreaterThan = 4 };
        #endregion inner classes
    }
}
