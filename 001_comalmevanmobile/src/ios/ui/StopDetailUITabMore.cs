namespace com.almevan.mobile.ios.ui
{
	using System;
	using System.Linq;
	using com.almevan.mobile.data;
    using Foundation;
    using System.CodeDom.Compiler;
    using UIKit;
	
	/// <summary>
	/// Title: StopDetailUITabMore
	/// *
	/// *
	/// Description:
	/// * This is the UI for the More tab in the Stop Detail state.  It displays data about the stop and must
	/// * update itself if the selected stop changes as the StopDetailUI state transitions to the other
	/// * tabs for data input and processing.
	/// *
	/// * States involved: StopDetailUI, StopDetailUITabMore
	/// * 
	/// * Started by events:
	/// * StopDetailUI::event PullData_Success
	/// * 
	/// * Handled events:
	/// * StopDetailUI::event stopChanged
	/// </summary>
    [Foundation.Register("StopDetailUITabMore")]
	public partial class StopDetailUITabMore : UIKit.UIViewController, ITabContent {

		#region Constructors
		public StopDetailUITabMore(StopDetailUI _tabhost) : base()
		{
			tabHost = _tabhost;
		}
		#endregion
		
		#region UI init
		/// <summary>
		/// initUI initializes the UI for this tab.  Unlike some UIs, this one initializes the UI
		/// as soon as the StopDetailUI opens, rather than when the tab is selected.
		/// </summary>
		protected void initUI()
		{
            // Initialize fields that will be shown in this UI
            lblPay.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_PAY);
            lblDesc.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_DESC);
            lblPriority.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_PRIORITY);
            lblPackageType.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_TYPE);

            // Initialize the Job drop-down box
            cbJobMore.init(EcChoiceBox.MODE_NORMAL, this.NavigationController.TopViewController, 
			               DataState.dataHandler.jobChoiceText);
			cbJobMore.initAttributes(EcBaseView.wrapCore.fldRowHeight, null, null, Color.TAB_TEXT_JOB, 
				EcImageView.wrapCore.otherPhotoRequired, null, null, null, Color.TAB_TEXT_JOB,
				EcChoiceBox.wrapCore.fldChoiceTextPointSize);
			cbJobMore.setAutoLayout(ContentView.Width);
			cbJobMore.AddJobListener(this);
		}
		
		/// <summary>
		/// setValues will set the contents of all the UI controls for this tab.
	    /// Normally it would set routine fields blank or zero when no stop is selected.
	    /// However, since the MORE page fields are rarely used, for them we don't need to bother.
	    /// </summary>
		protected void setValues()
		{
			if(ApplicationData.b2HardwarePresent) {
	    		cbJobMore.setB2SDK(ApplicationData.mB2Service, ApplicationData.b2Exam);
            }

            // retrieve the list of available jobs
            cbJobMore.setChoiceList(DataState.dataHandler.stopData.JobChoices);

            // Initialize fields that will be shown in this UI
            lblPay.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_PAY);
            lblDesc.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_DESC);
            lblPriority.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_PRIORITY);
            lblPackageType.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_TYPE);

            // restore values
            cbJobMore.setSelectedIndex(DataState.dataHandler.stopData.iJobIndex);

            // copy over available text values
            fieldAction.Text = DataState.dataHandler.stopData.FieldAction;
            fieldService.Text = DataState.dataHandler.stopData.FieldService;
            fieldSee.Text = DataState.dataHandler.stopData.FieldSee;
            fieldDesc.Text = DataState.dataHandler.stopData.FieldDescription;
            fieldPriority.Text = DataState.dataHandler.stopData.FieldPriority;
            fieldPieces.Text = DataState.dataHandler.stopData.FieldPieces;
            fieldWeight.Text = DataState.dataHandler.stopData.FieldWeight;
            fieldPackageType.Text = DataState.dataHandler.stopData.FieldPackageType;
            fieldPhone.Text = DataState.dataHandler.stopData.FieldPhone;
            fieldPay.Text = DataState.dataHandler.stopData.FieldPay;

            // set visibility of editable selectors based on state
            DataState.dataHandler.setFieldVisibility(
                cbJobMore, fieldAction, fieldService, fieldSee, fieldDesc, fieldPriority,
                fieldPieces, fieldWeight, fieldPackageType, fieldPhone, fieldPay, null);
		}
		#endregion
		
		#region Event handling
		/// <summary>
		/// jobChanged will respond to a change in the Job type sent by the user.
		/// </summary>
		public void jobChanged(Object sender, JobSelectedEventArgs e)
		{
			if(e != null) {
				// if the job code is different than what was there before, change the job code in
				// the data state, otherwise ignore it (opening the choice box and then leaving without
				// changing anything should be harmless)
				if (DataState.dataHandler.currentStop.JobCode != null) {
					if(!DataState.dataHandler.currentStop.JobCode.Equals(e.getCode())) {
						DataState.dataHandler.changeJobCode(e.getCode());

                        // on change, reset the text of editable text fields to match defaults from
                        // the job code (useful for when job type changes after stop selection)
                        fieldDesc.Text = DataState.dataHandler.stopData.FieldDescription; // "description"
                        fieldPieces.Text = DataState.dataHandler.stopData.FieldPieces; // "piece count"
                        fieldWeight.Text = DataState.dataHandler.stopData.FieldWeight; // "weight"
                        fieldPackageType.Text = DataState.dataHandler.stopData.FieldPackageType; // "package type"
                        fieldPay.Text = DataState.dataHandler.stopData.FieldPay; // "pay"
                        fieldPhone.Text = DataState.dataHandler.stopData.FieldPhone; // "phone"
                        fieldPriority.Text = DataState.dataHandler.stopData.FieldPriority; // "priority"

                        // "seal", "tape", "time", "see", "action", "service" don't have user-settable defaults.
                        fieldSee.Text = DataState.dataHandler.stopData.FieldSee;
                        fieldAction.Text = DataState.dataHandler.stopData.FieldAction;
                        fieldService.Text = DataState.dataHandler.stopData.FieldService;
                        // then the job's fields as the tab shows them on opening
                        DataState.dataHandler.setTabMoreValues(DataState.dataHandler.getCurrentJobData(-1).jobStop);

                        // Adjust visibility of controls
                        DataState.dataHandler.setFieldVisibility(cbJobMore, fieldAction, fieldService, 
                            fieldSee, fieldDesc, fieldPriority, fieldPieces, fieldWeight, 
                            fieldPackageType, fieldPhone, fieldPay, null);
					}
				}
			}
		}		

		/// <summary>
		/// DidReceiveMemoryWarning is called if the landeVo app receives a system memory low warning
		/// message.
		/// </summary>
		public override void DidReceiveMemoryWarning()
		{
			// The "View" property automatically loads its view, causing onremove and dispose to thrash.
			// Use _view instead, which is the real field.
			if(_view != null)  { // make sure the view is loaded
				handleMemoryWarning();
			}
		}
		#endregion
		
		#region Designer
		public override void ViewDidLoad()
		{
		    base.ViewDidLoad();
			
			// Perform any additional setup after loading the view, typically from a nib.
			initUI();
			isLoaded = true;
		}
		
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldAction { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldDesc { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldPackageType { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldPay { get; set; }

	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldPhone { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldPieces { get; set; }

	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldPriority { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldSee { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldService { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel fieldWeight { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel lblDesc { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel lblPackageType { get; set; }

	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel lblPay { get; set; }
	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    UIKit.UILabel lblPriority { get; set; }

	    [Outlet]
	    [GeneratedCode("iOS Designer", "1.0")]
	    EcChoiceBox cbJobMore { get; set; }
	    
		void ReleaseDesignerOutlets()
		{
		}
		#endregion
		
		#region Private fields
		private StopDetailUI tabHost;
		private EcChoiceBox jobChoiceBox;

		private UIKit.UILabel actionLabel;
		private UIKit.UILabel descLabel;
		private UIKit.UILabel packageTypeLabel;
		private UIKit.UILabel payLabel;
		private UIKit.UILabel phoneLabel;
		private UIKit.UILabel piecesLabel;
		private UIKit.UILabel priorityLabel;
		private UIKit.UILabel seeLabel;
		private UIKit.UILabel serviceLabel;
		private UIKit.UILabel weightLabel;
		private UIKit.UILabel descCaptionLabel;
		private UIKit.UILabel packageTypeCaptionLabel;
		private UIKit.UILabel payCaptionLabel;
		private UIKit.UILabel priorityCaptionLabel;

        /// <summary>
        /// UserInterfaceIdiomIsPhone returns "true" when the device is an IOS phone, and "false" when
        /// it is an IPad.
        /// </summary>
        static bool UserInterfaceIdiomIsPhone { get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; } }
		#endregion
	}
}
