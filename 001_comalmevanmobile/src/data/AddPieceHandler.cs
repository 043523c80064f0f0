using System;
using com.almevan.mobile.http;
using com.almevan.mobile.ui;
using System.Runtime.CompilerServices;
using static com.almevan.mobile.data.DataHandler;

#if __UNIFIED__
using UIKit;
#endif

namespace com.almevan.mobile.data
{
	public partial class AddPieceHandler : ScanOnOffHandler
	{
		public IChoiceBox cbJobStopPU;
		public IChoiceBox cbJobStopDL;
		public IChoiceBox cbPackageType;
		public IChoiceBox cbContainer;
		public ITextField tfPieceAlias;

		public const string NEW_CONTAINER_DOUBLE_ENTRY = "double entry";
		public string previousPieceReference;
		public bool bDisplayingDialog;
		public bool bDlWasAutomaticallySelected;
		public bool bBarcodeScanIsNewContainer;
		public int previousContainerIndex;

		public static string AUTOGEN_STRING {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return "autogen"; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void loadStateInput(object stateInput)
		{
			StopPassedData stopPassedData = (StopPassedData)stateInput;
			this.job = stopPassedData.Job;

			this.loadJobStopPUAndDL();
			this.loadPieceType();
			this.loadPackageType();
			this.loadContainer();

			this.clearPieceAlias();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void loadPieceType()
		{
			this.Responses.loadEventTypes(cbPieceType, null);
			this.setChoice(cbPieceType, "");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void loadPackageType()
		{
			Client.Application.ecRequest(ProcessCodes.GET_PACKAGE_TYPES, null);

			bool bOK = !this.PassedData.handleErrors();
			if (bOK == false)
				return;

			this.Responses.loadEventTypes(cbPackageType, null);
			this.setChoice(cbPackageType, "");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void loadContainer()
		{
			if (app.getSettingAsBoolean(ProcessCodes.PROCESS_Scan_On) == false)
			{
				// deleted containers get in the way of processing
				this.Responses.loadContainers(this.cbContainer, true);
			}
			else {
				this.Responses.loadContainers(this.cbContainer, false, Responses.ActionAdd);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void newContainerSelected(ButtonListener scanPressed)
		{
			promptTitle = AppDef.Labels.PROMPT_ENTER_CONTAINER_NAME;
			promptMessage = "";

			string containerName = app.getSettingAsString(ProcessCodes.CONTAINER_REFERENCE_NAME);
			if (string.IsNullOrEmpty(containerName) == true)
				containerName = "";

			promptNoResponse = new ButtonSpec(AppDef.Labels.PORMPT_NO);
			promptYesResponse = new ButtonSpec(AppDef.Labels.PORMPT_YES, delegate (object barcodeScanner)
			{
				this.addNewContainer((string)barcodeScanner, true);
			});

			promptNoResponse.setListener(scanPressed);
			promptYesResponse.setListener(
				delegate (object data)
				{
					string typedContainerName = this.containerPromptTextField.getText().Trim();
					if (typedContainerName == "")
					{
						this.showPromptDialog();
					}
					else {
						this.addNewContainer(typedContainerName, false);
					}
				});

			this.showPromptDialog(containerName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void addNewContainer(string containerName, bool bFromScanner)
		{
			app.handleContainerReference(cbContainer, containerName, "" + this.jobID);

			app.handleErrors(
				delegate (object data)
				{
					this.bBarcodeScanIsNewContainer = bFromScanner;
					this.loadContainer();

					if (bFromScanner == false)
						this.addPiece(false, false, tfContainerPromptTextField);
				}, null, AppDef.ALERT_ERROR
			);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void loadJobStopPUAndDL()
		{
			if (app.getSettingAsBoolean(ProcessCodes.PROCESS_Scan_On) == true)
				this.loadJobStopPUAndDL_ScanOn();
			else {
				this.loadJobStopPUAndDL_ScanOff();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void loadJobStopPUAndDL_ScanOff()
		{
			Job job = this.job;
			if (job == null)
				job = this.selectedJob;

			if (job == null)
				return;

			this.cbJobStopPU.removeAll();
			this.cbJobStopDL.removeAll();

			if (this.isAPickup()) 
			{
				if (JobType.isNone(job.Type)) 
				{
					this.cbJobStopPU.add(new NVPair(Responses.PLEASE_SELECT, "0"));
					this.cbJobStopDL.add(new NVPair(Responses.PLEASE_SELECT, "0"));
				}
				else {
					// iOS note - if Responses is modified, Responses.reset must be called.
					// Also, because this list is applicable to the whole process, modifying it need to be a copy (and a deep copy
					// if we later decide to modify the objects in the list)

					object choices = Responses.getChoices(JobType.isLocal(job.Type) == true ? jobStopPUChoices : jobStopPUChoicesNotLocal);

					// it is possible that this.JobStopsPU is already locked, but we need it because the call to getChoices updates these
					// values based on existing job stops
					lock (this.SyncObj)
					{
						if (this.JobStopsPU.Count == 0)
						{
							bool bCancelled = app.createJobStop(job, Responses.JobStopType_PU);
							if (bCancelled == true)
								return;
						};

						// Note of interest: IAssociatedObject will cause problems with Xamarin.iOS
						NVPair choicePU = new NVPair(StringX.null2Empty(this.JobStopsPU[0].NameF), StringX.null2Empty(this.JobStopsPU[0].ReferenceF));
						this.cbJobStopPU.setChoices(choicePU, choices);
						this.cbJobStopPU.setSelection(0);
					}

					object destinationChoices;
					if (JobType.isSimpleDelivery(job.Type))
						destinationChoices = this.Responses.getChoices(this.jobStopDLChoices);
					else {
						destinationChoices = this.Responses.getChoices(this.jobStopDLTrioChoices);
						this.Responses.filter(destinationChoices, new Responses.FilterOutAll());
					}

					this.cbJobStopDL.setChoices(destinationChoices);
				}
			}
			else {
				this.loadJobStopByRef(jobStopDLChoices, cbJobStopDL);
			}

			this.bDlWasAutomaticallySelected = false;

			this.clearChoice();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void loadJobStopPUAndDL_ScanOn()
		{
			Job job = this.job;
			if (job == null)
				job = this.selectedJob;

			if (job == null)
				return;

			this.cbJobStopPU.removeAll();
			this.cbJobStopDL.removeAll();

			if (this.isAPickup())
			{
				if (JobType.isNone(job.Type))
				{
					this.cbJobStopPU.add(new NVPair(Responses.PLEASE_SELECT, "0"));
					this.cbJobStopDL.add(new NVPair(Responses.PLEASE_SELECT, "0"));
				} else {
					object choices = Responses.getChoices(JobType.isLocal(job.Type) == true ? jobStopPUChoices : jobStopPUChoicesNotLocal);

					// it is possible that this.JobStopsPU is already locked, but we need it because the call to getChoices updates these
					// values based on existing job stops
					lock (this.SyncObj)
					{
						if (this.JobStopsPU.Count == 0)
						{
							bool bCancelled = app.createJobStop(job, Responses.JobStopType_PU);
							if (bCancelled == true)
								return;
						};

						NVPair choicePU = new NVPair(StringX.null2Empty(this.JobStopsPU[0].NameF), StringX.null2Empty(this.JobStopsPU[0].ReferenceF));
						this.cbJobStopPU.setChoices(choicePU, choices);
						this.cbJobStopPU.setSelection(0);
					}

  					object destinationChoices;
					if (JobType.isSimpleDelivery(job.Type))
						destinationChoices = this.Responses.getChoices(this.jobStopDLChoices);
					else {
						destinationChoices = this.Responses.getChoices(this.jobStopDLTrioChoices);
						this.Responses.filter(destinationChoices, new Responses.FilterOutAll());
					}

					this.cbJobStopDL.setChoices(destinationChoices);
				}
			} else {
				this.loadJobStopByRef(jobStopDLChoices, cbJobStopDL);
			}

			this.bDlWasAutomaticallySelected = false;

			this.clearChoice();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void loadEventTypes(bool bAddItemNone)
		{
			if (bAddItemNone == true)
				this.Responses.loadEventTypes(cbPieceType, Responses.ItemNone);
			else {
				this.Responses.loadEventTypes(cbPieceType, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setSelectedPU()
		{
			if (this.selectedJobStop == null)
				this.selectedJobStop = this.cbJobStopPU.getSelection() as JobStop;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void setSelectedDL(int index)
		{
			this.cbJobStopDL.setSelection(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void clearReference()
		{
			// we do this so that when we go back through this state, the reference is cleared
			if (this.Responses.getColl(Responses.DS_ADD_PIECE_REFERENCE_JOBSTOPS).containsKeyAt(0))
			{
				((HttpParameterCollection)app.Context.Requests.ParametersCol).setOrAdd("jobStopID", "0"); // "0" indicates that pieces HQ->HL is not confirmed
			}
		}

		/*
		 * sPieceReference comes from the text field via updateKeyboard
		 */
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void enterButtonPressed(bool bFromBarcodeScanner)
		{
			app.logToServer("AddPiece", "Enter: " + this.tfPieceReference.getText(), 1);

			// Warning: don't know if getIndex returns -1 (index of not found in list)
			// every time the item doesn't exist
			int index = this.cbPackageType.getIndex();
			if (index < 0)
			{
				app.postErrorAlert(AppDef.Labels.PROMPT_MISSING_PACKAGE_TYPE);
				return;
			}

			bool bValid = this.validateSelectedChoice();
			if (bValid == false)
				return;

			this.previousPieceReference = this.loadedPieceReference;
			this.previousContainerIndex = cbContainer.getIndex();

			// only load it once. Otherwise, Xamarin.iOS misses fields on a reload. Maybe Responses is being re-created.
			if (this.Responses.getColl(Responses.DS_ADD_PIECE_REFERENCE_JOBSTOPS).ItemCount == 0)
			{
				app.logToServer("AddPiece", "Enter1: " + sPieceReference, 2);
				app.setRequestParameter("pieceReference", sPieceReference);
				app.ecRequest(ProcessCodes.GET_PIECE_REFERENCE_JOB_STOPS, delegate (object data)
				{
					app.logToServer("AddPiece", "Enter2: " + sPieceReference, 2);

					this.interpretPieceReference(bFromBarcodeScanner);
				});
			} else {
				this.interpretPieceReference(bFromBarcodeScanner);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void interpretPieceReference(bool bFromBarcodeScanner)
		{
			// Warning: we're assuming that entering a reference number should
			// always use the same package type/container.
			this.askPieceReference(bFromBarcodeScanner);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void processPieceNotFound(string sPieceReference, bool bFromBarcodeScanner)
		{
			this.portalMessage = Responses.translate(AppDef.Text.MSG_DESTINATION_PIECE_NOT_FOUND);

			this.Responses = Responses4JobStopPickup;
			if (Responses.getColl(Responses.DS_JOB_STOP_PICKUP_JOB_STOPS).ItemCount == 0)
			{
				this.loadJobStopByRef(handleDSJobStopPickupJobStops, this.cbJobStopPU);
			}
			else {
				this.handleDSJobStopPickupJobStops();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void askAddPiece(bool bFromBarcodeScanner)
		{
			promptNoResponse = new ButtonSpec(AppDef.Labels.PORMPT_NO);
			promptYesResponse = new ButtonSpec(AppDef.Labels.PORMPT_YES, delegate (object data)
			{
				this.askAddPieceReplyYes(bFromBarcodeScanner);
			});

			promptTitle = "";
			promptMessage = AppDef.Text.MSG_ADD_PIECE;

			Responses oldResponses = this.Responses;
			this.Responses = Responses4CreateRequest;
			this.Responses.createRequest(ProcessCodes.GET_BILLING_TYPES);

			bool bOffline = app.ConnectionType == ConnType.Offline;
			if (bOffline == false)
				showPromptDialog(delegate (object data) { app.hideProcessingDialog(); }, null);

			app.ecRequestAsync(ProcessCodes.GET_BILLING_TYPES, delegate (object data)
			{
				this.Responses = oldResponses;
				showPromptDialog();
			},
				delegate (object data) { this.Responses = oldResponses; }
			);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void autoGeneratePressed(object data)
		{
			this.addPiece(true, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void askAddPieceReplyYes(bool bFromBarcodeScanner)
		{
			this.Responses = this.Responses4GetJobStopPickupChoices;

			promptTitle = AppDef.Labels.PROMPT_ENTER_TRACKING_NUMBER;
			promptNoResponse = new ButtonSpec(AppDef.Labels.PROMPT_AUTO_GENERATE, AddPieceHandler.AUTOGEN_STRING, new ButtonListener(autoGeneratePressed));
			promptYesResponse = new ButtonSpec(AppDef.Labels.ENTER, new ButtonListener(delegate (object data)
			{
				string sReference = this.handlePromptTextEntry();

				if (sReference == null)
				{
					this.askAddPieceReplyYes(bFromBarcodeScanner);
					return;
				}
				else {
					this.addPiece(false, false);
				}
			}));

			string sPieceRef = this.bDisplayingDialog == true ? this.previousPieceReference : "";
			if (StringX.isNullOrEmpty(sPieceRef) == false)
			{
				int idx = sPieceRef.IndexOf("-");
				if (idx >= 0)
					sPieceRef = sPieceRef.Substring(0, idx);
			}

			this.bDisplayingDialog = true;
			this.showPromptDialog(sPieceRef);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void addPiece(bool bAutoGenerateReference, bool bFromBarcodeScanner)
		{
			this.addPiece(bAutoGenerateReference, bFromBarcodeScanner, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void addPiece(bool bAutoGenerateReference, bool bFromBarcodeScanner, IFocusable setFocusTo)
		{
			if (bAutoGenerateReference == true)
				this.sPieceReference = null;

			bool bDoubleEntry = this.cbContainer.getDataAsString() == NEW_CONTAINER_DOUBLE_ENTRY;
			if (bDoubleEntry == true)
			{
				promptTitle = AppDef.Labels.PROMPT_ENTER_CONTAINER_NAME;

				containerPromptTextField.setText("");

				promptNoResponse = new ButtonSpec(AppDef.Labels.PORMPT_NO);
				promptYesResponse = new ButtonSpec(AppDef.Labels.PORMPT_YES, delegate (object data)
				{
					this.addPiece(bAutoGenerateReference, bFromBarcodeScanner, tfContainerPromptTextField == null ? setFocusTo : tfContainerPromptTextField);
				});

				promptNoResponse.setListener(
					delegate (object data)
					{
						this.addPieceNoResponse();
					});
				promptYesResponse.setListener(
					delegate (object data)
					{
						string typedContainerName = this.containerPromptTextField.getText().Trim();
						if (typedContainerName == "")
						{
							this.previousPieceReference = this.sPieceReference == null ? this.loadedPieceReference : this.sPieceReference;
							this.showPromptDialog();
						}
						else {
							if (this.previousPieceReference == this.loadedPieceReference)
								this.sPieceReference = AppDef.Text.AUTO_GENERATE_PIECE_REFERENCE;

							this.addNewContainer(typedContainerName, bFromBarcodeScanner);
							// typed, the piece was added once the container was
							if (bFromBarcodeScanner == true)
								this.addPiece(false, bFromBarcodeScanner, containerPromptTextField);
						}
					});

				this.showPromptDialog();
			} else {
				if (bBarcodeScanIsNewContainer == false)
				{
					app.handleErrors(
						delegate (object data)
						{
							this.addPieceNoConfirm();
						},
						null, AppDef.ALERT_ERROR);
				}
				else {
					// we keep AddPiece alive when container prompt is shown during barcode scan, i.e. alive after a double prompt
					this.bBarcodeScanIsNewContainer = false;
				}
			}
		}
	}

}
