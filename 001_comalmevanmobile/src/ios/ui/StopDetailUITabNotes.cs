namespace com.almevan.mobile.ios.ui
{
	using System;
	using System.CodeDom.Compiler;
	using com.almevan.mobile.data;
	using Foundation;
	using UIKit;
	using CoreGraphics;
	
	/// <summary>
	/// Title: StopDetailUITabNotes
	/// *
	/// *
	/// Description:
	/// * This is the UI for the Notes tab in the Stop Detail state.  It displays data about the stop and must
	/// * update itself if the selected stop changes as the StopDetailUI state transitions to the other
	/// * tabs for data input and processing.
	/// *
	/// * States involved: StopDetailUI, StopDetailUITabNotes
	/// * 
	/// * Started by events:
	/// * StopDetailUI::event PullData_Success
	/// * 
	/// * Handled events:
	/// * StopDetailUI::event stopChanged
	/// </summary>
	[Foundation.Register("StopDetailUITabNotes")]
	public partial class StopDetailUITabNotes : UIKit.UIViewController, ITabContent {
	    #region Constructors
		public StopDetailUITabNotes(StopDetailUI _tabHost) : base ()
		{
			tabHost = _tabHost;
		}
	    #endregion
	
		#region UI init
		/// <summary>
		/// initUI initializes the UI for this tab.  Unlike typical landeVo states, this UI is initialized
		/// as part of showUI.
		/// </summary>
	    protected void initUI()
	    {
            // Initialize the Job drop-down box
            cbJobNotes.init(EcChoiceBox.MODE_NORMAL, this.NavigationController.TopViewController, 
		                DataState.dataHandler.jobChoiceText);
		    cbJobNotes.initAttributes(EcBaseView.wrapCore.fldRowHeight, null, null, Color.TAB_TEXT_JOB, 
		        EcImageView.wrapCore.otherPhotoRequired, null, null, null, Color.TAB_TEXT_JOB,
		        EcChoiceBox.wrapCore.fldChoiceTextPointSize);
		    cbJobNotes.setAutoLayout(ContentView.Width);
		    cbJobNotes.AddJobListener(this);

            // Initialize the UI labels
            lblAuth.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_AUTH);
            lblOrderAlias.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_ORDER_ALIAS);
            lblCaller.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_CALLER);
            lblCallerPhone.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_CALLER_PHONE);
            lblCustomerName.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_CUSTOMER_NAME);
            
		    notesA.setAutoHeight(Variables.NOTES_LINE_HEIGHT);
		    notesB.setAutoHeight(Variables.NOTES_LINE_HEIGHT);
		    notesC.setAutoHeight(Variables.NOTES_LINE_HEIGHT);
		    notesD.setAutoHeight(Variables.NOTES_LINE_HEIGHT);
            notesE.setAutoHeight(Variables.NOTES_LINE_HEIGHT);
	    }
	
		/// <summary>
		/// setValues will read the currently selected stop and set the value fields of all the
		/// data entry controls.
		/// </summary>
		internal void setValues()
		{
			if(ApplicationData.b2HardwarePresent) {
	    		cbJobNotes.setB2SDK(ApplicationData.mB2Service, ApplicationData.b2Exam);
            }

		    // Always make sure the choice box is using the proper list
			cbJobNotes.setChoiceList(DataState.dataHandler.stopData.JobChoices);
		    cbJobNotes.setSelectedIndex(DataState.dataHandler.stopData.iJobIndex);

		    // Initialize the UI labels
		    lblAuth.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_AUTH);
		    lblOrderAlias.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_ORDER_ALIAS);
		    lblCaller.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_CALLER);
		    lblCallerPhone.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_CALLER_PHONE);
		    lblCustomerName.Text = DataState.dataHandler.getLabelText(ApplicationData.RESID_TEXT_CUSTOMER_NAME);

		    // insert values
		    fieldCallerPhone.Text = DataState.dataHandler.stopData.CallerPhone;
		    fieldCustomerName.Text = DataState.dataHandler.stopData.CustomerName;
		    fieldAuth.Text = DataState.dataHandler.stopData.Authorization;
		    fieldCaller.Text = DataState.dataHandler.stopData.Caller;
		    fieldOrderAlias.Text = DataState.dataHandler.stopData.OrderFlags + " - " + DataState.dataHandler.stopData.OrderAlias;

		    DataState.dataHandler.setNotesText(notesA, notesTexts.notes, notesB, notesC,
		        notesD, notesE, tLine1, tLine2, tLine3, tLine4, tLine5, JobChosen);

            // set visibility of editable selectors based on state
            DataState.dataHandler.setFieldVisibility(cbJobNotes, null, null, null, null, null, 
				null, null, null, null, null, null);
		}
		#endregion
	
		#region Event handling	
		/// <summary>
		/// jobChanged will be called when the job type drop-down box changes.  It should update the
		/// current stop's data to match the new job code.  It won't update the controls.
		/// Passing a null for the event args will refresh values without in-state changes.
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
				    }
			    }
		    }
   		    // retrieve corresponding index in the job list has a modest cost.
   		    // wait until after the job code has been changed to refresh the index value.
   		    JobChoiceData jobData = DataState.dataHandler.getCurrentJobData(-1);
		    DataState.dataHandler.setTabNotesValues(jobData.jobStop);

		    DataState.dataHandler.setNotesText(notesA, notesTexts.notes, notesB, notesC,
		        notesD, notesE, tLine1, tLine2, tLine3, tLine4, tLine5, JobChosen);

		    // update visibility of controls based on current selections
		    DataState.dataHandler.setFieldVisibility(cbJobNotes, null, null, null, null, null, null, 
				null, null, null, null, null);
	    }
		#endregion
		
		#region Designer
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			
			initUI();
			isLoaded = true;
		}

		/// <summary>
		/// Controls found in the nibfile
		/// </summary>
		[Outlet]
		UIViewWithLabel notesA {get; set;}
		[Outlet]
		UIViewWithLabel notesB {get; set;}
		[Outlet]
		UIViewWithLabel notesC {get; set;}
		[Outlet]
		UIViewWithLabel notesD {get; set;}
		[Outlet]
		UIViewWithLabel notesE { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		EcChoiceBox cbJobNotes { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel fieldAuth { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel fieldCaller { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel fieldCallerPhone { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel fieldCustomerName { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel fieldOrderAlias { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel lblAuth { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel lblCaller { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel lblCallerPhone { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel lblCustomerName { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIKit.UILabel lblOrderAlias { get; set; }
		
		void ReleaseDesignerOutlets()
		{
		}
		#endregion
		
		/// <summary>
		/// Private fields not declared in a designer block
		/// </summary>
		protected StopDetailUI tabHost;
		/// <summary>
		/// The following UI controls are represented in this UI
		/// </summary>
		private CoreGraphics.CGRect preferredSize;
		private UIViewWithLabel notesViewA;
		private UIViewWithLabel notesViewB;
		private UIViewWithLabel notesViewC;
		private UIViewWithLabel notesViewD;
		private UIViewWithLabel notesViewE;
		private EcChoiceBox jobChoiceBox;
		
		private UIKit.UILabel authLabel;
		private UIKit.UILabel callerLabel;
		private UIKit.UILabel callerPhoneLabel;
		private UIKit.UILabel customerNameLabel;
		private UIKit.UILabel orderAliasLabel;
		private UIKit.UILabel authCaptionLabel;
		private UIKit.UILabel callerCaptionLabel;
		private UIKit.UILabel callerPhoneCaptionLabel;
		private UIKit.UILabel customerNameCaptionLabel;
		private UIKit.UILabel orderAliasCaptionLabel;

        /// <summary>
        /// UserInterfaceIdiomIsPhone returns "true" when the device is an IOS phone, and "false" when
        /// it is an IPad.
        /// </summary>
        static bool UserInterfaceIdiomIsPhone { get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; } }
	}
}
