/*
 * Fills the stop detail screen's tabs from the job stop that stopInfoList currently points at.
 * selectStop always refreshes the info tab. It then refreshes the first of the jobs, more and
 * notes tabs whose display flag is set, checked in that order. loadJobs uses the same order to
 * pick which tab's job choice box to fill. The info labels come as a pickup set and a DL set, and
 * the jobs tab reuses the same filling code with its own labels. completeStop and acknowledgeStop
 * post a stop event under an automatic POD name when one exists.
 */
using System;
using com.almevan.compatibility.java;
using System.Text;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
	public partial class StopDetailHandler : DataHandler
	{
		public int jobStopIndex;

		public ILabel stopName;
		public ILabel stopAddress;
		public ILabel stopCity;
		public ILabel stopZip;
		public ILabel stopRoom;
		public ILabel stopScheduledTime;
		public ILabel stopScheduledDate;

		public ILabel stopNameDL;
		public ILabel stopAddressDL;
		public ILabel stopCityDL;
		public ILabel stopZipDL;
		public ILabel stopRoomDL;
		public ILabel stopScheduledTimeDL;
		public ILabel stopScheduledDateDL;

		public ILabel stopSee;
		public ILabel stopPhone;
		public ILabel stopEarly;
		public ILabel stopLate;
		public ILabel stopPieces;
		public ILabel stopWeight;
		public ILabel stopService;
		public ILabel stopPriority;
		public ILabel stopPackage;
		public ILabel stopSite;
		public IButton ackButton;
		public IButton stopCompleteButton;

		public ILabel jobsHeader;
		public IChoiceBox jobsCbJob;

		public ILabel jobsNamePU;
		public ILabel jobsAddressPU;
		public ILabel jobsCityPU;
		public ILabel jobsZipPU;
		public ILabel jobsRoomPU;
		public ILabel jobsScheduledTimePU;
		public ILabel jobsScheduledDatePU;

		public ILabel jobsIntermediateStops;

		public ILabel jobsNameDL;
		public ILabel jobsAddressDL;
		public ILabel jobsCityDL;
		public ILabel jobsZipDL;
		public ILabel jobsRoomDL;
		public ILabel jobsScheduledTimeDL;
		public ILabel jobsScheduledDateDL;

		public IChoiceBox moreCbJob;
		public ILabel moreJob;
		public ILabel moreAction;
		public ILabel moreSee;
		public ILabel morePhone;
		public ILabel morePieces;
		public ILabel moreWeight;
		public ILabel moreService;
		public ILabel morePriority;
		public ILabel moreDescription;
		public ILabel morePackageType;
		public ILabel moreDriverPay;

		public IChoiceBox notesCbJob;
		public ILabel notesJob;
		public ILabel notesAuthLabel;
		public ILabel notesAuth;
		public ILabel notesCustomer;
		public ILabel notesCaller;
		public ILabel notesCallerPhone;
		public ILabel notesOrderAliasLabel;
		public ILabel notesOrderAlias;
		public ILabel notesALabel;
		public ILabel notesA;
		public ILabel notesBLabel;
		public ILabel notesB;
		public ILabel notesCLabel;
		public ILabel notesC;
		public ILabel notesDLabel;
		public ILabel notesD;
		public ILabel notesELabel;
		public ILabel notesE;

		public virtual void loadJobs()
		{
			if (bDisplayTabJobs)
			{
				loadJobs(jobsCbJob);
			}
			else if (bDisplayTabMore)
			{
				loadJobs(moreCbJob);
			}
			else if (bDisplayTabNotes)
			{
				loadJobs(notesCbJob);
			}
		}

		/// <summary>
		/// Lists the job stops associated with poBen's DefJbStpJobStopID, one item per job keyed by
		/// its jobStopID so that the tab setters can jump to the current stop's item; each label
		/// reads "Job #" plus the job number, with column 0 fixed at 140 wide.
		/// </summary>
		public virtual void loadJobs(IChoiceBox cbJobs)
		{
			cbJobs.Clear();
			Vector v = AssociatedObjectList.getAssociatedObjectList(PHTRuntime.poBen.DefJbStpJobStopID);
			int nSize = v.Size();
			JobStopItem jsItem;
			ChoiceBoxItem cbItem;
			for (int i = 0; i < nSize; i++)
			{
				jsItem = (JobStopItem)v.ElementAt(i);
				cbItem = new ChoiceBoxItem(jsItem.jobStopID);
				cbItem.setLabel(cbJobs.window, 0, 0, "Job #" + jsItem.jobNumber + ": ");
				cbItem.colWidth[0] = 140;
				cbItem.addColumn(jsItem.jobNumber);
				cbJobs.addItem(cbItem);
			}
		}

		public virtual void selectStop()
		{
			// jsItem is passed to the more and notes setters; the info and jobs setters read the
			// current element again themselves.
			JobStopItem jsItem = (JobStopItem)stopInfoList.getCurrentElement();
			setTabInfoValues();
			if (bDisplayTabJobs)
			{
				setTabJobsValues();
			}
			else if (bDisplayTabMore)
			{
				setTabMoreValues(jsItem);
			}
			else if (bDisplayTabNotes)
			{
				setTabNotesValues(jsItem);
			}
			// jobStopIndex goes back to 0 at the start of the list, and from 1 to 0 when the list
			// is not multi-stop; any other value is kept.
			if (stopInfoList.atStart())
			{
				jobStopIndex = 0;
			}
			else if (jobStopIndex == 1 && !stopInfoList.isMultiStop())
			{
				jobStopIndex = 0;
			}
		}

		/// <summary>
		/// A null label is left alone; an unset text clears the label, so a blank field never
		/// shows what an earlier stop wrote there.
		/// </summary>
		protected virtual void setLabelText(ILabel lbl, string text)
		{
			if (lbl != null)
			{
				lbl.setText(text);
			}
		}

		public virtual void setJobColor(JobStopItem jsItem, ILabel jobLabel)
		{
			// The colour key includes the job number, so job 7 reads MANIFEST_JOB_7_COLOR; the
			// effect it changes is named imgJobColor plus the label's name.
			string colorStr = runtime.getSVEValue("MANIFEST_JOB_" + jsItem.jobNumber + "_COLOR");
			int colorInt = StringHelpers.colorStringToColorInt(colorStr);
			runtime.featureManager.changeEffect("imgJobColor" + jobLabel.getName(), colorInt);
		}

		public virtual void initButtons()
		{
			if (stopInfoList.isMultiStop())
			{
				ackButton.setText("Acknowledge Stop");
				stopCompleteButton.setText("Complete Stop");
			}
			else
			{
				ackButton.setText("Acknowledge Job");
				stopCompleteButton.setText("Complete Job");
			}
		}

		public virtual void setTabInfoValues()
		{
			setTabInfoValues(null);
		}

		public virtual void setTabInfoValues(ILabel lblPickup)
		{
			// A null label, or one whose text is exactly "true", selects the pickup labels; any
			// other text, including "True" or empty, selects the DL labels.
			if (lblPickup == null || "true".Equals(lblPickup.getText()))
			{
				setTabInfoValues(stopName, stopAddress, stopCity, stopZip, stopRoom, stopScheduledDate, stopScheduledTime);
			}
			else
			{
				setTabInfoValues(stopNameDL, stopAddressDL, stopCityDL, stopZipDL, stopRoomDL, stopScheduledDateDL, stopScheduledTimeDL);
			}
		}

		/// <summary>
		/// The name, address, date and time labels go through setLabelText, which skips a null
		/// label. The remaining labels are set directly; all of them show blanks.
		/// </summary>
		public virtual void setTabInfoValues(ILabel tfName, ILabel tfAddress, ILabel tfCity, ILabel tfZip, ILabel tfRoom, ILabel tfScheduledDate, ILabel tfScheduledTime)
		{
			JobStopItem jsItem = (JobStopItem)stopInfoList.getCurrentElement();
			setLabelText(tfName, jsItem.contactName);
			setLabelText(tfAddress, jsItem.address);
			setLabelText(tfCity, jsItem.cityArea);
			setLabelText(tfZip, jsItem.zip);
			setLabelText(tfRoom, jsItem.room);
			setLabelText(tfScheduledDate, jsItem.rsaScheduledDate);
			setLabelText(tfScheduledTime, jsItem.rsaScheduledTimeWindow);
			// The hook runs after the seven address labels and before the detail labels; here it
			// does nothing.
			setTabInfoExtra();
			stopSee.setText(jsItem.rsaScheduledTimeSeeString);
			stopPhone.setText(jsItem.phone);
			stopEarly.setText(jsItem.rsaScheduledTimeEarlyString);
			stopLate.setText(jsItem.rsaScheduledTimeLateString);

			// Pieces and lts each appear only when positive and are joined by two spaces. Three
			// pieces and two lts give "3 pcs  2 lts", zero pieces give "2 lts", and both zero give
			// an empty label.
			StringBuilder sb = new StringBuilder();
			int pieces = jsItem.pieces;
			int lts = jsItem.lts;
			if (pieces > 0 || lts > 0)
			{
				if (pieces > 0)
					sb.Append(pieces + " pcs");
				if (lts > 0)
				{
					if (pieces > 0)
						sb.Append("  ");
					sb.Append(lts + " lts");
				}
			}
			stopPieces.setText(sb.ToString());
			float weight = jsItem.weight;
			// The weight shows only when positive, so 12.5 gives "12.5 lbs"; the float is
			// formatted in the current culture.
			stopWeight.setText(weight > 0 ? weight + " lbs" : "");

			if (jsItem.orderServiceName != null)
			{
				stopService.setText(jsItem.orderServiceName);
			}

			string priority = "";
			// Priorities 1, 2, 4 and 5 are shown, so 2 gives "Priority: 2"; 3 and anything outside
			// 1 to 5 leave the label empty.
			if (jsItem.orderPriority >= 1 && jsItem.orderPriority <= 5 && jsItem.orderPriority != 3)
			{
				priority += "Priority: " + jsItem.orderPriority;
			}
			stopPriority.setText(priority);

			if (jsItem.rsaPackageTypeDesc != null)
			{
				stopPackage.setText(jsItem.rsaPackageTypeDesc);
			}

			// RSA stops show rsaSiteNumber alone. Other stops show jsSiteNumber, followed by " - "
			// and siteName when siteName is set, for example "Site: 12 - Main".
			StringBuilder siteText = new StringBuilder().Append("Site: ");
			if (jsItem.isRsa)
			{
				siteText.Append(jsItem.rsaSiteNumber);
			}
			else
			{
				siteText.Append(jsItem.jsSiteNumber);
				if (jsItem.siteName != null)
				{
					siteText.Append(" - ").Append(jsItem.siteName);
				}
			}
			stopSite.setText(siteText.ToString());

			if (jsItem.canBeAcknowledged())
			{
				ackButton.setEnabled(true);
			}
			else
			{
				ackButton.setEnabled(false);
			}
			if (jsItem.canBeCompleted())
			{
				stopCompleteButton.setEnabled(true);
			}
			else
			{
				stopCompleteButton.setEnabled(false);
			}
			if (header != null)
			{
				setHeader(header);
			}
		}

		protected virtual void setTabInfoExtra()
		{
		}

		public virtual void setTabJobsValues()
		{
			JobStopItem jsItem = (JobStopItem)stopInfoList.getCurrentElement();
			jobsCbJob.jumpToItem(jsItem.jobStopID);
			if (jsItem.isPickup)
			{
				// Besides the seven labels passed in, this overload also rewrites the info tab's
				// shared labels and both buttons.
				setTabInfoValues(jobsNamePU, jobsAddressPU, jobsCityPU, jobsZipPU, jobsRoomPU, jobsScheduledDatePU, jobsScheduledTimePU);
			}
			else
			{
				setTabInfoValues(jobsNameDL, jobsAddressDL, jobsCityDL, jobsZipDL, jobsRoomDL, jobsScheduledDateDL, jobsScheduledTimeDL);
			}
			// Stops other than the first and last count as intermediate: a job of 5 stops shows "3
			// INTERMEDIATE CALLS", and 2 or fewer clear the label.
			int intermediateStops = stopInfoList.getJobStopCount() - 2;
			if (intermediateStops > 0)
			{
				jobsIntermediateStops.setText(intermediateStops + " INTERMEDIATE CALLS");
			}
			else
			{
				jobsIntermediateStops.setText(null);
			}
		}

		/// <summary>
		/// Unlike the info tab, pieces are shown without lts and the priority as the bare number,
		/// so 4 gives "4". Driver pay is shown only when the job stop has an orderID.
		/// </summary>
		public virtual void setTabMoreValues(JobStopItem jsItem)
		{
			moreCbJob.jumpToItem(jsItem.jobStopID);
			moreAction.setText(jsItem.isPickup ? "PICKUP" : "DELIVERY");
			moreSee.setText(jsItem.jsScheduledTimeSeeString);
			morePhone.setText(jsItem.phone);
			morePieces.setText(jsItem.pieces > 0 ? jsItem.pieces + " pcs" : "");
			moreWeight.setText(jsItem.weight > 0 ? jsItem.weight + " lbs" : "");
			moreService.setText(jsItem.orderServiceName);
			string priority = "";
			if (jsItem.orderPriority >= 1 && jsItem.orderPriority <= 5 && jsItem.orderPriority != 3)
			{
				priority = "" + jsItem.orderPriority;
			}
			morePriority.setText(priority);
			moreDescription.setText(jsItem.orderDescription);
			morePackageType.setText(jsItem.orderPackageTypeDesc);
			if (jsItem.orderID != null)
			{
				moreDriverPay.setText("Driver Pay: " + jsItem.orderDriverPay);
			}
			else
			{
				moreDriverPay.setText("");
			}
		}


		public virtual void setTabNotesValues(JobStopItem jsItem)
		{
			// The form value list is looked up by job number; when there is none, the five label
			// and value pairs A to E are hidden rather than cleared.
			AssociatedFormValueList afvl = (AssociatedFormValueList)PHTRuntime.poBen.getAssociatedObject(Entities.ENT_ASSOC_FORM_VALUE_LIST, jsItem.jobNumber);
			StringBuilder text = new StringBuilder();
			notesCbJob.jumpToItem(jsItem.jobStopID);
			notesJob.setText(jsItem.jobNumber + ": " + jsItem.orderDescription);
			notesAuth.setText(jsItem.orderAuthorization);
			text.Remove(0, text.Length);
			// The customer block has three lines: contact name, address, then city with two spaces
			// and the ZIP. The caller texts fall back to SVE values through fallBackToSVE.
			notesCustomer.setText(text.Insert(0, jsItem.contactName).Append("\n").Append(jsItem.address).Append("\n").Append(jsItem.cityArea).Append("  ").Append(jsItem.zip).ToString());
			text.Remove(0, text.Length);
			notesCaller.setText(text.Insert(0, runtime.fallBackToSVE(jsItem.orderCallerName, "MANIFEST_CALLER_NAME")).Append("\n").Append(runtime.fallBackToSVE(jsItem.orderCallerCompany, "MANIFEST_CALLERO_COMPANY")).ToString());
			notesCallerPhone.setText(runtime.fallBackToSVE(jsItem.orderPhone, "MANIFEST_CALLER_PHONE"));
			notesOrderAlias.setText(jsItem.orderAlias);
			if (afvl == null)
			{
				notesALabel.setVisible(false);
				notesA.setVisible(false);
				notesBLabel.setVisible(false);
				notesB.setVisible(false);
				notesCLabel.setVisible(false);
				notesC.setVisible(false);
				notesDLabel.setVisible(false);
				notesD.setVisible(false);
				notesELabel.setVisible(false);
				notesE.setVisible(false);
			}
			else
			{
				setLabelText(notesALabel, afvl.formFieldALabel);
				setLabelText(notesA, afvl.formFieldA);
				setLabelText(notesBLabel, afvl.formFieldBLabel);
				setLabelText(notesB, afvl.formFieldB);
				setLabelText(notesCLabel, afvl.formFieldCLabel);
				setLabelText(notesC, afvl.formFieldC);
				setLabelText(notesDLabel, afvl.formFieldDLabel);
				setLabelText(notesD, afvl.formFieldD);
				setLabelText(notesELabel, afvl.formFieldELabel);
				setLabelText(notesE, afvl.formFieldE);
				notesALabel.setVisible(true);
				notesA.setVisible(true);
				notesBLabel.setVisible(true);
				notesB.setVisible(true);
				notesCLabel.setVisible(true);
				notesC.setVisible(true);
				notesDLabel.setVisible(true);
				notesD.setVisible(true);
				notesELabel.setVisible(true);
				notesE.setVisible(true);
			}
		}

		private void completeStop(object data)
		{
			// With an automatic POD name, a TRIP_STOP_EVENT is posted 200 ms later with the agent
			// "<name> [via TM Mobile]". Without one, the active combo is opened so a name can be
			// picked, unless a browse is already under way.
			string autoPodName = autoPODNameForStop((JobStopItem)stopInfoList.getCurrentElement());
			if (autoPodName != null)
			{
				string agent = autoPodName + " [via TM Mobile]";
				runtime.showWaitDialog("Sending Stop Completion...");
				Time.postDelayed(delegate() {
					// The current element is read when the delayed code runs. If postStopEvent
					// throws, finally still closes the dialog, but stopCompleteButtonPressed is
					// not reached.
					try
					{
						PHTRuntime.poBen.postStopEvent(JavaHelpers.TRIP_STOP_EVENT, runtime.getMessage("TNC"), autoPodName, ((JobStopItem)stopInfoList.getCurrentElement()).jobStopID, -1, null, null, agent);
					}
					finally
					{
						runtime.finishWaitDialog();
					}
					stopCompleteButtonPressed();
				}
				, 200);
			}
			else if (runtime.getBrowsingForPODName() == false)
			{
				runtime.setBrowsingForPODName(true);
				runtime.openActiveCombo();
			}
		}

		private void acknowledgeStop(object data)
		{
			// Follows the same flow as completeStop but posts TRIP_STOP_ACKNOWLEDGE_JOB with the
			// TNO message. Without an automatic POD name it goes straight to
			// stopCompleteButtonPressed and asks for no name.
			string autoPodName = autoPODNameForStop((JobStopItem)stopInfoList.getCurrentElement());
			if (autoPodName != null)
			{
				string agent = autoPodName + " [via TM Mobile]";
				runtime.showWaitDialog("Sending Stop Acknowledgement...");
				Time.postDelayed(delegate() {
					try
					{
						PHTRuntime.poBen.postStopEvent(JavaHelpers.TRIP_STOP_ACKNOWLEDGE_JOB, runtime.getMessage("TNO"), autoPodName, ((JobStopItem)stopInfoList.getCurrentElement()).jobStopID, -1, null, null, agent);
					}
					finally
					{
						runtime.finishWaitDialog();
					}
					stopCompleteButtonPressed();
				}
				, 200);
			}
			else
			{
				stopCompleteButtonPressed();
			}
		}
	}
}
