namespace com.almevan.mobile.data
{
	using System;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;
	using MobileConstants = com.almevan.mobile.Constants;
	using lorraLor.utility;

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
		protected static Vector createdEvents = new Vector();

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
		/// The screen's fields: their labels (descriptors) and values (from the model); the event
		/// type's way with references, its place in the list; the reference of the last event
		/// recorded; where Back leads; where the reference came from (typed or scanned).
		/// </summary>
		public Fields fieldDescriptors = new Fields();
		public Fields fieldsFromModel = new Fields();
		public int logicEventType;
		public int eventTypeIndex;
		public bool cbStopStrictReference = true;
		public string createdEventReference = "";
		public int previousState = StateMachine.MENU_STATE;
		protected string eventRefSource = "typed";

		public CreateEventHandler()
		{
			appData = app.getData();
			fieldDescriptors[MobileConstants.FIELD_LOCATION] = "Location";
			fieldDescriptors[MobileConstants.FIELD_EVENT_TYPE] = "Event type";
			fieldDescriptors[MobileConstants.FIELD_EVENT_REASON] = "Reason";
			fieldDescriptors[MobileConstants.FIELD_NOTE] = "Note";
			fieldDescriptors[MobileConstants.FIELD_REFERENCE] = "Reference";
			fieldDescriptors[MobileConstants.FIELD_CONTAINER_ID] = "Container";
			fieldDescriptors[MobileConstants.FIELD_PIECE_CODE] = "Piece";
			fieldDescriptors[MobileConstants.FIELD_ORDER_NUMBER] = "Order number";
			fieldDescriptors[MobileConstants.FIELD_NAME] = "Events recorded";
			hValidReferences = new Hashtable();
			vValidReferences = new Vector();
			foreach (string[] record in appData.vValidEventRefs)
			{
				ValidReference valid = new ValidReference();
				valid.reference = record[0];
				valid.refType = int.Parse(record[1]);
				valid.routes = record[2];
				valid.manifests = record[3];
				valid.drivers = record[4];
				hValidReferences.put(valid.reference, valid);
				vValidReferences.addElement(valid);
			}
		}

		public void resetFields()
		{
			fieldsFromModel = new Fields();
		}

		public void transitionToState(int stateID)
		{
			app.transitionState(stateID);
		}

		/// <summary>
		/// False when the reference comes from the barcode scanner, true when it is typed.
		/// </summary>
		public void setDBarcodeFieldValue(bool bTyped)
		{
			eventRefSource = bTyped ? "typed" : "scanned";
		}

		/// <summary>
		/// A photo for the next event.
		/// </summary>
		public void addPhoto(System.Uri photoURI)
		{
			if (photoURIs == null)
				photoURIs = new Vector();
			((Vector)photoURIs).addElement(photoURI);
		}

		/// <summary>
		/// The choices of the screen: the manifest's stops (or all the job stops at the stop
		/// selected), the event types the driver may create, an event type's reasons.
		/// </summary>
		public string[] getLocations()
		{
			Vector v = new Vector();
			v.addElement(ApplicationData.SELECTION_SELECT);
			if (appData.getCurrentStop() != null)
				v.addElement(SELECTION_ALL_JOBS);
			foreach (StopItem stop in appData.vStops)
				v.addElement(stop.name);
			return v.ConvertAll(o => (string)o).ToArray();
		}

		public string[] getEventTypes()
		{
			Vector v = new Vector();
			v.addElement(ApplicationData.SELECTION_SELECT);
			foreach (EventTypeItem item in appData.vEventTypes)
				if (item.driverCreateable == "1")
					v.addElement(item.eventType);
			return v.ConvertAll(o => (string)o).ToArray();
		}

		public string[] getReasons(string eventType)
		{
			Vector v = new Vector();
			v.addElement(ApplicationData.SELECTION_NONE);
			EventTypeItem item = appData.getEventType(eventType);
			if (item != null)
				foreach (EventReason reason in item.getReasons())
					v.addElement(reason.description);
			return v.ConvertAll(o => (string)o).ToArray();
		}

		/// <summary>
		/// The stop of the location chosen, or null.
		/// </summary>
		public StopItem getLocationStop()
		{
			string location = fieldsFromModel[MobileConstants.FIELD_LOCATION];
			if (location == SELECTION_ALL_JOBS)
				return appData.getCurrentStop();
			foreach (StopItem stop in appData.vStops)
				if (stop.name == location)
					return stop;
			return null;
		}

		/// <summary>
		/// The job stop at the location that the reference last looked for belongs to, or null.
		/// </summary>
		protected JobStopItem referenceJobStop;

		/// <summary>
		/// What the reference is at the location: a piece, a container (REF_TYPE_PIECE,
		/// REF_TYPE_CONTAINER), an order of its jobs (REF_TYPE_UNKNOWN, known), one the server
		/// looked up, or not known (-1).
		/// </summary>
		public virtual int findReference(string reference)
		{
			StopItem stop = getLocationStop();
			foreach (JobStopItem jsitem in stop.vJobStops)
			{
				referenceJobStop = jsitem;
				if (jsitem.OrderNumber == reference || jsitem.JobNumber == reference)
					return REF_TYPE_UNKNOWN;
				foreach (PieceItem piece in jsitem.vPieces)
				{
					if (piece.pieceRef == reference)
						return REF_TYPE_PIECE;
					if (piece.containerRef == reference)
						return REF_TYPE_CONTAINER;
				}
			}
			referenceJobStop = null;
			ValidReference valid = (ValidReference)hValidReferences.get(reference);
			return valid == null ? -1 : valid.refType;
		}

		/// <summary>
		/// Whether the server was asked about the reference already.
		/// </summary>
		public bool isLookedUp(string reference)
		{
			return reference == sFilter;
		}

		/// <summary>
		/// Records the event of the fields for the job stop at the location that the reference
		/// belongs to, else the location's first (the whole stop when all its jobs are chosen),
		/// with its photos, and queues it for sending; the reason goes before the note.
		/// </summary>
		public virtual void createEvent()
		{
			StopItem stop = getLocationStop();
			EventTypeItem eventType = appData.getEventType(fieldsFromModel[MobileConstants.FIELD_EVENT_TYPE]);
			string reason = fieldsFromModel[MobileConstants.FIELD_EVENT_REASON];
			string note = (reason == null || reason == ApplicationData.SELECTION_NONE ? "" : reason + ": ") + fieldsFromModel[MobileConstants.FIELD_NOTE];
			string reference = fieldsFromModel[MobileConstants.FIELD_REFERENCE];
			int refType = findReference(reference);
			JobStopItem jsitem = referenceJobStop ?? (JobStopItem)stop.vJobStops.elementAt(0);
			Vector vPhotoURIs = AppUtility.toVector(photoURIs);
			appData.addEvent(new CreateEventItem(jsitem.JobStopID, refType == REF_TYPE_PIECE ? reference : null, refType == REF_TYPE_CONTAINER ? reference : null, eventType, stop.name, note, reference, null, fieldsFromModel[MobileConstants.FIELD_LOCATION] == SELECTION_ALL_JOBS, eventRefSource, vPhotoURIs.size()));
			lock (appData.vPhotosLock)
				commitPhotosToSend(PhotoInfo.EVENT_PHOTO, jsitem.JobStopID, true);
			appData.savePhotos();
			createdEvents.addElement(eventType.eventType + " " + reference);
			createdEventReference = reference;
			eventRefSource = "typed";
		}

		/// <summary>
		/// The events recorded on this screen, newest first.
		/// </summary>
		public string[] getCreatedEvents()
		{
			string[] a = new string[createdEvents.size()];
			for (int i = 0; i < a.Length; i++)
				a[i] = (string)createdEvents.elementAt(createdEvents.size() - 1 - i);
			return a;
		}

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
