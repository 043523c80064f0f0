using System;
using System.CodeDom.Compiler;
using Foundation;

using com.almevan.mobile.ios.device;
using com.almevan.mobile.data;
using com.almevan.compatibility.java;
using com.almevan.mobile.ios.barcode;
using UIKit;
using CoreGraphics;

namespace com.almevan.mobile.ios.ui
{
    [Register("PodUI")]
    public class PodUI : NavBarBarcodeAndPhotoState
    {
        private PodHandler dataHandler = null;

        #region Outlets

        [Outlet]
        UINavigationBar navBar { get; set; }

        [Outlet]
        UIScrollView scrollView { get; set; }

        [Outlet]
        UIButton btnSigCapture { get; set; }

        [Outlet]
        UIButton btnPhoto { get; set; }

        [Outlet]
        UIButton btnEnter { get; set; }

        [Outlet]
        UIButton btnScan { get; set; }

        [Outlet]
        UIButton btnJobs { get; set; }

        [Outlet]
        UITextField tfPodDateTime { get; set; }

        [Outlet]
        UITextField tfPodPieces { get; set; }

        [Outlet]
        UITextField tfPodWeight { get; set; }

        [Outlet]
        UITextField tfPodWaitTime { get; set; }

        [Outlet]
        EcChoiceBox cbWeightNumPieces { get; set; }

        [Outlet]
        SignaturePad signaturePad { get; set; }

        [Outlet]
        [GeneratedCode("iOS Designer", "1.0")]
        EcComboBox cbPodName { get; set; }

        #endregion

        #region Com.Almevan.DormeVex.UI.ListState Methods

        public override void initState(IApplication app, int stateID, Object stateConfig)
        {
            base.initState(app, stateID, stateConfig);
        }

        public override void enterState(Object stateInput)
        {
            dataHandler.setStateInput(stateInput);
            if (viewLoaded)
            {
                startListeningForPhotoData(IOSDevice.PHOTO_CAPTURED, new EventHandler<IOSDevice.PhotoCapturedEventArgs>(onPhotoCapturedEvent));
                repositionScanAndJobsButtons();
                if (stateInput == null)
                    SimpleTextData.setText(tfPodDateTime, dataHandler.getDateAndTime());
                SimpleTextData.setText(tfPodPieces, (String)dataHandler.getElement(PodHandler.DATA_PIECES_DELIVERED));
                SimpleTextData.setText(tfPodWeight, (String)dataHandler.getElement(PodHandler.DATA_WEIGHT_DELIVERED));
                SimpleTextData.setText(tfPodWaitTime, (String)dataHandler.getElement(PodHandler.DATA_WAIT_TIME));
                cbWeightNumPieces.setText((String)dataHandler.getElement(PodHandler.DATA_LABEL_WEIGHT_DELIVERED));
                cbWeightNumPieces.setIndex(dataHandler.getWeightNumPiecesIndex());
                scrollView.ContentSize = new CGSize(UIScreen.MainScreen.Bounds.Size.Width, 1060.0f);
                scrollView.Bounces = true;
                scrollView.SetContentOffset(new CGPoint(0, 0), false);
                cbPodName.setList(dataHandler.getButtonData(PodHandler.DATA_POD_NAME));
                cbPodName.setIndex(0);
                signaturePad.LoadImagePath((String)dataHandler.getElement(PodHandler.DATA_FILE_PATH));
                signaturePad.SetLineWidth(dataHandler.getLineWidth());
                cbPodName.enable(true);
                btnPhoto.Enabled = true;
                if (((ScannerBuildInfo)app.getComponent(IConfiguration.CONFIG_SCANNER_BUILD_INFO)).isScannerDevice())
                    btnScan.Hidden = false;
                else
                    btnScan.Hidden = true;
                if ((bool)dataHandler.getElement(PodHandler.DATA_POD_ACTIVE))
                {
                    btnJobs.SetTitle((String)dataHandler.getElement(PodHandler.DATA_POD_JOB_TEXT), UIControlState.Normal);
                    tfPodDateTime.Enabled = true;
                    tfPodPieces.Enabled = true;
                    tfPodWeight.Enabled = true;
                    tfPodWaitTime.Enabled = true;
                    cbWeightNumPieces.enable(true);
                    btnEnter.Enabled = true;
                    btnSigCapture.Enabled = true;
                }
                else
                {
                    btnJobs.SetTitle((String)dataHandler.getElement(PodHandler.DATA_POD_NO_JOB_MESSAGE), UIControlState.Normal);
                    tfPodDateTime.Enabled = false;
                    tfPodPieces.Enabled = false;
                    tfPodWeight.Enabled = false;
                    tfPodWaitTime.Enabled = false;
                    cbWeightNumPieces.enable(false);
                    btnEnter.Enabled = false;
                    if ("1".Equals((String)dataHandler.getElement(PodHandler.DATA_SIG_REQUIRED)))
                        btnSigCapture.Enabled = true;
                    else
                        btnSigCapture.Enabled = false;
                    for (int i = 0; i < cbPodName.buttons.Count; i++)
                    {
                        if (((String)dataHandler.getElement(PodHandler.DATA_POD_NAME_TEXT)).Equals(cbPodName.buttons[i]))
                        {
                            cbPodName.setIndex(i);
                        }
                        else if (((String)dataHandler.getElement(PodHandler.DATA_POD_NAME_TEXT)).Equals(cbPodName.buttons[i] + " - sig"))
                        {
                            if (dataHandler.isPodSigningMissing())
                            {
                                String signedName = ((String)dataHandler.getElement(PodHandler.DATA_POD_NAME_TEXT));
                                cbPodName.buttons[i] = signedName;
                                cbPodName.setIndex(i);
                            }
                        }
                    }
                }
                dataHandler.onPodWaitTimeChanged(null);
                display((Vector)dataHandler.getElement(PodHandler.DATA_PIECES_PHOTOS), 0, scrollView);
                btnPhoto.Hidden = false;
            }
        }

        public override void deinitState()
        {
            stopListeningForPhotoData();
            stopListeningForOrientationChange();
        }

        #endregion

        #region Com.Almevan.DormeVex.UI.Interface Methods

        protected override void createDataHandler()
        {
            dataHandler = new PodHandler(this);
        }

        protected override void initUI()
        {
            cbWeightNumPieces.initUI(null);
            String[] list = new String[] { "Weight (kg)", "# of Pieces" };
            cbWeightNumPieces.refreshButtonList(list);
            cbWeightNumPieces.setIndex(0);
            cbPodName.initUI();
            cbPodName.TitleColor = UIColor.Blue;
            cbPodName.ReleaseGroup = null;
            cbPodName.TitleLabel.TextAlignment = UITextAlignment.Left;
            cbPodName.ListViewTouchCloses = false;

            String[] test = new String[] { "Sam Example",
                                            "Pat Q",
                                            "Lee R",
                                            "..."};
            cbPodName.refreshButtonList(test);
            cbPodName.setIndex(0);
            repositionScanAndJobsButtons();

            // The pad shows the signature given on the signature capture screen, which Sign opens
            // for this screen; Photo takes a photo, Enter stores the POD.
            signaturePad.init();
            signaturePad.setReadOnly(true);
            btnSigCapture.TouchUpInside += (sender, e) =>
            {
                dataHandler.keepFields(cbPodName.Text, tfPodPieces.Text, tfPodWeight.Text, tfPodWaitTime.Text);
                transitionToNewState(StateMachine.SIGNATURE_CAPTURE_STATE, StateMachine.POD_STATE);
            };
            btnPhoto.TouchUpInside += (sender, e) => ((IOSDevice)app.getDevice()).startNewPhotoCapture(false);
            btnEnter.TouchUpInside += (sender, e) => dataHandler.enter(cbPodName.Text, tfPodDateTime.Text, tfPodPieces.Text, tfPodWeight.Text, tfPodWaitTime.Text);
        }

        protected override void showUI(bool bSetVisible)
        {
            if (bSetVisible)
            {
                repositionScanAndJobsButtons();
                dataHandler.getPodData();
            }
            btnScan.Hidden = !bSetVisible;
            scrollView.Hidden = !bSetVisible;
            btnPhoto.Hidden = !bSetVisible;
        }

        protected void repositionScanAndJobsButtons()
        {
            try
            {
                CGRect bounds = UIScreen.MainScreen.Bounds;
                nfloat barcodeButtonX = bounds.Right - 120;
                nfloat barcodeButtonY = 10.0f;
                nfloat barcodeButtonWidth = 110.0f;
                nfloat barcodeButtonHeight = 24.0f;
                btnScan.Frame = new CGRect(barcodeButtonX, barcodeButtonY, barcodeButtonWidth, barcodeButtonHeight);
                btnJobs.Frame = new CGRect(0.0f, 0.0f, bounds.Right, 22.0f);
            }
            catch (Exception e)
            {
                Belrivik.Debug.Logger.LogEvent(this.ToString(), Belrivik.Debug.Logger.Level.Error, "cannot reposition scan and jobs buttons: " + e.Message);
            }
        }

        protected override void backButtonPressed()
        {
        }

        #endregion

        #region Com.Almevan.DormeVex.UI.NavBarBarcodeAndPhotoState

        public override void onReadBarcode(string barcodeData)
        {
            tfPodPieces.Text = barcodeData;
            tfPodWeight.BecomeFirstResponder();
        }

        internal void onPhotoCapturedEvent(object sender, IOSDevice.PhotoCapturedEventArgs e)
        {
            // Store photo in Vector list
            dataHandler.storePhotoInList(e.image);
            redisplayFirstPhoto(scrollView);
        }

        public override void removePhoto(Uri photoURI)
        {
            dataHandler.removePhoto(photoURI, true);
        }

        /// <summary>
        /// The photos go under the signature.
        /// </summary>
        public override int getFirstPhotoY()
        {
            return (int)signaturePad.Frame.Bottom + 10;
        }

        #endregion

        #region iOS.UIViewController

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            startListeningForOrientationChange(orientationChanged);
        }

        internal override void orientationChanged(NSNotification notification)
        {
            repositionScanAndJobsButtons();
        }

        #endregion

        #region Custom Methods

        private bool viewLoaded
        {
            get { return View != null; }
        }

        private EventHandler<IOSDevice.PhotoCapturedEventArgs> photoDataHandler;

        /// <summary>
        /// The photos the device takes come to the handler from each entry until the screen is
        /// left (deinitState), as when the driver signs and comes back.
        /// </summary>
        private void startListeningForPhotoData(String notification, EventHandler<IOSDevice.PhotoCapturedEventArgs> handler)
        {
            photoDataHandler = handler;
            ((IOSDevice)app.getDevice()).PhotoCaptured += handler;
        }

        private void stopListeningForPhotoData()
        {
            ((IOSDevice)app.getDevice()).PhotoCaptured -= photoDataHandler;
        }

        private void startListeningForOrientationChange(Action<NSNotification> handler)
        {
            orientationNotification = UIDevice.Notifications.ObserveOrientationDidChange((sender, args) => handler(args.Notification));
        }

        private void stopListeningForOrientationChange()
        {
            orientationNotification.Dispose();
        }

        /// <summary>
        /// The photos from the index given, one under the other below the signature; a photo's
        /// delete button takes it off the POD.
        /// </summary>
        private void display(Vector vImages, int first, UIScrollView sv)
        {
            foreach (UIView view in sv.Subviews)
                if (view is DeletableImageView)
                    view.RemoveFromSuperview();
            nfloat y = getFirstPhotoY();
            for (int i = first; i < vImages.size(); i++)
            {
                Uri uri = (Uri)((Vector)dataHandler.photoURIs).elementAt(i);
                UIImageView imageView = new DeletableImageView((UIImage)vImages.elementAt(i), uri, data =>
                {
                    removePhoto(uri);
                    redisplayFirstPhoto(sv);
                });
                imageView.Frame = new CGRect(10, y, 120, 90);
                sv.AddSubview(imageView);
                y += 100;
            }
        }

        private void redisplayFirstPhoto(UIScrollView sv)
        {
            display((Vector)dataHandler.getElement(PodHandler.DATA_PIECES_PHOTOS), 0, sv);
        }

        private void ReleaseDesignerOutlets()
        {
            if (navBar != null)
            {
                navBar.Dispose();
                navBar = null;
            }

            if (scrollView != null)
            {
                scrollView.Dispose();
                scrollView = null;
            }

            if (btnSigCapture != null)
            {
                btnSigCapture.Dispose();
                btnSigCapture = null;
            }

            if (btnPhoto != null)
            {
                btnPhoto.Dispose();
                btnPhoto = null;
            }

            if (btnEnter != null)
            {
                btnEnter.Dispose();
                btnEnter = null;
            }

            if (btnScan != null)
            {
                btnScan.Dispose();
                btnScan = null;
            }

            if (btnJobs != null)
            {
                btnJobs.Dispose();
                btnJobs = null;
            }

            if (tfPodDateTime != null)
            {
                tfPodDateTime.Dispose();
                tfPodDateTime = null;
            }

            if (tfPodPieces != null)
            {
                tfPodPieces.Dispose();
                tfPodPieces = null;
            }

            if (tfPodWeight != null)
            {
                tfPodWeight.Dispose();
                tfPodWeight = null;
            }

            if (tfPodWaitTime != null)
            {
                tfPodWaitTime.Dispose();
                tfPodWaitTime = null;
            }

            if (cbWeightNumPieces != null)
            {
                cbWeightNumPieces.Dispose();
                cbWeightNumPieces = null;
            }

            if (signaturePad != null)
            {
                signaturePad.Dispose();
                signaturePad = null;
            }

            if (cbPodName != null)
            {
                cbPodName.Dispose();
                cbPodName = null;
            }
        }

        #endregion
    }
}
