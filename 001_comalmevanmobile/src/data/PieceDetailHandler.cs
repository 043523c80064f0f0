/*
 * Looks up a scanned piece or container reference on one stop and fills a table of display fields
 * for its detail screen. setStateInput must run first, because it stores the reference and the
 * stop index that getPieceData reads back from the table. getPieceData searches that stop's
 * pieces, finds the pickup and delivery of the matching piece's job, and picks the action text
 * from the stop type. The screen then reads each field by its index through getElement.
 */
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// One piece's data for its detail screen: the piece is named by its piece or container
	/// reference and the index of its stop, "REFERENCE|LOCATION". Its action scans it on at a
	/// pickup and off at a delivery; a reference not on the stop is offered to the scan.
	/// </summary>
	public class PieceDetailHandler : DataHandler
	{
		public const int DATA_STATE_INPUT = 0;
		public const int DATA_LOCATION = 1;
		public const int DATA_ALIAS = 2;
		public const int DATA_CONTAINER = 3;
		public const int DATA_DESCRIPTION = 4;
		public const int DATA_PIECE_TYPE = 5;
		public const int DATA_WEIGHT = 6;
		public const int DATA_QUANTITY = 7;
		public const int DATA_DECLARED_AMOUNT = 8;
		public const int DATA_ADDRESS_PU = 9;
		public const int DATA_COMPANY_PU = 10;
		public const int DATA_ADDRESS_DL = 11;
		public const int DATA_COMPANY_DL = 12;
		public const int DATA_SCAN_DATE_TIME = 13;
		public const int DATA_SEND_STATUS = 14;
		public const int DATA_ACTION_STATUS = 15;
		public const int DATA_ACTION_DISP = 16;
		public const int DATA_JOB = 17;
		public const int DATA_IS_ACTIVE = 18;
		public const int DATA_NO_ACTION_MESSAGE = 19;
		public const int DATA_ACTION_BUTTON_TEXT = 20;
		public const int DATA_ACTION_BUTTON_TASK = 21;

		protected IUI ui;
		protected Hashtable hElements = new Hashtable();

		public PieceDetailHandler(IUI ui)
		{
			this.ui = ui;
			this.appData = app.getData();
		}

		public void setStateInput(Object stateInput)
		{
			// Input without the delimiter, such as "ABC123", keeps the whole text as the reference
			// and falls back to the selected stop's index.
			String[] aInput = stateInput.ToString().Split(StateControl.SC_DELIMITER[0]);
			hElements.put(DATA_STATE_INPUT, aInput[0]);
			hElements.put(DATA_LOCATION, aInput.Length > 1 ? aInput[1] : appData.iStopIndex.ToString());
		}

		public Object getElement(int element)
		{
			return hElements.get(element);
		}

		/// <summary>
		/// Finds the piece at its stop and keeps its data, its job's pickup and delivery, and its
		/// action as the elements.
		/// </summary>
		public void getPieceData(String piece)
		{
			// Throws if setStateInput has not stored a location yet, or if the location is not an
			// integer; an index outside the stop list leaves the stop null and no piece found.
			int stopIndex = int.Parse((String)getElement(DATA_LOCATION));
			PieceItem pieceitem = null;
			StopItem stop = stopIndex >= 0 && stopIndex < appData.vStops.size() ? (StopItem)appData.vStops.elementAt(stopIndex) : null;
			if (stop != null)
				foreach (JobStopItem jsitem in stop.vJobStops)
					foreach (PieceItem p in jsitem.vPieces)
						if (Log.clean(piece) == Log.clean(p.pieceRef) || Log.clean(piece) == Log.clean(p.containerRef))
							pieceitem = p;
			JobStopItem js = pieceitem == null ? null : pieceitem.stop;
			JobStopItem pickup = null, delivery = null;
			// Looks across every job stop for the same JobID; any stop that is not a pickup counts
			// as the delivery, and a later match overwrites an earlier one.
			if (js != null)
				foreach (JobStopItem jsitem in appData.vJobStops)
					if (jsitem.JobID == js.JobID)
					{
						if (jsitem.StopType == JobStopItem.PICKUP) pickup = jsitem;
						else delivery = jsitem;
					}
			// With no matching piece the action is Match, which offers the reference to the scan;
			// otherwise a pickup stop gives Load and any other stop gives Deliver.
			String action = js == null ? "Match" : js.StopType == JobStopItem.PICKUP ? "Load" : "Deliver";
			hElements.put(DATA_ALIAS, "");
			hElements.put(DATA_CONTAINER, pieceitem == null ? "" : pieceitem.containerRef);
			hElements.put(DATA_DESCRIPTION, pieceitem == null ? piece + ": not on this stop" : pieceitem.pieceRef);
			hElements.put(DATA_PIECE_TYPE, pieceitem == null ? "" : pieceitem.packageType);
			hElements.put(DATA_WEIGHT, js == null ? "" : js.Weight);
			// A match always describes one piece, so the quantity is "1", and "0" when nothing
			// matched.
			hElements.put(DATA_QUANTITY, pieceitem == null ? "0" : "1");
			hElements.put(DATA_DECLARED_AMOUNT, "");
			hElements.put(DATA_ADDRESS_PU, address(pickup));
			hElements.put(DATA_COMPANY_PU, pickup == null ? "" : pickup.name);
			hElements.put(DATA_ADDRESS_DL, address(delivery));
			hElements.put(DATA_COMPANY_DL, delivery == null ? "" : delivery.name);
			hElements.put(DATA_SCAN_DATE_TIME, pieceitem == null ? "" : pieceitem.scanDateTime);
			hElements.put(DATA_SEND_STATUS, js == null ? "" : js.SendStatus);
			hElements.put(DATA_ACTION_STATUS, pieceitem == null ? "" : pieceitem.sysGenActionStatus);
			hElements.put(DATA_ACTION_DISP, pieceitem == null ? "" : pieceitem.sysGenAction);
			hElements.put(DATA_JOB, js == null ? "" : js.JobNumber);
			// The action is done at the selected stop only.
			hElements.put(DATA_IS_ACTIVE, stop != null && stopIndex == appData.iStopIndex);
			hElements.put(DATA_NO_ACTION_MESSAGE, "");
			hElements.put(DATA_ACTION_BUTTON_TEXT, new Foundation.NSAttributedString(action));
			// Empty when nothing matched; otherwise the stop type tells the action button which
			// scan to run.
			hElements.put(DATA_ACTION_BUTTON_TASK, js == null ? "" : js.StopType);
		}

		private static String address(JobStopItem jsitem)
		{
			// For number "12", street "Main St" and city "Leeds" this gives "12 Main St, Leeds".
			return jsitem == null ? "" : jsitem.streetNumber + " " + jsitem.streetName + ", " + jsitem.city;
		}
	}
}
