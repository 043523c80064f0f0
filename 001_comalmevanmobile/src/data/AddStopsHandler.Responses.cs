using System;
using com.almevan.mobile.http;
using com.almevan.mobile.ui;
using com.evderio.logistics.mobile.model;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// The rest of the add stops handler: its requests and what the server answered.
	/// </summary>
	public partial class AddStopsHandler
	{
		public AddStopsHandler(Object actionController, HandlerData handlerData)
		{
			PassedData = handlerData;
			// A ship-to code the server refuses matches no customer.
			handlerData.errorDialogID = ApplicationData.DIALOG_NO_MATCHING_SHIPTO;
		}

		public HandlerData PassedData;

		/// <summary>
		/// The handler reads the server's answers itself.
		/// </summary>
		protected AddStopsHandler Responses
		{
			get { return this; }
		}

		/// <summary>
		/// The stops the server added to the manifest, a "JOBSTOPID - SHIPTOCODE" line each, as
		/// its last answer to ADD_STOPS listed them (the app keeps the list); the newest is
		/// selected.
		/// </summary>
		public void loadAddedStops(IChoiceBox cbScanned)
		{
			ApplicationData appData = app.getData();
			String answer = PassedData.getAnswer(ProcessCodes.ADD_STOPS);
			if (answer != null)
				appData.addStops = answer;
			cbScanned.deleteAll();
			if (appData.addStops != null)
				foreach (String line in appData.addStops.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
					cbScanned.append(new NVPair(line, null));
			cbScanned.setSelectedIndex(cbScanned.size() - 1);
		}

		protected void resetAddStops()
		{
			jobStopID = null;
			shipToCodes = null;
		}

		/// <summary>
		/// A setting of the server's: each ship-to code starts a batch of its own.
		/// </summary>
		protected bool singleShipToCodeStartsBatch()
		{
			return Config.getBoolean("SingleShipToCodeStartsBatch");
		}

		protected void addItemNone(IChoiceBox cbScanned)
		{
			cbScanned.append(new NVPair(ApplicationData.SELECTION_NONE, null));
		}

		protected void removeAllFromScanned(IChoiceBox cbScanned, String shipToCode)
		{
			cbScanned.deleteAll();
		}

		/// <summary>
		/// The server's messages, warnings, prompts and errors: a refusal not shown yet.
		/// </summary>
		protected HandlerData getPortalMessage()
		{
			return PassedData;
		}

		protected HandlerData getWarnings()
		{
			return PassedData;
		}

		protected HandlerData getPrompts()
		{
			return PassedData;
		}

		protected HandlerData getErrors()
		{
			return PassedData;
		}

		protected void createAlert(String message)
		{
			app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, null, message);
		}
	}
}
