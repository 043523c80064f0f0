namespace com.almevan.mobile.data
{
	using System;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	/// <summary>
	/// Screen handler for creating events. NORMAL_MODE, STEP_MODE and SIMPLE_MODE pick the flow,
	/// and step records progress up to LAST_STEP.
	/// </summary>
	public class CreateEventHandler : PhotoDataHandler
	{
		public const int NORMAL_MODE = 0;

		public const int STEP_MODE = 1;

		public const int SIMPLE_MODE = 2;

		public const int LAST_STEP = 3;

		public const string SELECTION_ALL_JOBS = "--All Jobs at Stop--";

		public const int REF_TYPE_UNKNOWN = 0;

		public const int REF_TYPE_PIECE = 1;

		public const int REF_TYPE_CONTAINER = 2;

		public IChoiceBox cbLocation;

		/// <summary>
		/// Events created on this screen; subclasses load them for display.
		/// </summary>
		protected Vector createdEvents = new Vector();

		public virtual void loadContainer()
		{
		}

		public virtual void loadCreatedEvents()
		{
		}

		public virtual void setInitialFocus()
		{
		}

		public IChoiceBox cbEventType;

		public IChoiceBox cbEventReason;

		public IChoiceBox cbPiece;

		public IChoiceBox cbContainer;

		public IChoiceBox cbOrderNumber;

		public ITextField tfNote;

		public ILabel lblReference;

		public ITextField tfReference;

		public IChoiceBox cbCreatedEvents;

		public IChoiceBox cbMissingRefs;

		public ILabel btnBack;

		public ILabel btnEnter;

		public ILabel btnScan;

		public ILabel btnPhoto;

		public string sFilter;

		public bool bBarcodeScanIsNewContainer;

		public int previousContainerIndex;

		protected int step;

		private Hashtable hValidReferences;

		private Vector vValidReferences;

		/// <summary>
		/// One reference the driver may enter. refType takes the REF_TYPE_* values, and vItems
		/// holds the entries that match it.
		/// </summary>
		protected class ValidReference
		{
			public static readonly Type type = new RuntimeHandleClass(typeof(CreateEventHandler.ValidReference));

			public string reference;

			public int refType;

			public Vector vItems;

			public string routes;

			public string manifests;

			public string drivers;
		}

		/// <summary>
		/// Where a scan screen's input array holds the piece format expressions, and where each
		/// format rule holds its expression and its event types.
		/// </summary>
		public const int EPIECE_REGEXID3 = 51;
		public const int EPIECE_REGEXFORMATID4 = 52;
		public const int REG_EX_PIECEFORMATID_4 = 0;
		public const int REG_EX_PIECEFORMATID_4_EVENTTYPES = 1;
		public const string SCAN = "Scan";
		public const string EVENT_PIECE_LOADED = "Piece Loaded";
		public const string EVENT_PIECE_DELIVERED = "Piece Delivered";
		public const string EVENT_PIECE_ADDED = "Piece Added";

		public IChoiceBox cbPieceType;
		public IRegularExpression regExPieceFormatID1;
		public IRegularExpression regExPieceFormatID3;
		public Hashtable hRegExPieceFormatID4;

		/// <summary>
		/// The selected stop, whose job stops and pieces the handler works on.
		/// </summary>
		public StopItem stopitem;

		public virtual void loadPiecesFromStopItem(bool bUsePieceRefHashTable)
		{
			appData = app.getData();
			stopitem = appData.getCurrentStop();
		}

		public JobStopItem getJobStopAtIndex(int index)
		{
			return (JobStopItem)stopitem.vJobStops.elementAt(index);
		}

		/// <summary>
		/// The stop's first job stop of the type worked on (pickup or delivery), else its first.
		/// </summary>
		public JobStopItem getCurrentJobStop()
		{
			foreach (JobStopItem jsitem in stopitem.vJobStops)
				if (jsitem.StopType == sJobStopType)
					return jsitem;
			return stopitem.vJobStops.size() > 0 ? getJobStopAtIndex(0) : null;
		}

		public string sJobStopType;

		/// <summary>
		/// Records the piece as scanned, with the action and status given or else loaded at a
		/// pickup job stop and delivered at a delivery, and queues its event (without a piece, the
		/// job stop's). The stops are saved.
		/// </summary>
		public virtual void createEvent(JobStopItem jsitem, PieceItem pieceitem, string pieceAction, string pieceActionStatus, string note, bool bFromBarcodeScanner)
		{
			if (jsitem == null)
				jsitem = pieceitem.stop;
			jsitem.sysGenAction = StopInputHandler.ACTION_SCANNED;
			if (pieceitem != null)
			{
				pieceitem.sysGenAction = pieceAction.Length > 0 ? pieceAction : StopInputHandler.ACTION_SCANNED;
				pieceitem.sysGenActionStatus = pieceActionStatus.Length > 0 ? pieceActionStatus
					: jsitem.StopType == JobStopItem.PICKUP ? StopInputHandler.ACTION_STATUS_LOADED : StopInputHandler.ACTION_STATUS_DELIVERED;
				pieceitem.scanDateTime = com.almevan.mobile.util.DateHelper.getSapTimestamp();
			}
			appData.addEvent(new CreateEventItem(jsitem.JobStopID, pieceitem == null ? null : pieceitem.pieceRef, jsitem.StopType == JobStopItem.PICKUP ? EVENT_PIECE_LOADED : EVENT_PIECE_DELIVERED,
				PHTRuntime.poBen.getLocation(), note, pieceitem == null ? null : pieceitem.pieceRef, null, true, bFromBarcodeScanner ? SCAN : null));
			appData.saveStops();
		}

		/// <summary>
		/// A piece not on the manifest joins the stop's first job stop, and its event is queued.
		/// </summary>
		public virtual void addPieceToCurrentJobStop(string sPieceReference)
		{
			JobStopItem jsitem = getCurrentJobStop();
			PieceItem pieceitem = new PieceItem(sPieceReference + "\t");
			jsitem.addPiece(pieceitem);
			appData.addEvent(new CreateEventItem(jsitem.JobStopID, sPieceReference, EVENT_PIECE_ADDED, PHTRuntime.poBen.getLocation(), null, sPieceReference, sPieceReference, true, null));
			appData.saveStops();
		}
	}
}
