/*
 * Declares the platform-neutral device contract: data, sound, doc and photo locations; copy, move
 * and delete helpers; network status and HTTP posts; GPS, barcode reader and camera; sound
 * playback; and hardware identity queries. Each is left abstract for a platform subclass such as
 * the iOS device. The constructor keeps the application, which the explicit IDevice.app property
 * returns. initDevice and deinitDevice are empty hooks that a subclass overrides for setup and
 * teardown.
 */
using System;
using System.IO;

using com.almevan.mobile;
using com.almevan.mobile.data;

namespace com.almevan.mobile
{
    public abstract class Device : IDevice
    {
        /// <summary>
        /// One static slot shared by every subclass. The iOS device stores itself here in its
        /// constructor, so the slot holds the device built most recently.
        /// </summary>
        protected static IDevice device = null;
        protected IApplication app;

        protected Device (IApplication app)
        {
            this.app = app;
        }

        /// <summary>
        /// Explicit interface implementation: outside code reaches app only through an IDevice
        /// reference, while subclasses use the protected field directly.
        /// </summary>
        IApplication IDevice.app
        {
            get { return app; }
        }
        /// <summary>
        /// Fallback sound value that makes the device beep when a sound file cannot be played.
        /// </summary>
        public const int DEFINITE_BEEP = 1;

        public virtual void initDevice() { }
        public virtual void deinitDevice() { }

        public abstract string getDataDir();
        public abstract IFile getSoundsDir();
        public abstract IFile getDocsDir(bool bUsePublicDirectory);
        public abstract IFile getPhotoDir();
        public abstract string getFilePath(string fileName);
        public abstract char getDirectorySeparatorChar();
        public abstract bool copyFile(string sourcePath, string destPath, bool bOverwrite);
        public abstract bool copyFile(System.IO.FileInfo source, System.IO.FileInfo dest, bool bOverwrite);
        public abstract bool copyFile(IFile source, IFile dest, bool bOverwrite);
        public abstract bool deleteFile(string filePath);
        public abstract bool deleteFile(System.IO.FileInfo file);
        public abstract bool deleteFile(System.Uri uri);
        public abstract bool deleteFile(IFile file);
        public abstract bool moveFile(string sourcePath, string destPath, bool bOverwrite);
        public abstract bool moveFile(System.IO.FileInfo source, System.IO.FileInfo dest, bool bOverwrite);
        public abstract bool moveFile(IFile source, IFile dest, bool bOverwrite);

        public abstract int checkNetworkStatus();
        // returns ResultCode and HTTP response body
        public abstract HttpResult sendHttp(String URL, String sRequest);
        // returns ResultCode and HTTP response body
        public abstract HttpResult sendHttp(String URL, Object oRequest, string outputFile);

        public abstract bool hasGPS();
        public abstract IGPS getGPS();

        public abstract void createBarcodeReader();
        public abstract Boolean hasBarcodeReader();
        public abstract IBarcodeReader getBarcodeReader();

        public abstract Boolean hasCamera();

        /// <summary>
        /// fallback names the alert to use when the sound file cannot be played; DEFINITE_BEEP is
        /// the only such value declared here.
        /// </summary>
        public abstract void playSound(String soundFilename, int fallback);

        public abstract String getManufacturer();
        public abstract String getModel();
        public abstract String getRevision();
        public abstract String getDeviceID(); // UUID
        public abstract String getIMEI(); // international mobile equipment identity
        public abstract String getIMSI(); // international mobile subscriber identity
        public abstract String getPushMessagingDeviceToken();
        public abstract String getEvsanixID();
        public abstract int getOSMajorVersion();

        public abstract int getPlatform();
    }
}
