using com.almevan.servicesapi.messages;
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.application;
using com.almevan.mobile.ui;
using System.Collections.Generic;
using UIKit;

namespace com.almevan.mobile.data
{
    public class AdHocPuDlHandler : DataHandler
    {
        public ITabController tabController;
        public ITextField tfPiece;
        public ITextField tfPodName;
        public IChoiceBox cbScanned;
        public ISignaturePad signaturePad;
        bool bDeclinedToSign;

        public virtual void processPickup(bool bFromScanner, Uri photoURI)          // pickup
        {
            if(Log.DEBUG) { Log.write("Entering AdHocPuDlHandler.processPickup(" + bFromScanner + ", URI: " + photoURI + ")"); }
            tfPiece.setText(BrightpointStrings.translate(2304));
			
            string title = TextProvider.getText(TextProvider.ADHOC_PU_DL_PROMPT);
            if(bFromScanner) title = title + "^" + TextProvider.getText38Alpha(ApiConstants.CODE_PIECE_454) + ":  " + tfPiece.getText();
            if(Log.DEBUG) { Log.write("prompt OK - recording pickup for AdHoc"); }

            // Compressed jpeg image sizes will (slightly) vary depending on the
            // details of which camera firmware version takes the photo so there
            // isn't much reliance on the size to determine whether or not image
            // data has been provided - but it is used to determine if image data
            // has NOT been provided.  When no image has been taken, the page sets
            // a size of 50 to foil the autograsp feature (the more critical con-
            // dition is whether or not photoURI is null).
            BrightpointHandler outer = (BrightpointHandler)handler;
            if(photoURI == null || Photo.takePhotoByteArrayAsyncLength == 50)
            {
                getUI().show1OptionYesNoNotice(AdHocPuDlInputState.ADHOC_PU_DL_INPUT, TextProvider.getText(3004), new BrightpointHandler<string>((promptResult) =>{
                    if(promptResult == TextProvider.OK)
                        outer.handle(null);
                    else
                        DataHandler.ignoreAction();
                }));	// "You have not taken a photo. ^ Recorded this Pickup without one?"
            }
            else
                outer.handle(null);
        }
		
        public virtual void processDelivery(Date podDateTime, bool bFromScanner, Uri photoURI)		// delivery
        {
            tfPiece.setText(BrightpointStrings.translate(2305));
			
            var podName = tfPodName.getText().Trim();
            // Whitespace-only names are treated as no name, so no name line is added to the prompt
            // title.
            if(podName != null && podName.Length == 0) podName = null;
			
            if(Log.DEBUG) { Log.write("AdHocPuDlHandler.processDelivery: dc = " + DataAccessor.instance().getDriverCode()); }
			
            // The customer is queried only when the driver has neither signed nor declined to
            // sign. A decline with no signature asks for confirmation first.
            if((bDeclinedToSign == false) && (signaturePad.getData() == null))
            {
                getUI().queryCustomer(true, new BrightpointHandler<object>((data) =>{
					var cr = (GenerationalCarrierDataResponseMessage.CarrierDataResponse)data;
					if(Log.DEBUG) { Log.write(" Annotough Signature: \"" + cr.MobileSignatureAnnotation + "\""); }
					if(cr.MobileSignatureRequired.Equals("1"))
					{
						getUI().show1OptionYesNoNotice(AdHocPuDlInputState.ADHOC_PU_DL_INPUT, cr.MobileSignatureAnnotation,
							new BrightpointHandler((confirm) => 
							{
								if(confirm.Equals(TextProvider.OK))
									completeDelivery(null);
							}));
					}
					else
					{
						// last minute check for blank driver code
						String dc = DataAccessor.instance().getDriverCode();
						// A blank driver code stops the delivery and shows the backend error
						// options instead.
						if(dc == null || dc.Equals(""))
						{
							BrightpointApp.instance().showBackendErrorOptions(DataAccessor.DRIVER_CODE_ERROR);
						}
						else completeDelivery(null);
					}
				}));
            }
            else
            {
                if((bDeclinedToSign == true) && (signaturePad.getData() == null))
                {
                    String title = TextProvider.getText(TextProvider.ADHOC_PU_DL_PROMPT);
					
                    if(podName != null) title = title + "^" + podName;
                    if(bFromScanner) title = title + "^" + TextProvider.getText38Alpha(ApiConstants.CODE_PIECE_454) + ":  " + tfPiece.getText();
					
                    BrightpointHandler outer = (BrightpointHandler)handler;
                    getUI().show1OptionYesNoNotice(AdHocPuDlInputState.ADHOC_PU_DL_INPUT, TextProvider.getText(3006), new BrightpointHandler<string>((promptResult) =>{
                        if(promptResult == TextProvider.OK)
                            outer.handle(null);
                        else
                            DataHandler.ignoreAction();
                    }));	// "You have not taken a signature. ^ Recorded this Delivery without one?"
                }
                else
                {
                    completeDelivery(null);
                }
            }
        }

        public void clearSignaturePad()
        {
            signaturePad.clear();
        }

        public void declineToSign()
        {
            getUI().show1OptionYesNoNotice(AdHocPuDlInputState.ADHOC_PU_DL_INPUT, TextProvider.getText(PromptStandardInputState.PROMPT_USER_DECLINE_TO_SIGN), new BrightpointHandler<string>((confirmResult) =>{
                if(confirmResult.Equals(PromptStandardInputState.PROMPT_OK))
                {
                    bDeclinedToSign = true;
                    ((BrightpointHandler)handler).handle(tabController);
                }
                else if(confirmResult.Equals(PromptStandardInputState.PROMPT_CANCEL))
                    DataHandler.ignoreAction();
            }));
        }


        private void handleDeclinedSignature(object data) {
            String title = TextProvider.getText(TextProvider.ADHOC_PU_DL_PROMPT);
            var podName = tfPodName.getText().Trim();

            if (podName.Length == 0) podName = null;
            if (podName != null) title = title + "^" + podName;
        }

        private void completeDelivery(object data)
        {
            String title;
            title = TextProvider.getText(TextProvider.ADHOC_PU_DL_PROMPT);
            var podName = tfPodName.getText().Trim();
            if(podName.Length == 0) podName = null;
            if(podName != null) title = title + "^" + podName;
            var cr = DataAccessor.instance().getSessionCustomerData();
            if(cr.MobileSignatureRequired.Equals("1"))
            {
                if(Log.DEBUG) { Log.write("Adhoc signature required: \"" + cr.MobileSignatureAnnotation + "\""); }
                getUI().show1OptionYesNoNotice(AdHocPuDlInputState.ADHOC_PU_DL_INPUT, cr.MobileSignatureAnnotation, new BrightpointHandler<string>((confirm) =>{
                }));
            }
            ((BrightpointHandler)handler).handle(null);
        }

        public const string AD_HOC_PICKUP = "P";
        public const string AD_HOC_DELIVERY = "D";

        /// <summary>
        /// The app's handler of the ad hoc screens; a delivery screen makes its own.
        /// </summary>
        public AdHocPuDlHandler()
        {
        }

        public AdHocPuDlHandler(Object ui)
        {
            setHandler(ui);
        }

        /// <summary>
        /// What a confirmed pickup or delivery runs: the item is kept.
        /// </summary>
        protected Object handler;
        private Object ui;
        private String pendingAction;
        private String pendingReference;
        private String pendingPodName;
        private Date pendingPodDateTime;
        private Uri pendingPhotoURI;
        private String lastPodName = "";

        /// <summary>
        /// The screen the handler works for now.
        /// </summary>
        public void setHandler(Object ui)
        {
            this.ui = ui;
            handler = new BrightpointHandler(data => keepItem());
        }

        protected BrightpointUI getUI()
        {
            return app.getUI();
        }

        /// <summary>
        /// A pickup of the reference typed or scanned, with the last photo taken, if any.
        /// </summary>
        public void Pickup(String scanValue, String symbology)
        {
            pendingAction = AD_HOC_PICKUP;
            pendingReference = scanValue;
            pendingPhotoURI = app.getData().photoURI;
            processPickup(false, pendingPhotoURI);
        }

        /// <summary>
        /// Without a reference there is nothing to record: the driver is asked for one.
        /// </summary>
        public void SelectItems()
        {
            app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, null, "Enter or scan a reference");
        }

        /// <summary>
        /// An action of the delivery screen: FILL_POD_NAME gives the POD name of the last delivery
        /// kept; BEGIN_DELIVERY takes the reference, POD name, photo and POD time of a delivery
        /// whose signature follows; BACK_BUTTON completes that delivery.
        /// </summary>
        public Object handleData(int puDlAction, String text, String name, Uri photo, Date date)
        {
            switch (puDlAction)
            {
                case PuDlHandler.FILL_POD_NAME:
                    return lastPodName;
                case PuDlHandler.BEGIN_DELIVERY:
                    if (text.Trim().Length == 0)
                    {
                        SelectItems();
                        break;
                    }
                    pendingAction = AD_HOC_DELIVERY;
                    bDeclinedToSign = false;
                    pendingReference = text.Trim();
                    pendingPodName = name;
                    pendingPhotoURI = photo;
                    pendingPodDateTime = date;
                    break;
                case PuDlHandler.BACK_BUTTON:
                    if (pendingAction == AD_HOC_DELIVERY)
                        processDelivery(pendingPodDateTime, false, pendingPhotoURI);
                    break;
                case PuDlHandler.CLEAR_SIGNATURE:
                    clearSignaturePad();
                    break;
                case PuDlHandler.DECLINE_TO_SIGN:
                    declineToSign();
                    break;
            }
            return null;
        }

        /// <summary>
        /// The pickup or delivery recorded is kept as an ad hoc item of the manifest (a delivery
        /// with its POD and signature) and sent; its reference shows among the last scanned.
        /// </summary>
        private void keepItem()
        {
            if (pendingAction == null)
                return;
            ApplicationData appData = app.getData();
            String podDateTime = pendingPodDateTime == null ? null : DateTimeOffset.FromUnixTimeMilliseconds(pendingPodDateTime.getTime()).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            AdHocItem item = new AdHocItem(pendingAction, pendingReference, pendingPodName, podDateTime,
                                           pendingAction == AD_HOC_DELIVERY ? signaturePad.getData() : null, pendingPhotoURI);
            item.actionDateTime = com.almevan.mobile.util.DateHelper.getSapTimestamp();
            item.manifestID = appData.ManifestID;
            lock (appData.vAdHoc)
                appData.vAdHoc.addElement(item);
            appData.saveAdHoc();
            if (pendingPhotoURI != null)
            {
                // The photo goes to the server too, named by the item's reference.
                PhotoDataHandler photos = new PhotoDataHandler();
                Vector vPhotoURIs = new Vector();
                vPhotoURIs.addElement(pendingPhotoURI);
                photos.photoURIs = vPhotoURIs;
                lock (appData.vPhotosLock)
                    photos.commitPhotosToSend(pendingAction == AD_HOC_DELIVERY ? PhotoInfo.POD_PHOTO : PhotoInfo.UNSPECIFIED, pendingReference, true);
                appData.savePhotos();
            }
            appData.checkStartAutoSendEvents();
            if (pendingAction == AD_HOC_DELIVERY)
            {
                lastPodName = pendingPodName;
                signaturePad.clear();
            }
            if (cbScanned != null)
                cbScanned.setSelectedIndex(cbScanned.append(pendingReference));
            pendingAction = null;
            appData.photoURI = null;
        }
    }
}
