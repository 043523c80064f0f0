using System;
using Math = System.Math;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;

using UIKit;
using Foundation;
using CoreGraphics;

using com.almevan.mobile;
using com.almevan.mobile.ui;
using com.almevan.mobile.data;
using com.almevan.mobile.Views;
using com.almevan.compatibility.java;
using com.almevan.mobile.driver.address.capture;
using com.almevan.mobile.driver.scan.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("SignatureCaptureUITabDocs")]
    public partial class SignatureCaptureUITabDocs : UIViewController, IListListener, ITabContent
    {
        private class DocControllerDelegate : UIDocumentInteractionControllerDelegate
        {
            internal DocControllerDelegate(UIViewController rootController)
            {
            }
        }

        public const String DOCUMENT_SCAN_FILENAME = "ScannedDoc";
        private IApplication app;
        private SignatureCaptureUI tabHost;
        internal Hashtable hDocsViewed;

        public SignatureCaptureUITabDocs(IApplication _app, SignatureCaptureUI _tabHost)
        {
            this.app = _app;
            this.tabHost = _tabHost;
            hDocsViewed = new com.almevan.compatibility.java.Hashtable();
        }

        private void initUI()
        {
            View.BackgroundColor = GuiToolkit.colorWithRGB(GuiToolkit.GRAY_220, GuiToolkit.GRAY_220, GuiToolkit.GRAY_220);

            ApplicationData appData = ApplicationData.sharedApplicationData();
            String[] arrDocTypes = appData.hDocumentTypes.keys();
            var lDocTypes = new List<String>();
            for (int i1 = arrDocTypes.Length-1; i1 >=0; --i1)
                lDocTypes.Add(arrDocTypes[i1]);
            tableView.Source = new ListViewSource(new Vector(lDocTypes), this);
            setDocsViewedChecked();
        }

        public void listItemSelected(int row, Object selectedObject)
        {
            ApplicationData appData = ApplicationData.sharedApplicationData();
            String[] arrDocTypes = appData.hDocumentTypes.keys();
            String docType = arrDocTypes[arrDocTypes.Length - 1 - row];
            String docNameFormat = (String)appData.hDocumentNames.get(docType);
            IOSDevice device = (IOSDevice)ApplicationData.sharedApplicationData().getDevice();
            String docName = device.findNamelessFileName
            (
                GuiToolkit.getStringForNameFormat
                (
                     docNameFormat
                    ,Driver.sharedInstance().getDriverCode()
                    ,Driver.sharedInstance().getDeviceID()
                )
                ,device.getPhotoCapturer().getExtension()
                ,Driver.sharedInstance().getDocumentPath()
            );

            hDocsViewed.put(docType, docName);
            ((SignatureCaptureActivity)app).hDocsViewed = hDocsViewed;

            ConformingImageCaptureActivity activity = new ConformingImageCaptureActivity(app);
            activity.addProperty(ImageCaptureState.KEY_CONFORM_MSG, docType + " " + GuiToolkit.getText(View, Resource.id.alert_conform_msg));
            activity.addProperty("IMAGE_PATH", docName);
            app.startActivityForResult(activity, app.addClosingListener(OnClosingEvent.BUTTON_CONFORM, onPhotoCapturedEvent));

            ImageCaptureActivity.startNewDocumentCapture();

            tabHost.setCurrentTab(ApplicationData.PHOTO_TAB, tabHost.podView, null);
            tabHost.showDocTypeDescription = true;
        }

        public void setDocsViewedChecked()
        {
            UIImage imgChecked = UIImage.FromFile("LaunchIcons/confirmdoc_checked.png");
            UIImage imgUnchecked = UIImage.FromFile("LaunchIcons/confirmdoc_unchecked.png");
            String[] arrDocTypes = ApplicationData.sharedApplicationData().hDocumentTypes.keys();

            for (int i = 0; i < tableView.NumberOfSections(); i++)
            {
                String docType = arrDocTypes[arrDocTypes.Length - 1 - i];
                UITableViewCell cell = tableView.CellAt(NSIndexPath.FromRowSection(0, i));
                if (cell == null)
                    continue;
                if (hDocsViewed.get(docType) != null)
                {
                    cell.ImageView.Image = imgChecked;
                }
                else
                {
                    cell.ImageView.Image = imgUnchecked;
                }
            }
        }

        public override void DidReceiveMemoryWarning()
        {
            // Releases the view if it doesn't have a superview.
            base.DidReceiveMemoryWarning();
        }

        [Outlet]
        UITableView tableView { get; set; }

        [Outlet]
        [GeneratedCode("iOS Designer", "1.0")]
        UIButton btnScan { get; set; }

        void ReleaseDesignerOutlets()
        {
        }

        void startDocumentScan()
        {
            ApplicationData appData = ApplicationData.sharedApplicationData();
            IOSDevice device = (IOSDevice)this.app.getDevice();
            IFileManager fileManager = device.getFileManager();
            Driver driver = Driver.sharedInstance();
            // clear any cached images here
            ImageCaptureActivity.lastAddressBookRecordWhilePhotoWasBeingTaken = null;
            ImageCaptureActivity.imagesCaptured = new Vector();

            Vector documentResults;
            int i;
            String itemFilename;
            String itemFile;
            device.onPhotoClosedEventListener = app.addClosingListener(OnClosingEvent.BUTTON_PHOTO, (Object a, EventArgs b) =>
            {
                app.removeClosingListener(OnClosingEvent.BUTTON_PHOTO, device.onPhotoClosedEventListener);
                IFile photoFile = appData.lastPhotoFile;
                bool bConformed = ApplicationData.PostOperation.PHOTO_CONFIRM == appData.photoConfirmCode;
                device.onPhotoCaptured(appData.photoURI);
                if (bConformed)
                {
                    String[] arrDocTypes = appData.hDocumentTypes.keys();
                    int section = (int)tableView.IndexPathForSelectedRow.Section;
                    String docType = arrDocTypes[arrDocTypes.Length - 1 - section];
                    hDocsViewed.put(docType, photoFile.getName());
                    ((SignatureCaptureActivity)app).hDocsViewed = hDocsViewed;
                    listItemSelected(section, docType);
                    ThreadPool.queueJob(this, new DoubleDispatch(new ButtonListener(data =>
                    {
                        ApplicationData.sharedApplicationData().deleteImagesWithPrefix(DOCUMENT_SCAN_FILENAME);
                    }), true), appData.lastPhotoURI, true);
                }
            });
            if (ApplicationData.PHOTO_SOURCE_NONE != appData.getCurrentPhotoSource())
            {
                if (!appData.alwaysOpenCameraOnDocumentScan
                        && !appData.forceScanForAllDocTypes
                        && appData.scannedDocumentSupported
                        && ApplicationData.SCAN_EXCLUDE_NO != appData.scanExcludeType)
                {
                    //Check which documents the customer owns
                    documentResults = new Vector();

                    for (i = 0; i < appData.vDocsToCapture.size(); i++)
                    {
                        itemFilename = GuiToolkit.getStringForNameFormat
                        (
                            (String)appData.hDocumentNames.get(appData.vDocsToCapture.get(i).ToString())
                            ,driver.getDriverCode()
                            ,driver.getDeviceID()
                        );
                        itemFile = device.findNamelessFileName(itemFilename, device.getPhotoCapturer().getExtension(), driver.getDocumentPath());
                        if (itemFile != null)
                            documentResults.addElement(itemFile);
                    }

                    bool bNoPhoto = documentResults.size() == 0;
                    bool bExcludeChecked = ApplicationData.SCAN_EXCLUDE_CHECKED == appData.scanExcludeType;
                    if (bNoPhoto || !bExcludeChecked)
                        documentResults.addElement(null);


                    if (bNoPhoto)
                    {
                        bool bDocNotRequiredAvailable = ApplicationData.SCAN_EXCLUDE_NONE == appData.scanExcludeType || appData.forceDocNotRequired;
                        ScanPieceOrDocumentDialog scanDialog = new ScanPieceOrDocumentDialog(app, ScanPieceOrDocumentDialog.DOCUMENT_SCAN_ONLY);
                        scanDialog.setDialogTitle(GuiToolkit.getText(app.getCurrentView(), bDocNotRequiredAvailable ? Resource.id.dlg_select_document : Resource.id.dlg_missing_document));
                        scanDialog.setDialogMessage(GuiToolkit.getText(app.getCurrentView(), Resource.id.dlg_add_document));
                        scanDialog.setAllowDescriptionField(false);
                        scanDialog.setRequireDescriptionField(false);
                        scanDialog.setDocumentScanBtnVisibility(true);
                        if (bDocNotRequiredAvailable)
                            scanDialog.addButton(GuiToolkit.getText(app.getCurrentView(), Resource.id.btn_doc_not_required), new ScannedDialogButtonListener(this, appData, fileManager, ScannedDialogButtonListener.DOC_NOT_REQUIRED, scanDialog, ApplicationData.IMAGE_TO_DISPLAY));
                        scanDialog.show();
                    }
                    else
                    {
                        float maxHeight = app.getResources().getDimension(Resource.dimen.signature_capture_scan_list_max_height);
                        View listView = ScanDocTypeListButton.buildList
                        (
                            ScanDocTypeListButton.OTHER_SELECTION_CLOSE_DIALOG
                            ,documentResults
                            ,((Vector)null)
                            ,appData.vDocumentDescriptions
                            ,false
                            ,appData.scanExcludeType
                            ,false
                            ,this
                            ,new ScannedDialogButtonListener
                             (
                                this
                                ,appData
                                ,fileManager
                                , ScannedDialogButtonListener.ALREADY_SCANNED
                                , null
                                , ApplicationData.IMAGE_TO_DISPLAY
                            )
                            ,new ScanDocTypeOptionsMessageListener()
                            ,Color.FromArgb(ApplicationData.GRAY_220, ApplicationData.GRAY_220, ApplicationData.GRAY_220)
                            , Color.FromArgb(ApplicationData.LIGHT_GRAY, ApplicationData.LIGHT_GRAY, ApplicationData.LIGHT_GRAY)
                            ,0,0,true
                        );

                        //Calculate the height needed for the scan dialog
                        int dialogHeight = 590;
                        if (ApplicationData.SCAN_EXCLUDE_NO != appData.scanExcludeType)
                            dialogHeight = 480;
                        if (ApplicationData.SCAN_EXCLUDE_NONE == appData.scanExcludeType)
                            maxHeight = 400;

                        maxHeight = Math.Min(maxHeight, listView.getHeightForListHeader() + listView.getHeightForListBody());

                        float fPadding = app.getResources().getDimension(Resource.dimen.normal_information_margin);
                        float fListFinalWidth = app.getResources().getDimension(Resource.dimen.scan_dialog_margin);
                        ScanPieceOrDocumentDialog scanDialog = new ScanPieceOrDocumentDialog(app, ScanPieceOrDocumentDialog.DOCUMENT_SCAN_ONLY);
                        scanDialog.setDialogTitle(GuiToolkit.getText(app.getCurrentView(), Resource.id.dlg_scan_already_owned_warning));
                        scanDialog.setDialogMessage(GuiToolkit.getText(app.getCurrentView(), Resource.id.dlg_scan_already_owned_message));
                        scanDialog.setAllowDescriptionField(false);
                        scanDialog.setRequireDescriptionField(false);
                        scanDialog.setDocumentScanBtnVisibility(true);
                        scanDialog.addList(listView, (fListFinalWidth * 0.85f), maxHeight, 2f);
                        scanDialog.show();
                        scanDialog.setDialogMessageMaxLines(10);
                        scanDialog.resizeDialog((int)(fListFinalWidth * 0.9f), dialogHeight);
                    }
                }
                else
                {
                    ConformingImageCaptureActivity activity = new ConformingImageCaptureActivity(app);
                    app.startActivityForResult(activity, app.addClosingListener(OnClosingEvent.BUTTON_CONFORM, onPhotoCapturedEvent));
                }
            }
            else
            {
                if (ApplicationData.SIGNATURE_SOURCE_NONE != appData.getCurrentSignatureSource())
                {
                    appData.clearUserEnteredInfo();
                    appData.setTransientDataByUser(true);
                    ApplicationActivity activity = appData.createActivityForContainer(app.getApp());
                    app.getApp().startActivityForResult(activity, app.addClosingListener(OnClosingEvent.BUTTON_CONFIRM, onPhotoCapturedEvent));
                }
            }
        }
    }
}
