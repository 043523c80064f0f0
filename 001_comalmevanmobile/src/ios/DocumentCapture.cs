using System;
using System.IO;
using UIKit;

using com.almevan.compatibility.java;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.driver.address.capture
{
    /// <summary>
    /// A screen another starts for its result, with its properties.
    /// </summary>
    public class ApplicationActivity
    {
        protected IApplication app;
        public Hashtable hProperties = new Hashtable();

        public ApplicationActivity(IApplication app)
        {
            this.app = app;
        }

        public void addProperty(String key, Object value)
        {
            hProperties.put(key, value);
        }
    }

    /// <summary>
    /// Takes a photo (of a document), to the file of its IMAGE_PATH property when it has one.
    /// </summary>
    public class ConformingImageCaptureActivity : ApplicationActivity
    {
        public ConformingImageCaptureActivity(IApplication app) : base(app)
        {
        }
    }

    public static class ImageCaptureState
    {
        /// <summary>
        /// The message that asks the driver to confirm the photo.
        /// </summary>
        public const String KEY_CONFORM_MSG = "conformMessage";
    }

    /// <summary>
    /// The photo capture the screens start: the activity started for its result is taken by the
    /// device's camera; its listener hears of the photo, which ApplicationData keeps as the last.
    /// </summary>
    public static class ImageCaptureActivity
    {
        public static Object lastAddressBookRecordWhilePhotoWasBeingTaken;
        public static Vector imagesCaptured = new Vector();
        internal static ApplicationActivity activity;
        internal static EventHandler listener;
        private static EventHandler<ios.IOSDevice.PhotoCapturedEventArgs> captured;

        public static void startNewDocumentCapture()
        {
            IApplication app = ApplicationData.app;
            ios.IOSDevice device = (ios.IOSDevice)app.getDevice();
            // a capture cancelled before its photo hears no later one
            device.PhotoCaptured -= captured;
            captured = (sender, e) =>
            {
                device.PhotoCaptured -= captured;
                ApplicationData appData = app.getData();
                appData.lastPhotoURI = e.photoUri;
                appData.photoURI = e.photoUri;
                appData.lastPhotoFile = new FileWrapper(e.photoUri.LocalPath);
                imagesCaptured.addElement(e.image);
                listener(activity, EventArgs.Empty);
            };
            device.PhotoCaptured += captured;
            device.capturePhoto(ios.StateMachineIOS.viewControllerOf(app.getCurrentState()), (String)activity.hProperties.get("IMAGE_PATH"));
        }
    }

    /// <summary>
    /// The screen that keeps the documents viewed, by type.
    /// </summary>
    public interface SignatureCaptureActivity
    {
        Hashtable hDocsViewed { get; set; }
    }

    /// <summary>
    /// The buttons a capture screen closes with.
    /// </summary>
    public static class OnClosingEvent
    {
        public const int BUTTON_CONFORM = 1;
        public const int BUTTON_PHOTO = 2;
        public const int BUTTON_CONFIRM = 3;
    }
}

namespace com.almevan.mobile.driver.scan.data
{
    /// <summary>
    /// The driver of the session: code, device, and where the documents go.
    /// </summary>
    public class Driver
    {
        public static Driver sharedInstance()
        {
            return new Driver();
        }

        public String getDriverCode()
        {
            return ApplicationData.app.getData().DriverCode;
        }

        public String getDeviceID()
        {
            return ApplicationData.app.getDevice().getDeviceID();
        }

        public String getDocumentPath()
        {
            return Path.Combine(ApplicationData.app.getDevice().getDataDir(), "documents");
        }
    }

    /// <summary>
    /// The files of the device.
    /// </summary>
    public interface IFileManager
    {
    }

    public class FileManager : IFileManager
    {
    }

    /// <summary>
    /// A dialog to scan a piece or document: its title, message and buttons.
    /// </summary>
    public class ScanPieceOrDocumentDialog
    {
        public const int DOCUMENT_SCAN_ONLY = 1;

        private IApplication app;
        private String title;
        private String message;
        private ButtonSpec button = ButtonSpec.Ok.NoOp;

        public ScanPieceOrDocumentDialog(IApplication app, int mode)
        {
            this.app = app;
        }

        public void setDialogTitle(String title) { this.title = title; }
        public void setDialogMessage(String message) { this.message = message; }
        public void setAllowDescriptionField(bool bAllow) { }
        public void setRequireDescriptionField(bool bRequire) { }
        public void setDocumentScanBtnVisibility(bool bVisible) { }
        public void setDialogMessageMaxLines(int lines) { }
        public void resizeDialog(int width, int height) { }
        public void addList(View list, float width, float height, float padding) { message += "\n" + list; }

        public void addButton(String text, ScannedDialogButtonListener listener)
        {
            button = new ButtonSpec(text, data => listener.onButtonPressed());
        }

        public void show()
        {
            app.showDialog(ApplicationData.DIALOG_LIST, title, message, button, ButtonSpec.Cancel.NoOp);
        }
    }

    /// <summary>
    /// A button of the scan dialog: a document not required goes without one, one scanned already
    /// is kept.
    /// </summary>
    public class ScannedDialogButtonListener
    {
        public const int DOC_NOT_REQUIRED = 1;
        public const int ALREADY_SCANNED = 2;

        private int kind;

        public ScannedDialogButtonListener(Object ui, ApplicationData appData, IFileManager fileManager, int kind, ScanPieceOrDocumentDialog dialog, int imageToDisplay)
        {
            this.kind = kind;
        }

        public void onButtonPressed()
        {
            if (kind == DOC_NOT_REQUIRED)
                ApplicationData.app.getData().forceDocNotRequired = true;
        }
    }

    public class ScanDocTypeOptionsMessageListener
    {
    }

    /// <summary>
    /// A list of the documents scanned already.
    /// </summary>
    public class View : UIView
    {
        internal Vector vDocuments;

        public int getHeightForListHeader()
        {
            return 44;
        }

        public int getHeightForListBody()
        {
            return 44 * vDocuments.size();
        }

        public override String ToString()
        {
            return String.Join("\n", vDocuments);
        }
    }

    public static class ScanDocTypeListButton
    {
        public const int OTHER_SELECTION_CLOSE_DIALOG = 1;

        public static View buildList(int otherSelection, Vector vDocuments, Vector vSelected, Vector vDescriptions, bool bMultiple, int scanExcludeType, bool bShowDescription, Object ui, ScannedDialogButtonListener listener, ScanDocTypeOptionsMessageListener messageListener, System.Drawing.Color background, System.Drawing.Color border, int x, int y, bool bRounded)
        {
            View list = new View();
            list.vDocuments = new Vector();
            foreach (Object document in vDocuments)
                if (document != null)
                    list.vDocuments.addElement(document);
            return list;
        }
    }

    /// <summary>
    /// Runs jobs on worker threads.
    /// </summary>
    public static class ThreadPool
    {
        public static void queueJob(Object owner, DoubleDispatch job, Object data, bool bBackground)
        {
            new System.Threading.Thread(() => job.run(data)) { IsBackground = bBackground }.Start();
        }
    }

    public class DoubleDispatch
    {
        private ButtonListener listener;

        public DoubleDispatch(ButtonListener listener, bool bOnce)
        {
            this.listener = listener;
        }

        public void run(Object data)
        {
            listener(data);
        }
    }
}
