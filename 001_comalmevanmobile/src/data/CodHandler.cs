/*
 * Collects cash-on-delivery details for the selected stop, checks them and commits the stop.
 * initUI loads the stop's COD amount and wires the collected choice; changing that choice or the
 * payment type resets the amount field. processCod validates the input when on-device validation
 * is on and sends the stop commit to the server. It then shows the reply, records amount and
 * pay-type events when the stop has a positive COD, and moves stop completion to its
 * supplementary-forms step.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;
	using Double = System.Double;

	public partial class CodHandler : DataHandler
	{
		public const string COD_RECEIVED = "Received";

		public const string COD_NOT_RECEIVED = "Not Received";

		public const string COD_PAY_TYPE_UNASSIGNED = "--Unassigned--";

		public const string COD_PAY_TYPE_NOT_RECEIVED = "Driver Not Received";

		public const string COD_PAY_TYPE_CASH = "Driver Received Cash";

		public const string COD_PAY_TYPE_CHECK = "Driver Received Check";

		public const string COD_PAY_TYPE_CREDIT = "Driver Received Credit";

		public const string EVENT_TYPE_COD_AMOUNT = "CODAmount";

		public const string EVENT_TYPE_COD_PAY_TYPE = "CODPayType";

		public string codAmount;

		public IChoiceBox cbCodCollected;

		public ITextField tfAmountReceived;

		public IChoiceBox cbPaymentType;

		protected bool bEditCOD;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CodHandler(IApplication app)
			: base(app)
		{
		}

		/// <summary>
		/// The parameterless base constructor sets app from ApplicationData.app before appData is
		/// read.
		/// </summary>
		public CodHandler(object actionController, com.evderio.logistics.mobile.model.HandlerData handlerData)
		{
			appData = app.getData();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void enterState(object stateInput)
		{
			initUI();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void initUI()
		{
			bEditCOD = false;
			codAmount = app.getStopCOD();

			// An empty COD amount counts as none, so the collected choice is left alone and
			// processCod writes no COD events.
			if (codAmount != null && codAmount.Equals(""))
			{
				codAmount = null;
			}

			if (codAmount != null)
			{
				cbCodCollected.setSelection(1);
				// Selection changes are hooked only when the stop has a COD amount.
				cbCodCollected.ChoiceBoxSelectionChanged += (sender, e) =>
				{
					cbCodCollectedSetSelection();
				};
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void cbCodCollectedSetSelection()
		{
			// The payment-type reset runs first because it empties the field; the amount is filled
			// in after it, so Received ends with the stop's COD amount showing.
			cbPaymentTypeSelectionChanged();
			if (cbCodCollected.getSelectedItemText().Equals(COD_RECEIVED))
			{
				tfAmountReceived.setText(codAmount);
			}
			else
			{
				tfAmountReceived.setText("");
			}

			bEditCOD = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void cbPaymentTypeSelectionChanged()
		{
			tfAmountReceived.setText("");
			// With the driver required to enter an amount, the first payment-type choice makes the
			// field read-only; any other choice, or the setting off, leaves it editable.
			tfAmountReceived.setEditable(!(Config.requireDriverToReceiveCODAmount && cbPaymentType.getSelectionIndex() == 0));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void processCod()
		{
			if (Config.useOnDeviceValidation)
			{
				if (cbCodCollected.getSelectedItemText().Equals(COD_RECEIVED))
				{
					try
					{
						if (tfAmountReceived.getText() == null || tfAmountReceived.getText().Equals(""))
						{
							if (Config.requireDriverToReceiveCODAmount)
							{
								app.showMessage(app.getString(R.@string.err_need_cod_amount_received));
								// Focus is requested on a later main-thread pass, after the
								// message, through FocusRequest.
								var focusRequest = new FocusRequest();
								focusRequest.f = tfAmountReceived;

								async(focusRequest.requestFocus);

								return;
							}
						}
						else
						{
							// A non-numeric entry makes double.Parse throw, and the catch below
							// turns that into the invalid-value message. Example: an entry of 50
							// against a stop COD of 45 asks the driver to confirm; yes marks the
							// COD as edited, no refocuses the field and stops.
							double amtReceived = double.Parse(tfAmountReceived.getText());

							if (amtReceived > 0 &&
							    amtReceived != double.Parse(appData.getSelectedStopItem().codAmount))
							{
								app.showNoYesMessage(app.getString(R.@string.cod_amount_entered_is_not_original));

								if (app.alertYesNoValue)
									bEditCOD = true;
								else
								{
									tfAmountReceived.requestFocus();
									return;
								}
							}
						}
					}
					catch (Exception e)
					{
						app.showMessage(app.getString(R.@string.err_invalid_value));
						var focusRequest = new FocusRequest();
						focusRequest.f = tfAmountReceived;

						async(focusRequest.requestFocus);

						return;
					}
				}
				else if (cbCodCollected.getSelectedItemText().Equals(COD_NOT_RECEIVED))
				{
					tfAmountReceived.setText("");
				}
			}

			// validation has succeeded, send data to server
			String message = null;

			try
			{
				MobileApplication _myApp = myApp;


				var acceptToStationFlow = appData.jobItem != null && appData.jobItem.atsFlow;
				var bIsFinalStop = appData.isLastStopOnCurrentLeg();
				var bLastStopHasUnscannedPieces = appData.selectedStop == appData.lastStopToArriveIndex && appData.getSelectedStopItem().commitUnscannedPieces.Count > 0;
				var problemNote = appData.codProblemNote;

				// include unscanned pieces in nopay note (problem note)
				if (acceptToStationFlow && bIsFinalStop && bLastStopHasUnscannedPieces && (codAmount != null && Double.Parse(codAmount) > 0) && cbCodCollected.getSelectedItemText().Equals(COD_NOT_RECEIVED))
				{
					// Reached only on the accept-to-station flow's last stop of the leg, with a
					// positive COD marked not received. Example: with pieces A and B unscanned,
					// the note gains " Unscanned Pieces: 2; A; B".
					problemNote += " Unscanned Pieces: " + appData.getSelectedStopItem().commitUnscannedPieces.Count;
					foreach (var unscannedPiece in appData.getSelectedStopItem().commitUnscannedPieces)
					{
						problemNote += "; " + unscannedPiece;
					}
				}

				message = Cmd.driverStopCommit(appData.jobID, appData.getSelectedStopItem().locationCode, appData.getSelectedStopItem().cityLocType, Cmd.getState(), appData.driverID, appData.selectedCarrierRouteID, _myApp.encode(problemNote), cbCodCollected.getSelectedItemText(), mAppData: appData, myApp: _myApp, app: app);
			}
			catch (Exception e)
			{
				app.showErrorAlert(e.ToString());
				app.checkState(BaseState.ST_IDLE);
				return;
			}
			// A null reply means the commit gave nothing back; the app returns to idle, and the
			// COD events and stop completion are skipped.
			if (message == null)
			{
				app.showErrorMessage(app.getString(R.@string.err_complete_invalid_response));

				// clear BUSY state and return to idle
				app.checkState(BaseState.ST_IDLE);
				return;
			}
			try
			{
				InfoMessageCompleteParser parser = new InfoMessageCompleteParser(message);

				// A reply that cannot be parsed only shows an alert; the events and stop
				// completion below still run.
				if (parser.bContinuable)
				{
					app.showListMessage(parser.items, null, parser.sPromptMsg, parser.promptBeep);
				}
				else
				{
					app.showMessage(parser.sPromptMsg, parser.promptBeep);
				}
			}
			catch (Exception e)
			{
				app.showErrorAlert("Unable to process information message...");
			}

			// Add COD and PAY TYPE events to the event table
			String eventRef;
			try
			{
				String eventTypeID = "136"; // 136 = INTERNAL
				// A failure while writing the events is swallowed, so processStopComplete still
				// runs. Amount and pay type are stored as "CODAmount|" plus the entered amount and
				// "CODPayType|" plus the payment choice.
				if (codAmount != null && Double.Parse(codAmount) > 0)
				{
					eventRef = "CODAmount|" + tfAmountReceived.getText();
					StopItem stopItem = app.getSelectedStopItem();
					EventsDisplayerHandler.createEventItemWithByLocationCode(null, stopItem.locationCode, eventTypeID, eventRef, LorraLor.app.Config.createStopEventLocationOverrideCOD, ApplicationData.getCurrentDateTime(appData), null, null, "driver", null, null, myApp.appData, myApp, app);

					eventRef = "CODPayType|" + cbPaymentType.getSelectedItemText();
					EventsDisplayerHandler.createEventItemWithByLocationCode(null, stopItem.locationCode, eventTypeID, eventRef, LorraLor.app.Config.createStopEventLocationOverrideCOD, ApplicationData.getCurrentDateTime(appData), null, null, "driver", null, null, myApp.appData, myApp, app);
				}
			}
			catch (Exception e)
			{
			}
			appData.processStopComplete(ApplicationData.STOP_COMPLETE_STEP_CHECK_SUP_FORMS);
		}

		/// <summary>
		/// Carries the control to focus, so its requestFocus method can be queued through async,
		/// which passes null data.
		/// </summary>
		private sealed class FocusRequest
		{
			public IFocusable f;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public FocusRequest()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void requestFocus(object data)
			{
				this.f.requestFocus();
			}
		}
	}
}
