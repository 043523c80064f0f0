using System;

using com.almevan.compatibility.java;

namespace com.almevan.mobile.data {
	/// <summary>
	/// The company's lists the screens offer (settings, event types and reasons, supplemental forms,
	/// document types), and what was recorded on the device going to the server.
	/// </summary>
	public partial class ApplicationData
	{
		/// <summary>
		/// Seconds between two tries to send what was recorded.
		/// </summary>
		public const int AUTO_SEND_EVENTS_PERIOD = 10;

		/// <summary>
		/// The stops a stop list offers.
		/// </summary>
		public Vector validStopItems {
			get { return vStops; }
		}

		/// <summary>
		/// The stop chosen, its place, and the job (of the job stop being completed with a COD),
		/// driver and route, as the COD screen reads them.
		/// </summary>
		public StopItem getSelectedStopItem() {
			return getCurrentStop();
		}

		public int lastStopToArriveIndex {
			get { return vStops.size() - 1; }
		}

		public bool isLastStopOnCurrentLeg() {
			return iStopIndex == lastStopToArriveIndex;
		}

		/// <summary>
		/// A note on why the COD could not be collected.
		/// </summary>
		public String codProblemNote = "";

		public JobInfo jobItem {
			get {
				foreach (JobInfo job in vJobInfo)
					if (vJobStopsToSetCompleted.Exists(js => ((JobStopItem)js).CodAmount > 0 && job.JobID == ((JobStopItem)js).JobID))
						return job;
				return null;
			}
		}

		public String jobID {
			get { return jobItem == null ? null : jobItem.JobID; }
		}

		public String driverID {
			get { return DriverID; }
		}

		public String selectedCarrierRouteID {
			get { return jobItem == null ? null : jobItem.RouteNumber; }
		}

		public static String getCurrentDateTime(ApplicationData appData) {
			return com.almevan.mobile.util.DateHelper.getSapTimestamp();
		}

		/// <summary>
		/// Commits the stop with what was collected; the server answers with an information message.
		/// </summary>
		public bool replyDriverStopCommit(String jobID, String locationCode, String locationType, String state, String driverID, String routeID, String problemNote, String codCollected) {
			return sendRequest("stopCommit", UserGUID, jobID, locationCode, locationType, state, driverID, routeID, problemNote, codCollected);
		}

		/// <summary>
		/// What the screen that asked for a photo does with it: keep it or delete it.
		/// </summary>
		public static class PostOperation {
			public const int PHOTO_NONE = 0;
			public const int PHOTO_CONFIRM = 1;
			public const int PHOTO_DELETE = 2;
		}
		public int photoConfirmCode = PostOperation.PHOTO_NONE;

		public Vector vEventTypes = new Vector();
		public Hashtable hEventReasons = new Hashtable();
		public DocumentTypes hDocumentTypes = new DocumentTypes();
		public Hashtable hDocumentNames = new Hashtable();
		/// <summary>
		/// The misc data records as the server sent them last.
		/// </summary>
		private String sMiscData = "";

		/// <summary>
		/// The misc data records, one a line: "C" a setting's name and value, "E" an event type, "R"
		/// an event reason, "F" a supplemental form, "L" a form element, "D" a document type and the
		/// format of its file names; a record's own line breaks come as "\n".
		/// </summary>
		private void addMiscData(String records) {
			hNvConfig = new Hashtable();
			vEventTypes = new Vector();
			hEventReasons = new Hashtable();
			hDocumentTypes = new DocumentTypes();
			hDocumentNames = new Hashtable();
			foreach (String line in records.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
				String record = line.Substring(2).Replace("\\n", "\n");
				String[] nameValue = record.Split('\t');
				if (line[0] == 'C')
					hNvConfig.put(nameValue[0], nameValue[1]);
				else if (line[0] == 'E')
					vEventTypes.addElement(new EventTypeItem(record));
				else if (line[0] == 'R') {
					EventReason reason = new EventReason(record);
					hEventReasons.put(reason.reasonID, reason);
				} else if (line[0] == 'F')
					SupplementalForm.addOrReplace(new SupplementalForm(record));
				else if (line[0] == 'L')
					SupplementalFormElement.addOrReplace(record);
				else if (line[0] == 'D') {
					hDocumentTypes.put(nameValue[0], nameValue[0]);
					hDocumentNames.put(nameValue[0], nameValue[1]);
				}
			}
		}

		/// <summary>
		/// The event type of that name, or null.
		/// </summary>
		public EventTypeItem getEventType(String eventType) {
			foreach (EventTypeItem item in vEventTypes)
				if (item.eventType == eventType)
					return item;
			return null;
		}

		/// <summary>
		/// Anything recorded that the server does not have yet.
		/// </summary>
		public bool hasDataToSend() {
			return vEvents.size() > 0 || vSupplementalFormEvents.size() > 0 || vSupplementalFormAnswers.size() > 0
				|| vDocsToSend.size() > 0 || PhotoDataHandler.vPhotosToSend.size() > 0 || vAdHoc.size() > 0 || vSelfAssign.size() > 0;
		}

		/// <summary>
		/// Sends what was recorded, on a worker thread (HttpHandler.MODE_SEND_DATA).
		/// </summary>
		public void sendData() {
			if (UserGUID == null || !hasDataToSend())
				return;
			HttpHandler handler = new HttpHandler();
			handler.setMode(HttpHandler.MODE_SEND_DATA);
			handler.startHttp(null);
		}

		/// <summary>
		/// Sends the items, oldest first, a request each ("REQUEST|SESSION|RECORD|DATA"); an item
		/// leaves the vector and its store once the server has it. The first that fails stops the
		/// sending until the next try. False when something is left.
		/// </summary>
		internal bool sendItems(String request, Vector vItems, Object syncLock, String storeName) {
			while (true) {
				Object item;
				lock (syncLock) {
					if (vItems.size() == 0)
						return true;
					item = vItems.elementAt(0);
				}
				String body = request + DataAccessor.STRING_DELIMITER + UserGUID + DataAccessor.STRING_DELIMITER + ((IPersistable)item).getPersistenceString();
				String file = item is PhotoInfo ? ((PhotoInfo)item).photoURI.LocalPath : item is OrderDocItem ? ((OrderDocItem)item).filename : null;
				if (file != null)
					body += DataAccessor.STRING_DELIMITER + Convert.ToBase64String(System.IO.File.ReadAllBytes(file));
				HttpResult result = app.getDevice().sendHttp(Server, body);
				totalBytesSent += body.Length;
				if (result.httpException != null || result.statusCode < 200 || result.statusCode >= 300)
					return false;
				lock (syncLock) {
					vItems.remove(item);
					saveItems(storeName, vItems);
				}
			}
		}

		/// <summary>
		/// The records of a store, each made into an item.
		/// </summary>
		private Vector loadItems(String storeName, Func<String, Object> create) {
			Vector v = new Vector();
			IPersistenceStore store = app.openPersistenceStore(storeName, PERSISTENCE_STORE_READ, false);
			for (Enumeration e = store.getEnumeration(); e.hasMoreElements(); )
				v.addElement(create((String)e.nextElement()));
			store.close();
			return v;
		}

		private void saveItems(String storeName, Vector v) {
			IPersistenceStore store = app.openPersistenceStore(storeName, PERSISTENCE_STORE_WRITE, false);
			store.save(v);
			store.close();
		}
	}

	/// <summary>
	/// The document types, which list themselves as an array.
	/// </summary>
	public class DocumentTypes : Hashtable
	{
		public new String[] keys() {
			String[] a = new String[Count];
			Keys.CopyTo(a, 0);
			return a;
		}
	}
}
