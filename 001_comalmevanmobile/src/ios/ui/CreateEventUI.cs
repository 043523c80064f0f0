/*
 * Drives the screen where an event is built from picker choices, a scanned or typed reference, a
 * note and photos. createDataHandler picks the handler. initUI builds every control and wires
 * picker notifications to delegates that re-resolve the location and call createEvent. showUI adds
 * and lays out the buttons and list views. enterState either replays stored event data through
 * createEvent(true), or resets the location choices and toasts the last created reference. A
 * barcode read fills the reference field in upper case and goes through OnEditReference, the same
 * method the field runs when editing ends, and a captured photo is added to the handler and the
 * preview reloaded.
 */
using com.almevan.mobile.data;
using Foundation;
using System;
using System.Linq;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    [Register("CreateEventUI")]
    public partial class CreateEventUI : NavBarBarcodeAndPhotoState
    {
        /// <summary>
        /// Chosen in createDataHandler and also published as BaseController.baseHandler, so code
        /// that reads BaseController.baseHandler sees this same object. Every delegate built in
        /// initUI reads and writes its fields.
        /// </summary>
        private CreateEventHandler dataHandler;

        /// <summary>
        /// Picker and text controls built in initUI. The reference and event-type delegates change
        /// the container and piece pickers' Hidden flags and selections, so those two controls must
        /// exist before any notification fires.
        /// </summary>
        private ChoiceBoxWithLabelAbove vwlLocation;
        private ChoiceBoxWithLabelAbove vwlEventType;
        private ChoiceBoxWithLabelAbove vwlEventReason;
        private TextFieldWithLabelAbove vwlNote;
        private TextFieldWithLabelAbove vwlReference;
        private ChoiceBoxWithLabelAbove vwlContainer;
        private ChoiceBoxWithLabelAbove vwlPiece;
        private ChoiceBoxWithLabelAbove vwlOrderNumber;

        /// <summary>
        /// Action buttons created in initUI. showUI adds each one to Controls only when it is
        /// non-null, while repositionButtonsStepMode sets all four frames without a check.
        /// </summary>
        private UIButton btnDone;
        private UIButton btnScan;
        private UIButton btnPhoto;
        private UIButton btnEnter;

        /// <summary>
        /// Result lists drawn with Subtitle cells. showUI re-adds them on every call, and
        /// orientationChanged asks each one to lay itself out again.
        /// </summary>
        private ChoiceBoxWithLabelAbove vwlCreatedEvents;
        private ChoiceBoxWithLabelAbove vwlMissingRefs;

        // View controls.
        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UIScrollView scrollView { get; set; }

        /**
        * Access to cached data fields belonging to controller class.
        */
        protected override void createDataHandler()
        {
            // A SelfAssignHandler when the state ID is SELF_ASSIGN_STATE, otherwise a
            // CreateEventHandler. Both land in the same CreateEventHandler-typed field, so the
            // rest of the screen calls the same members either way.
            this.dataHandler = stateID == StateMachine.SELF_ASSIGN_STATE ? new SelfAssignHandler() : new CreateEventHandler();
            BaseController.baseHandler = this.dataHandler;
        }

        /**
        * Perform necessary logic when entering the state machine in this state.
        *
        * @param stateInput is any input about the history being entered.
        */
        public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);
            // Handler fields are cleared after the base entry step, so what follows starts from
            // empty fields and a reference or selection from an earlier visit is not carried over.
            this.dataHandler.resetFields();
            // Stored event data means the screen is re-entered with an event to rebuild; without
            // it the screen starts fresh.
            if (this.storedEventData != null)
            {
                // The reason picker's item list is emptied before the stored event is rebuilt.
                vwlEventReason.picker.setItemsAsString(null);
                // Copied in before createEvent(true), so the replayed event is built with the
                // stored photo list already in the handler.
                this.dataHandler.photoURIs = this.storedEventData.photoURIs;
                findSelectedLocation(this.storedEventData);
                // The true argument marks this call as the replay of stored data, unlike the plain
                // createEvent() calls made from user actions. Photos the event did not take stay
                // for the next one.
                createEvent(true);
                // A null list after the replay means there are no photos to show; otherwise the
                // preview is reloaded from the remaining URIs.
                if (this.dataHandler.photoURIs != null)
                    LoadPhotosFromURLs();
            }
            else
            {
                // Fresh entry: the location choices go back to their start and a toast reports the
                // last created reference. showToast picks the text from that reference and the
                // event type.
                resetLocationChoices();
                showToast(this.dataHandler.createdEventReference);
            }
        }

        /**
        * Perform necessary logic when leaving this state.
        */
        public override void deinitState()
        {
            System.Diagnostics.Debug.WriteLine(this.GetType().Name + " deinitState");
            // The keyboard is dismissed before leaving, so no text field of this screen keeps
            // focus.
            showHideKeyboard();
            // Only a NullReferenceException is caught, as raised when the app delegate, its device
            // or the listener is null. It is logged and the state exit goes on.
            try
            {
                AppDelegate appDelegate = (
                    AppDelegate)UIApplication.SharedApplication.Delegate;
                IOSDevice device = appDelegate.device;
                // The listener is stopped only while it is listening. This is the counterpart of
                // the start at the end of initUI.
                if (device.isBarcodeListening())
                {
                    device.barcodeListener.stop();
                }
            }
            catch (NullReferenceException ex)
            {
                Console.WriteLine("Couldn't stop barcode listener:\n{0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds every control in a fixed order: the shared delegates first, then the pickers and
        /// fields, the lists, the buttons, and last the barcode listener. The delegates reach
        /// vwlReference, vwlContainer and vwlPiece through this, so they work as long as those
        /// fields are set before a notification arrives.
        /// </summary>
        protected override void initUI()
        {
            int labelFontSize = Utility.getLabelFontSizeByDeviceType();

            // Shared by the location, reason, container, piece and order-number pickers: any of
            // them drops the current photo preview, then re-resolves the location and rebuilds the
            // event; the photos left for the next event are shown again.
            DAC.Core.Constants.NotificationEvent selectLocationEvent = delegate (Object sender, Object data)
            {
                // The old preview is cleared before the event is rebuilt, so thumbnails of a
                // previous event do not stay on screen.
                removePhoto(null);
                // The notification payload is cast to EventDataV2; a payload of any other type
                // throws InvalidCastException here.
                findSelectedLocation((EventDataV2)data);
                createEvent();
                if (this.dataHandler.photoURIs != null)
                    resetPhotosInUI();
            };

            // Shows or hides the container and piece pickers by event type, then resets the reason
            // and rebuilds the event. For example, index 0 or EVENT_TYPE_COBOL_PICS hides both,
            // EVENT_TYPE_COBOL_PIECE shows both, and any other type shows the container alone.
            DAC.Core.Constants.NotificationEvent eventTypeChangedEvent = delegate (Object sender, Object data)
            {
                int index = this.dataHandler.eventTypeIndex;
                if (index == 0 || this.dataHandler.logicEventType == Constants.EVENT_TYPE_COBOL_PICS)
                {
                    vwlPiece.Hidden = true;
                    vwlContainer.Hidden = true;
                }
                else
                {
                    vwlContainer.Hidden = false;
                    if (this.dataHandler.logicEventType == Constants.EVENT_TYPE_COBOL_PIECE)
                    {
                        vwlPiece.Hidden = false;
                    }
                    else
                    {
                        vwlPiece.Hidden = true;
                    }
                }
                // The reason picker goes back to index 0, so a reason picked for the previous type
                // is not carried into the new one.
                vwlEventReason.picker.slimPickerChanged = false;
                vwlEventReason.picker.setSelectedIndex(0, -1);
                createEvent();
            };

            // Setup location input box.
            this.vwlLocation = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors,
                Constants.FIELD_LOCATION);
            this.vwlLocation.setupView(labelFontSize, UITableViewCellStyle.Default);
            this.vwlLocation.fldValue.isEditable = false;
            this.vwlLocation.picker.setSelectedIndex(0, -1);
            this.vwlLocation.picker.slimPickerChanged = false;
            // Each picker gets its own dictionary whose NOTIFICATION_EVENT_KEY entry names the
            // change. The dictionary is handed to setWatchTextChange together with the field key
            // and the delegate to run.
            vwlLocation.storedEventData = new NSMutableDictionary();
            vwlLocation.storedEventData.Add(new NSString(Constants.NOTIFICATION_EVENT_KEY), new NSString(Constants.NOTIFICATION_EVENT_LOCATION_CHANGED));
            this.vwlLocation.picker.setWatchTextChange(new NSString("setWatchTextChange"), vwlLocation.storedEventData, "location", selectLocationEvent);
            Controls.Add(vwlLocation);

            // Setup event type input box.
            this.vwlEventType = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors,
                Constants.FIELD_EVENT_TYPE);
            this.vwlEventType.setupView(labelFontSize, UITableViewCellStyle.Default);
            this.vwlEventType.fldValue.isEditable = false;
            this.vwlEventType.picker.setSelectedIndex(0, -1);
            this.vwlEventType.picker.slimPickerChanged = false;
            vwlEventType.storedEventData = new NSMutableDictionary();
            vwlEventType.storedEventData.Add(new NSString(Constants.NOTIFICATION_EVENT_KEY), new NSString(Constants.NOTIFICATION_EVENT_EVENTTYPE_CHANGED));
            vwlEventType.picker.setWatchTextChange(new NSString("setWatchTextChange"), vwlEventType.storedEventData, "eventType", eventTypeChangedEvent);
            Controls.Add(vwlEventType);

            // Setup event reason input box.
            this.vwlEventReason = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors, Constants.FIELD_EVENT_REASON);
            this.vwlEventReason.setupView(labelFontSize, UITableViewCellStyle.Default);
            this.vwlEventReason.fldValue.isEditable = false;
            this.vwlEventReason.picker.setSelectedIndex(0, -1);
            this.vwlEventReason.picker.setWatchTextChange(new NSString("setWatchTextChange"), vwlEventReason.storedEventData, "eventReason", selectLocationEvent);
            Controls.Add(vwlEventReason);

            // Setup note input box.
            this.vwlNote = new TextFieldWithLabelAbove(this.dataHandler.fieldDescriptors,
                   Constants.FIELD_NOTE);
            this.vwlNote.setupView(labelFontSize, UITableViewCellStyle.Default);
            Controls.Add(this.vwlNote);

            // Setup reference input box.
            NSMutableDictionary vwlStoredEventData = new NSMutableDictionary();
            // Runs when the reference changes. It clears cbStopStrictReference, re-resolves the
            // location, shows package info, resets the visible container and piece pickers to
            // index 0, and rebuilds the event only when the reference text is not empty. The
            // payload must be both an EventDataV2 and an IValModel, or one of the casts throws.
            DAC.Core.Constants.NotificationEvent eventReferenceChanged = delegate (Object sender, Object data)
            {
                this.dataHandler.cbStopStrictReference = false;
                findSelectedLocation((EventDataV2)data);
                showPackageInfo((IValModel)data);
                // The event-type delegate shows the piece picker only together with the container,
                // so these two cases cover every combination it produces.
                if (this.vwlPiece.Hidden == false && this.vwlContainer.Hidden == false)
                {
                    this.vwlPiece.picker.setSelectedIndex(0, -1);
                    this.vwlContainer.picker.setSelectedIndex(0, -1);
                }
                else if (vwlContainer.Hidden == false)
                {
                    this.vwlContainer.picker.setSelectedIndex(0, -1);
                }
                // A blank reference, for example after the field is cleared, still updates the
                // pickers but creates no event.
                if (this.vwlReference.fldValue.Text != "")
                {
                    createEvent();
                }
                
            };

            vwlStoredEventData.Add(new NSString(Constants.NOTIFICATION_EVENT_KEY), new NSString(Constants.NOTIFICATION_EVENT_REFERENCE_CHANGED));
            this.vwlReference = new TextFieldWithLabelAbove(this.dataHandler.fieldDescriptors, Constants.FIELD_REFERENCE);
            this.vwlReference.setupView(labelFontSize, UITableViewCellStyle.Default);
            // Finishing an edit by hand runs OnEditReference; onReadBarcode calls the same method
            // directly after a scan.
            this.vwlReference.fldValue.EditingDidEnd += OnEditReference;
            // The reference field is watched through its own dictionary carrying
            // NOTIFICATION_EVENT_REFERENCE_CHANGED, so eventReferenceChanged runs whenever the
            // reference changes.
            this.vwlReference.watchReferenceChange(new NSString("watchReferenceChange"), vwlStoredEventData, "reference", eventReferenceChanged);
            Controls.Add(this.vwlReference);


            // Setup container input box.
            this.vwlContainer = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors,
                Constants.FIELD_CONTAINER_ID);
            this.vwlContainer.setupView(labelFontSize, UITableViewCellStyle.Default);
            this.vwlContainer.fldValue.isEditable = false;
            this.vwlContainer.picker.setSelectedIndex(0, -1);
            vwlContainer.storedEventData = new NSMutableDictionary();
            vwlContainer.storedEventData.Add(new NSString(Constants.NOTIFICATION_EVENT_KEY), new NSString(Constants.NOTIFICATION_EVENT_CONTAINER_ID_CHANGED));
            vwlContainer.picker.setWatchTextChange(new NSString("setWatchTextChange"), vwlContainer.storedEventData, "containerId", selectLocationEvent);
            Controls.Add(vwlContainer);


            // Setup piece input box.
            this.vwlPiece = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors,
                Constants.FIELD_PIECE_CODE);
            this.vwlPiece.setupView(labelFontSize, UITableViewCellStyle.Default);
            this.vwlPiece.fldValue.isEditable = false;
            this.vwlPiece.picker.setSelectedIndex(0, -1);
            vwlPiece.storedEventData = new NSMutableDictionary();
            vwlPiece.storedEventData.Add(new NSString(Constants.NOTIFICATION_EVENT_KEY), new NSString(Constants.NOTIFICATION_EVENT_PIECE_CHANGED));
            vwlPiece.picker.setWatchTextChange(new NSString("setWatchTextChange"), vwlPiece.storedEventData, "pieceCode", selectLocationEvent);
            Controls.Add(vwlPiece);

            // Setup order number input box.
            this.vwlOrderNumber = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors,
                Constants.FIELD_ORDER_NUMBER);
            this.vwlOrderNumber.setupView(labelFontSize, UITableViewCellStyle.Default);
            this.vwlOrderNumber.fldValue.isEditable = false;
            this.vwlOrderNumber.picker.setSelectedIndex(0, -1);
            vwlOrderNumber.storedEventData = new NSMutableDictionary();
            vwlOrderNumber.storedEventData.Add(new NSString(Constants.NOTIFICATION_EVENT_KEY), new NSString(Constants.NOTIFICATION_EVENT_ORDER_NUMBER_CHANGED));
            vwlOrderNumber.picker.setWatchTextChange(new NSString("setWatchTextChange"), vwlOrderNumber.storedEventData, "pickupSeq", selectLocationEvent);
            Controls.Add(vwlOrderNumber);

            //Setup created events list view.
            this.vwlCreatedEvents = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors, Constants.FIELD_NAME);
            this.vwlCreatedEvents.setupView(labelFontSize, UITableViewCellStyle.Subtitle);
            this.vwlCreatedEvents.picker.setSelectedIndex(0, -1);
            Controls.Add(vwlCreatedEvents);

            //Setup missing refs list view.
            this.vwlMissingRefs = new ChoiceBoxWithLabelAbove(this.dataHandler.fieldDescriptors, Constants.FIELD_NAME);
            this.vwlMissingRefs.setupView(labelFontSize, UITableViewCellStyle.Subtitle);
            this.vwlMissingRefs.picker.setSelectedIndex(0, -1);
            Controls.Add(vwlMissingRefs);

            // This one device reference is captured by the scan and photo delegates, and it also
            // supplies the button widths and the barcode listener.
            AppDelegate appDelegate = (AppDelegate)UIApplication.SharedApplication.Delegate;
            IOSDevice device = appDelegate.device;
            // Setup Barcode button.
            this.btnScan = UIButton.FromType(UIButtonType.RoundedRect);
            this.btnScan.SetTitle(Strings.scan_barcode, UIControlState.Normal);
            this.btnScan.TitleLabel.Font = UIFont.FromName(Constants.REGULAR_FONT_NAME,
                    Utility.getButtonFontSizeByDeviceType());
            // customizeButton returns the button to use, so its result replaces the field; the
            // width comes from the device bounds.
            this.btnScan = this.customizeButton(this.btnScan,
                                UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_GREY), device.deviceBounds.Width,
                                ViewUIConstants.STANDARD_HEIGHT_72);

            // The location picker is widened here to STANDARD_WIDTH plus X_POSITION_16 and given
            // STANDARD_HEIGHT_88, keeping its current Y. The container and order-number pickers
            // get the same frame further down.
            this.vwlLocation.Frame = new CoreGraphics.CGRect(ViewUIConstants.X_POSITION_SIXTEENTH, vwlLocation.Frame.Y,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);
            EventHandler handleScanBarcode = delegate (object sender, EventArgs e)
            {
                device.beginScanBarcode(this);
            };
            this.btnScan.TouchUpInside += handleScanBarcode;

            // Setup Photo button.
            this.btnPhoto = UIButton.FromType(UIButtonType.RoundedRect);
            this.btnPhoto.SetTitle(Strings.take_photo, UIControlState.Normal);
            this.btnPhoto.TitleLabel.Font = UIFont.FromName(Constants.REGULAR_FONT_NAME,
                    Utility.getButtonFontSizeByDeviceType());
            this.btnPhoto = this.customizeButton(this.btnPhoto,
                                UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_GREY), device.deviceBounds.Width,
                                ViewUIConstants.STANDARD_HEIGHT_72);

            this.vwlContainer.Frame = new CoreGraphics.CGRect(ViewUIConstants.X_POSITION_SIXTEENTH, vwlContainer.Frame.Y,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);

            EventHandler handleTakePhoto = delegate (object sender, EventArgs e)
            {
                device.beginCapturePhoto();

            };
            this.btnPhoto.TouchUpInside += handleTakePhoto;
            // Each captured photo reaches onPhotoCapturedEvent, which stores it in the handler and
            // reloads the preview.
            device.PhotoCaptured += onPhotoCapturedEvent;

            // Done button.
            this.btnDone = UIButton.FromType(UIButtonType.RoundedRect);
            this.btnDone.SetTitle(Strings.done, UIControlState.Normal);
            this.btnDone.TitleLabel.Font = UIFont.FromName(
                    Constants.REGULAR_FONT_NAME, Utility.getButtonFontSizeByDeviceType());
            this.btnDone.LineBreakMode = UILineBreakMode.WordWrap;
            this.btnDone = this.customizeButton(this.btnDone,
                                UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_GREEN), device.deviceBounds.Width,
                                ViewUIConstants.STANDARD_HEIGHT_88, false);
            // Done first builds the event from what is on screen and only then returns to the
            // menu, so a pending entry is not dropped by leaving.
            EventHandler handleDone = delegate (Object sender, EventArgs e)
            {
                createEvent();
                this.dataHandler.transitionToState(Constants.MENU);
            };
            this.btnDone.TouchUpInside += handleDone;

            // Setup Enter button.
            this.btnEnter = UIButton.FromType(UIButtonType.RoundedRect);
            this.btnEnter.SetTitle(Strings.enter, UIControlState.Normal);
            this.btnEnter.TitleLabel.Font = UIFont.FromName(
                    Constants.REGULAR_FONT_NAME, Utility.getButtonFontSizeByDeviceType());

            this.btnEnter = this.customizeButton(this.btnEnter,
                                UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_BLUE), device.deviceBounds.Width,
                                ViewUIConstants.STANDARD_HEIGHT_72);

            this.vwlOrderNumber.Frame = new CoreGraphics.CGRect(ViewUIConstants.X_POSITION_SIXTEENTH, vwlOrderNumber.Frame.Y,
                      ViewUIConstants.STANDARD_WIDTH + ViewUIConstants.X_POSITION_16, ViewUIConstants.STANDARD_HEIGHT_88);

            EventHandler handleEnter = delegate (Object sender, EventArgs e)
            {
                // The keyboard is dismissed before the event is built from the current field
                // values.
                showHideKeyboard();
                createEvent();
            };
            this.btnEnter.TouchUpInside += handleEnter;
            // The listener is started only when the device reports barcode capture. A
            // NullReferenceException from a missing listener is logged, and setup still finishes.
            if (device.isBarcodeDataCaptureAvailable == true)
            {
                try
                {
                    device.barcodeListener.start(this);
                }
                catch (NullReferenceException ex)
                {
                    Console.WriteLine("Couldn't start barcode listener:\n{0}",
                        ex.StackTrace);
                }
            }
        }

        /**
         * Update UI in this state based on changes to data fields or proceed
         * to next state.
         *
         * @param bSetVisible should the view for this activity be visible.
         */
        protected override void showUI(bool bSetVisible)
        {
            // Only a visible show adds the navigation bar, its title and the buttons; the layout
            // below runs on every call.
            if (bSetVisible == true)
            {
                this.View.AddSubview(navBar);
                navBar.PushNavigationItem(new UINavigationItem(Strings.action_create_event), true);
                if (btnDone != null)
                {
                    Controls.Add(btnDone);
                }
                if (btnScan != null)
                {
                    Controls.Add(btnScan);
                }
                if (btnPhoto != null)
                {
                    Controls.Add(btnPhoto);
                }
                if (btnEnter != null)
                {
                    Controls.Add(btnEnter);
                }
            }

            // Reset position of buttons to avoid position conflicts.
            repositionButtonsStepMode();
            // Each show clears the photo preview and the thumbnail list.
            removePhoto(null);

            if (vwlCreatedEvents != null)
            {
                Controls.Add(vwlCreatedEvents);
            }
            if (vwlMissingRefs != null)
            {
                Controls.Add(vwlMissingRefs);
            }

            this.PositionControls();
            // Only EVENT_TYPE_COBOL_BAG acts here. The stored reference, passed through
            // resetReferenceFieldDashes, is fed to onReadBarcode as if it had been scanned, so it
            // is upper-cased and goes through OnEditReference.
            switch (this.dataHandler.logicEventType)
            {
                case Constants.EVENT_TYPE_COBOL_BAG:
                    this.onReadBarcode(Utility.resetReferenceFieldDashes(this.dataHandler.fieldsFromModel[Constants.FIELD_REFERENCE], Constants.FIELD_REFERENCE));
                    break;
            }
        }

        /**
        * Display a toast.
        *
        * @param reference the reference to display.
        */
        private void showToast(string reference)
        {
            // The message depends on the reference and the type. For example, reference ABC with
            // any type but EVENT_TYPE_COBOL_BAG gives reference_created with ABC in the
            // placeholder, and an empty reference with EVENT_TYPE_COBOL_SHED gives
            // add_containers_to_piece. Any other case leaves the message empty.
            string strings = "";
            if (reference != "" && this.dataHandler.logicEventType != Constants.EVENT_TYPE_COBOL_BAG)
            {
                strings = Strings.reference_created.Replace(Constants.PLACEHOLDER_REFERENCE, reference);
            }
            else if (this.dataHandler.logicEventType == Constants.EVENT_TYPE_COBOL_SHED)
            {
                strings = Strings.add_containers_to_piece;
            }
            // The alert has no delegate and no buttons. It is shown on the main thread and closed
            // by a one-shot timer after two seconds, which also disposes it.
            UIAlertView alert = new UIAlertView(
                Utility.getAppTitleAndVersion(), strings, (IUIAlertViewDelegate)null, null);
            Action action = delegate
            {
                alert.Show();
                NSTimer.CreateScheduledTimer(TimeSpan.FromSeconds(2), delegate (NSTimer timer)
                {
                    alert.DismissWithClickedButtonIndex(0, true);
                    alert.Dispose();
                });
            };
            // Posting to the main thread lets showToast be called from any thread.
            InvokeOnMainThread(action);
        }

        /**
         * Hide the keyboard whenever a UI control loses focus.
         */
        private void showHideKeyboard()
        {
            // For each picker the check uses its fldValue.textField but resigns through
            // picker.fldValue. The reference and note fields are resigned unconditionally.
            if (vwlLocation.fldValue.textField.IsFirstResponder)
            {
                vwlLocation.picker.fldValue.ResignFirstResponder();
            }
            if (vwlEventType.fldValue.textField.IsFirstResponder)
            {
                vwlEventType.picker.fldValue.ResignFirstResponder();
            }
            if (vwlEventReason.fldValue.textField.IsFirstResponder)
            {
                vwlEventReason.picker.fldValue.ResignFirstResponder();
            }
            this.vwlReference.fldValue.ResignFirstResponder();
            this.vwlNote.fldValue.ResignFirstResponder();
            if (vwlContainer.fldValue.textField.IsFirstResponder)
            {
                vwlContainer.picker.fldValue.ResignFirstResponder();
            }
            if (vwlPiece.fldValue.textField.IsFirstResponder)
            {
                vwlPiece.picker.fldValue.ResignFirstResponder();
            }
            if (vwlOrderNumber.fldValue.textField.IsFirstResponder)
            {
                vwlOrderNumber.picker.fldValue.ResignFirstResponder();
            }
        }

        private void repositionButtonsStepMode()
        {
            // Lays the buttons out upward from the bottom of the screen. With a screen height H,
            // Done's top is H minus STANDARD_HEIGHT_152, truncated to int, minus
            // STANDARD_HEIGHT_88. The scan, photo and enter buttons then share one row
            // STANDARD_HEIGHT_88 higher and keep their X, so only X separates them.
            int height = (int)(UIScreen.MainScreen.Bounds.Height -
                ViewUIConstants.STANDARD_HEIGHT_152) - ViewUIConstants.STANDARD_HEIGHT_88;
            this.btnDone.Frame = new CoreGraphics.CGRect(this.btnDone.Frame.X, height,
                this.btnDone.Frame.Size.Width, ViewUIConstants.STANDARD_HEIGHT_88);
            height -= ViewUIConstants.STANDARD_HEIGHT_88;
            this.btnScan.Frame = new CoreGraphics.CGRect(this.btnScan.Frame.X, height,
                this.btnScan.Frame.Size.Width, ViewUIConstants.STANDARD_HEIGHT_60);
            this.btnPhoto.Frame = new CoreGraphics.CGRect(this.btnPhoto.Frame.X, height,
                this.btnPhoto.Frame.Size.Width, ViewUIConstants.STANDARD_HEIGHT_60);
            this.btnEnter.Frame = new CoreGraphics.CGRect(this.btnEnter.Frame.X, height,
                this.btnEnter.Frame.Size.Width, ViewUIConstants.STANDARD_HEIGHT_60);
            // The scroll content ends X_POSITION_44 below the top of the button row and keeps its
            // current width.
            this.scrollView.ContentSize = new CoreGraphics.CGSize(
                this.scrollView.ContentSize.Width, height + ViewUIConstants.X_POSITION_44);
        }

        /**
         * Reload the photo preview from the stored photos.
         */
        private void resetPhotosInUI()
        {
            this.LoadPhotosFromURLs();
        }

        public override void removePhoto(Uri photoURI)
        {
            // Every thumbnail is detached from its superview before the list is cleared, so none
            // stays drawn after the list forgets it.
            if (this.thumbnails != null && this.thumbnails.Count > 0)
            {
                this.thumbnails.ForEach(thumbnail => thumbnail.RemoveFromSuperview());
                this.thumbnails.Clear();
            }
            if (this.imagesLayout != null)
            {
                this.imagesLayout.RemoveFromSuperview();
            }
            if (this.previewMessage != null)
            {
                this.previewMessage.RemoveFromSuperview();
            }
            // A fresh message label is built with the reference_empty text, full screen width and
            // two lines; it is not added to any view here.
            this.previewMessage = new UILabel(new CoreGraphics.CGRect(
                    0, 0, UIScreen.MainScreen.Bounds.Width,
                    ViewUIConstants.STANDARD_HEIGHT_44));
            this.previewMessage.Lines = 2;
            this.previewMessage.LineBreakMode = UILineBreakMode.WordWrap;
            this.previewMessage.Font = UIFont.FromName(Constants.REGULAR_FONT_NAME,
                    Utility.getInstructionsFontSizeByDeviceType());
            this.previewMessage.TextColor = UIColor.DarkTextColor;
            this.previewMessage.Text = Strings.reference_empty;
        }

        /**
         * Event handler for when a new photo is taken successfully.
         *
         * @param sender sender of the event
         * @param e notification event arguments
         */
        internal void onPhotoCapturedEvent(object sender,
            IOSDevice.PhotoCapturedEventArgs e)
        {
            // The new photo is stored in the handler first, so the reload that follows includes
            // it.
            this.dataHandler.addPhoto(e.PhotoFileURI);
            this.LoadPhotosFromURLs();
        }

        /**
         * Handle the barcode being read.
         *
         * @param barcodeData contains the information from the barcode.
         */
        public override void onReadBarcode(string barcodeData)
        {
            // The text is set and then upper-cased, so a read of abc-12 ends as ABC-12.
            // OnEditReference then runs with a null sender, the same path as finishing a manual
            // edit.
            this.dataHandler.setDBarcodeFieldValue(false);
            vwlReference.fldValue.Text = barcodeData;
            vwlReference.fldValue.Font = UIFont.SystemFontOfSize(16);
            vwlReference.fldValue.Text = vwlReference.fldValue.Text.ToUpper();
            OnEditReference(null, EventArgs.Empty);
        }

        protected override void backButtonPressed()
        {
            // Goes back to whichever state the handler recorded as previous.
            transitionToState(this.dataHandler.previousState);
        }

        internal override void orientationChanged(NSNotification notification)
        {
            // On rotation the controls are laid out again, each list view gets its layout call
            // with null arguments, and the buttons are moved back against the new screen height.
            PositionControls();
            vwlCreatedEvents.navigationController_WillShowViewController(null, null);
            vwlMissingRefs.navigationController_WillShowViewController(null, null);
            repositionButtonsStepMode();
        }

        private void ReleaseDesignerOutlets()
        {

            // Each outlet is disposed and set to null, so a second call finds null and does
            // nothing.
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
        }
    }
}
