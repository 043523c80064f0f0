/*
 * Drives a screen of supplemental forms. enterState takes the trigger and the form IDs, and
 * loadForm fills the screen for one form and resets its seven photo slots. Photos arrive through
 * an IOSDevice capture event and go into the slot chosen by curr_photo_type; removePhoto empties
 * every slot whose URI matches. On Next, the upload and signature settings decide which of three
 * payloads goes to SupplementalFormHandler. loadForm hands the signature pad made in initUI to the
 * handler.
 */
namespace com.almevan.mobile.ios.ui
{
    using CoreGraphics;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using Foundation;
    using UIKit;

    // json

    // data
    using com.almevan.mobile.data;
    using com.almevan.compatibility.java;
    using com.almevan.mobile.ui;
    using com.almevan.mobile.ios.utils;
    using com.almevan.mobile.global;
    using com.almevan.mobile.utils;

    [Register("SupplementalFormUI")]
    public class SupplementalFormUI : NavBarPhotoState
    {
        // Data handler
        protected SupplementalFormHandler dataHandler;

        // Component pieces (requiring separate calling of methods and its import/execution)
        protected SignaturePad signaturePad;

        // Declare UIButton for Signature Pad
        protected UIButton btnClearSignature;

        // Declare UILabel
        protected UILabel lblSignatureHeader;

        protected override void createDataHandler()
        {
            // A new handler is made on every call, replacing any earlier one.
            dataHandler = new SupplementalFormHandler(this);
        }

        public override void deinitState()
        {
            base.deinitState();
        }

        protected override void initUI()
        {
            // Year, Month and Day for Expiration Date of Dangerous Goods
            var tfExpirationDateMonth = ScreenUtils.create<TextFieldWithLabelAbove, UITextField>(Common.getTextFieldObjectFromTableView(tvPackages), "tfExpirationDateMonth");
            tfExpirationDateMonth.setHint(I18N.mString("MM"));

            var tfExpirationDateDay = ScreenUtils.create<TextFieldWithLabelAbove, UITextField>(Common.getTextFieldObjectFromTableView(tvPackages), "tfExpirationDateDay");
            tfExpirationDateDay.setHint(I18N.mString("DD"));

            var tfExpirationDateYear = ScreenUtils.create<TextFieldWithLabelAbove, UITextField>(Common.getTextFieldObjectFromTableView(tvPackages), "tfExpirationDateYear");
            tfExpirationDateYear.setHint(I18N.mString("YYYY"));

            // Set before the signature check, so it is assigned even when the early return below
            // is taken.
            baseDataHandler = dataHandler;

            // With the default signatureType the pad is built here. If tvSignature has no
            // sigPadView, initUI returns at once, so the photo button and Next get no handlers
            // either.
            if (signatureType == SIGNATURE_REQUIRED)
            {
                if (Common.getViewObjectFromTableView(tvSignature, "sigPadView") == null) return;

                signaturePad = new SignaturePad();
                UILabel lblHeader = (UILabel)Common.getViewObjectFromTableView(tvSignature, "lblHeader");
                UITextView tvFooter = (UITextView)Common.getViewObjectFromTableView(tvSignature, "tvFooter");
                UIView sigPadView = Common.getViewObjectFromTableView(tvSignature, "sigPadView");
                signaturePad.CreateNewSignaturePad(lblHeader, sigPadView, tvFooter);
                // The header and footer texts are passed through I18N. loadForm later replaces the
                // title with the signature element's own label.
                signaturePad.titleLabel.Text = I18N.mString(this.signatureHeaderText);
                signaturePad.titleLabel.Font = signaturePad.titleLabel.Font.WithSize(18);
                signaturePad.footerTextView.Text = I18N.mString(this.signatureFooterText);
			}

            // set up photo button
            if (btnPhotoUpload != null)
            {
                // Stays disabled until loadForm finds a photo element in the form.
                btnPhotoUpload.Enabled = false;
                // Each capture raises PhotoCaptured, which stores the picture in the slot for
                // curr_photo_type.
                IOSDevice device = new IOSDevice();
                device.PhotoCaptured += new EventHandler<IOSDevice.PhotoCapturedEventArgs>((sender, e) =>
                {
                    onPhotoCapturedEvent(sender, e);
                });

                btnPhotoUpload.TouchUpInside += delegate
                {
                    device.TakePhoto();
                };
            }

            btnNext.TouchUpInside += (object a, EventArgs b) =>
            {
                 // clean holding signature images for data storages between steps
                ImageStorage.disposeData();

                // There are three payloads. A required upload sends Common.photoList, and no
                // uploads of any kind sends Common.getSignature(). Every other case, including the
                // default optional upload, builds the queue and description below.
                if (photoUploadType == PHOTO_UPLOAD_REQUIRED) // send uploaded photo
                {
                    dataHandler.handleData(SupplementalFormHandler.READY_STORE_SUPPLEMENTAL_FORM, Common.photoList);
                }
                else if (photoUploadType == PHOTO_UPLOAD_NONE && this.additionalPhotoUploadType == PHOTO_UPLOAD_NONE && this.externalPhotoUploadType == PHOTO_UPLOAD_NONE) // send signature
                {
                    // send signature, etc
                    dataHandler.handleData(SupplementalFormHandler.READY_STORE_SUPPLEMENTAL_FORM, Common.getSignature());
                }
                else
                {
                    // Queue order is 0 signature, 1 external, 2 additional, 3 right, 4 left, 5
                    // front, 6 rear, 7 check, 8 recipient name, 9 month, 10 day, 11 year, 12 adult
                    // toggle. Each missing photo or signature becomes an empty string.
                    Queue<Object> objQueue = new Queue<Object>();

                    objQueue.Enqueue(signaturePad == null ? "" : signaturePad.GetSignatureAsString());

					objQueue.Enqueue(externalPhotoData == null ? "" : externalPhotoData.getPhoto());

					objQueue.Enqueue(additionalPhotoData == null ? "" : additionalPhotoData.getPhoto());

					objQueue.Enqueue(rightPhotoData == null ? "" : rightPhotoData.getPhoto());

					objQueue.Enqueue(leftPhotoData == null ? "" : leftPhotoData.getPhoto());

					objQueue.Enqueue(frontPhotoData == null ? "" : frontPhotoData.getPhoto());

					objQueue.Enqueue(rearPhotoData == null ? "" : rearPhotoData.getPhoto());

					objQueue.Enqueue(checkPhotoData == null ? "" : checkPhotoData.getPhoto());

                    // The recipient name is read only when a signature pad exists, from the
                    // tfRecipientName field in tvSignature.
                    objQueue.Enqueue(signaturePad == null ? "" : ((UITextField)Common.getTextFieldObjectFromTableView(tvSignature, "tfRecipientName")).Text);

                    objQueue.Enqueue(tfExpirationDateMonth.getText().Trim());
                    objQueue.Enqueue(tfExpirationDateDay.getText().Trim());
                    objQueue.Enqueue(tfExpirationDateYear.getText().Trim());
                    // The toggle index is zero-based, so the first toggle is sent as 1.
                    objQueue.Enqueue(scToggleAdult.selectedToggledButtonIndex + 1);

                    // The signature, recipient, month and day are the queued items 0, 8, 9 and
                    // 10. The expiration date is rebuilt from the fields as month-day-year, for
                    // example "03-15-2025".
                    String description = String.Format("stc:{0},pho:'{1}',pho2:'{2}',pho3:'{3}',pho4:'{4}',pho5:'{5}',pho6:'{6}',pho7:'{7}',sig:'{8}',rep:'{9}',dgem:'{10}',dgep:'{11}',dgef:'{12}',age:'{13}'", photoUploadType, rightPhotoData == null ? "" : rightPhotoData.getPhoto(), leftPhotoData == null ? "" : leftPhotoData.getPhoto(), frontPhotoData == null ? "" : frontPhotoData.getPhoto(), rearPhotoData == null ? "" : rearPhotoData.getPhoto(), checkPhotoData == null ? "" : checkPhotoData.getPhoto(), additionalPhotoData == null ? "" : additionalPhotoData.getPhoto(), externalPhotoData == null ? "" : externalPhotoData.getPhoto(), objQueue.ElementAt(0), objQueue.ElementAt(8), objQueue.ElementAt(9), objQueue.ElementAt(10), tfExpirationDateMonth.getText().Trim() + "-" + tfExpirationDateDay.getText().Trim() + "-" + tfExpirationDateYear.getText().Trim(), (scToggleAdult.selectedToggledButtonIndex + 1));
                    // This Dequeue takes the first queued item, the signature; the rest of the
                    // queue is left unread.
                    dataHandler.handleData(SupplementalFormHandler.READY_STORE_SUPPLEMENTAL_FORM, description, photoURI, objQueue.Dequeue(), true);
                }
            };
        }

        #region "Photos"

        // delegate event from IOSDevice class
        internal void onPhotoCapturedEvent(object sender, IOSDevice.PhotoCapturedEventArgs e)
        {
            // Get Photo Quality with Position
            if (curr_photo_type == 1)
            {
                // Types 1 to 7 map to front, rear, right, left, additional, external and check;
                // any other value stores nothing. If removePhoto emptied the slot, ?? makes a new
                // PhotoData before the picture is written into it. Each capture adds the slot's
                // object to Common.photoQ, so a retaken photo queues the same object again.
                Common.imageToByteArray(e.Picture, Common.curImg.imgId, Common.iOSPhotoQuality, frontPhotoData ?? (frontPhotoData = new PhotoData()), e.PictureURL, tvPackages);
                Common.photoQ.Enqueue(frontPhotoData);
            }
            else if (curr_photo_type == 2)
            {
                Common.imageToByteArray(e.Picture, Common.curImg.imgId, Common.iOSPhotoQuality, rearPhotoData ?? (rearPhotoData = new PhotoData()), e.PictureURL, tvPackages);
                Common.photoQ.Enqueue(rearPhotoData);
            }
            else if (curr_photo_type == 3)
            {
                Common.imageToByteArray(e.Picture, Common.curImg.imgId, Common.iOSPhotoQuality, rightPhotoData ?? (rightPhotoData = new PhotoData()), e.PictureURL, tvPackages);
                Common.photoQ.Enqueue(rightPhotoData);
            }
            else if (curr_photo_type == 4)
            {
                Common.imageToByteArray(e.Picture, Common.curImg.imgId, Common.iOSPhotoQuality, leftPhotoData ?? (leftPhotoData = new PhotoData()), e.PictureURL, tvPackages);
                Common.photoQ.Enqueue(leftPhotoData);
            }
            else if (curr_photo_type == 5)
            {
                Common.imageToByteArray(e.Picture, Common.curImg.imgId, Common.iOSPhotoQuality, additionalPhotoData ?? (additionalPhotoData = new PhotoData()), e.PictureURL, tvPackages);
                Common.photoQ.Enqueue(additionalPhotoData);
            }
            else if (curr_photo_type == 6)
            {
                Common.imageToByteArray(e.Picture, Common.curImg.imgId, Common.iOSPhotoQuality, externalPhotoData ?? (externalPhotoData = new PhotoData()), e.PictureURL, tvPackages);
                Common.photoQ.Enqueue(externalPhotoData);
            }
            else if (curr_photo_type == 7)
            {
                Common.imageToByteArray(e.Picture, Common.curImg.imgId, Common.iOSPhotoQuality, checkPhotoData ?? (checkPhotoData = new PhotoData()), e.PictureURL, tvPackages);
                Common.photoQ.Enqueue(checkPhotoData);
            }
        }

        public override void removePhoto(Uri photoURI)
        {
            // Uri's == compares values, so a match needs an equal URI, not the same instance.
            // Every slot holding that URI is emptied, and an emptied slot is refilled on the next
            // capture of its type.
            if (frontPhotoData != null && photoURI == frontPhotoData.getURI())
            {
                // The URI is cleared on the PhotoData object itself, so any other reference to
                // that object, such as an entry in Common.photoQ, sees it cleared.
                frontPhotoData.setURI(null);
                frontPhotoData = null;
            }

            if (rearPhotoData != null && photoURI == rearPhotoData.getURI())
            {
                rearPhotoData.setURI(null);
                rearPhotoData = null;
            }

            if (rightPhotoData != null && photoURI == rightPhotoData.getURI())
            {
                rightPhotoData.setURI(null);
                rightPhotoData = null;
            }

            if (leftPhotoData != null && photoURI == leftPhotoData.getURI())
            {
                leftPhotoData.setURI(null);
                leftPhotoData = null;
            }

            if (additionalPhotoData != null && photoURI == additionalPhotoData.getURI())
            {
                additionalPhotoData.setURI(null);
                additionalPhotoData = null;
            }

            if (externalPhotoData != null && photoURI == externalPhotoData.getURI())
            {
                externalPhotoData.setURI(null);
                externalPhotoData = null;
            }

            if (checkPhotoData != null && photoURI == checkPhotoData.getURI())
            {
                checkPhotoData.setURI(null);
                checkPhotoData = null;
            }
        }

        protected override void backButtonPressed()
        {
            // The handler hears of the back press before the base state acts on it.
            dataHandler.handleData(SupplementalFormHandler.BACK_BUTTON, null, null, null, null);
            base.backButtonPressed();
        }
        #endregion

        /// <summary>
        /// The photos go under the form's fields.
        /// </summary>
        public override int getFirstPhotoY()
        {
            // Returns a point ten below Next. For a Next bottom of 400.6 the cast drops the
            // fraction first, giving 400 + 10 = 410.
            return (int)btnNext.Frame.Bottom + 10;
        }

        #region "View Processing"

        // Rotation detection
        public override void WillAnimateRotation(UIInterfaceOrientation toInterfaceOrientation, double duration)
        {
            // Only tells the orientations apart; nothing is laid out again.
            switch (toInterfaceOrientation)
            {
                case UIInterfaceOrientation.Portrait:
                case UIInterfaceOrientation.PortraitUpsideDown:
                    // we now know we are vertical
                    break;
                case UIInterfaceOrientation.LandscapeLeft:
                case UIInterfaceOrientation.LandscapeRight:
                    // yes, horizontal
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Whether the form asks for a signature and for photos; the pad is made with the screen,
        /// and a form without a signature hides it.
        /// </summary>
        public const int SIGNATURE_NONE = 0;
        public const int SIGNATURE_REQUIRED = 1;
        public const int PHOTO_UPLOAD_NONE = 0;
        public const int PHOTO_UPLOAD_REQUIRED = 1;
        public const int PHOTO_UPLOAD_OPTIONAL = 2;
        /// <summary>
        /// With these defaults Next takes the queued-description path, since the upload type is
        /// neither required nor none.
        /// </summary>
        protected int signatureType = SIGNATURE_REQUIRED;
        protected int photoUploadType = PHOTO_UPLOAD_OPTIONAL;
        internal int additionalPhotoUploadType = PHOTO_UPLOAD_NONE;
        internal int externalPhotoUploadType = PHOTO_UPLOAD_NONE;
        internal string signatureHeaderText = SupplementalFormElement.DEFAULT_LABEL_SIGNATURE;
        internal string signatureFooterText = "";

        /// <summary>
        /// The photos of the form, by their place: front, rear, right, left, additional, external
        /// and check; the next photo taken goes to curr_photo_type's (1 front).
        /// </summary>
        protected PhotoData frontPhotoData, rearPhotoData, rightPhotoData, leftPhotoData, additionalPhotoData, externalPhotoData, checkPhotoData;
        /// <summary>
        /// Starts at 1, so a capture made without another choice goes to the front slot.
        /// </summary>
        protected int curr_photo_type = 1;
        protected Uri photoURI;
        protected com.almevan.mobile.data.DataHandler baseDataHandler;

        /// <summary>
        /// Entered with the trigger and the IDs of the forms to fill in, the first is shown.
        /// </summary>
        public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);
            Object[] input = (Object[])stateInput;
            // stateInput must be an object array: item 0 is the trigger type as an int, and item 1
            // is the array of form IDs. Only the first form ID is loaded, and an empty ID array
            // makes the index access throw.
            dataHandler.aFormIDs = (Object[])input[1];
            // formIndex starts at 0 to match the first form being loaded.
            dataHandler.formIndex = 0;
            loadForm((string)dataHandler.aFormIDs[0], (int)input[0]);
        }

        /// <summary>
        /// Shows the form: its name as the title, the signature when one of its elements is a
        /// signature (its label above the pad), the photo button when one is a photo.
        /// </summary>
        public void loadForm(string formID, int triggerType)
        {
            dataHandler.loadForm(formID, triggerType);
            // The handler gets the pad made in initUI, which is null when none was made.
            dataHandler.signaturePad = signaturePad;
            navBar.TopItem.Title = dataHandler.form.formName;
            // Fresh slots for each form, so photos from the previous form are not carried over.
            frontPhotoData = new PhotoData(); rearPhotoData = new PhotoData(); rightPhotoData = new PhotoData(); leftPhotoData = new PhotoData();
            additionalPhotoData = new PhotoData(); externalPhotoData = new PhotoData(); checkPhotoData = new PhotoData();
            SupplementalFormElement signature = dataHandler.getElementOfType(SupplementalFormElement.EDIT_TYPE_SIGNATURE);
            // The signature table is hidden when the form has no signature element; the pad object
            // is kept.
            tvSignature.Hidden = signature == null;
            // The label and a cleared pad are set only when both the pad and a signature element
            // exist.
            if (signaturePad != null && signature != null)
            {
                signaturePad.titleLabel.Text = signature.formElementLabel;
                signaturePad.clear();
            }
            // Enabled exactly when the form has a photo element.
            btnPhotoUpload.Enabled = dataHandler.getElementOfType(SupplementalFormElement.EDIT_TYPE_PHOTO) != null;
            // Only TextFieldWithLabelAbove views placed directly in tvPackages are emptied; views
            // nested deeper keep their text.
            foreach (UIView view in tvPackages.Subviews)
                if (view is TextFieldWithLabelAbove)
                    ((TextFieldWithLabelAbove)view).setText("");
        }

        [Outlet]
        UITableView tvPackages { get; set; }

        [Outlet]
        UITableView tvSignature { get; set; }

        [Outlet]
        ToggleButtons scToggleAdult { get; set; }

        [Outlet]
        UIButton btnPhotoUpload { get; set; }

        [Outlet]
        UIButton btnNext { get; set; }

        [Outlet]
        UINavigationBar navBar { get; set; }

        [Outlet]
        UIScrollView scrollView { get; set; }
    }
}
