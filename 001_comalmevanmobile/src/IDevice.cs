/*
 * Contract for the platform layer the app runs on. It covers setup and teardown, data, sound,
 * document and photo directories, file copy, delete and move, network status and HTTP sending,
 * GPS, barcode reader, camera, sound playback, and hardware and OS identity. Directories come back
 * either as a path string or as IFile objects. Each copy, delete and move overload returns a bool,
 * and the overloads take paths, FileInfo, IFile or, for delete only, a Uri. The app property links
 * the device back to the IApplication it serves.
 */
using System;
using System.IO;
using com.almevan.mobile.data;

namespace com.almevan.mobile
{
	public interface IDevice
	{
        void initDevice();
        void deinitDevice();

        // Files and directories
        String getDataDir();
        IFile getSoundsDir();
        IFile getDocsDir(bool bUsePublicDirectory);
        IFile getPhotoDir();
        String getFilePath(String fileName);
        Char getDirectorySeparatorChar();
        bool copyFile(String sourcePath, String destPath, bool bOverwrite);
        bool copyFile(FileInfo source, FileInfo dest, bool bOverwrite);
        bool copyFile(IFile source, IFile dest, bool bOverwrite);
        bool deleteFile(String filePath);
        bool deleteFile(FileInfo file);
        bool deleteFile(Uri uri);
        bool deleteFile(IFile file);
        bool moveFile(String sourcePath, String destPath, bool bOverwrite);
        bool moveFile(FileInfo source, FileInfo dest, bool bOverwrite);
        bool moveFile(IFile source, IFile dest, bool bOverwrite);

        // Network
        int checkNetworkStatus();
        /// <summary>
        /// Two HTTP forms are offered: a string request sent to a URL, or an object request sent
        /// with a path naming an output file; each returns an HttpResult.
        /// </summary>
        HttpResult sendHttp(String URL, String sRequest);
        HttpResult sendHttp(String URL, Object oRequest, String outputFile);

        // GPS
        bool hasGPS();
        IGPS getGPS();

        // Barcode reader
        void createBarcodeReader();
        bool hasBarcodeReader();
        IBarcodeReader getBarcodeReader();

        bool hasCamera();
        void playSound(String soundFilename, int fallback);

        // Device information
        String getManufacturer();
        String getModel();
        String getRevision();
        String getDeviceID();
        String getIMEI();
        String getIMSI();
        String getPushMessagingDeviceToken();
        String getEvsanixID();
        int getOSMajorVersion();
        int getPlatform();
        /// <summary>
        /// The application the device serves.
        /// </summary>
        IApplication app { get; }
	}
}
