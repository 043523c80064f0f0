using System;
using System.IO;

using com.almevan.compatibility.java;

namespace com.almevan.mobile.data {
	/// <summary>
	/// The stops' order and documents, and the stop screens' captions.
	/// </summary>
	public partial class ApplicationData
	{
		/// <summary>
		/// The documents of the orders of the current manifest, which come with its stops.
		/// </summary>
		public Vector vOrderDocs = new Vector();

		/// <summary>
		/// The downloaded file of an order document.
		/// </summary>
		public String getOrderDocPath(OrderDocItem doc) {
			return Path.Combine(app.getDevice().getDocsDir(false).getAbsolutePath(), doc.filename);
		}

		/// <summary>
		/// Sends the stops' new order, their job stop IDs in that order; the server sequences the
		/// manifest anew and the stops come again in that order.
		/// </summary>
		public bool replyStopResequence(String sequence) {
			stopResequence = sequence;
			StopItem selected = getCurrentStop();
			if (!sendRequest("resequenceStops", UserGUID, ManifestID, sequence) || !replyJobStopsFromManifest(ManifestID))
				return false;
			// The stop selected stays selected in its new place.
			if (selected != null)
				setSelectedStop(vStops.FindIndex(s => ((StopItem)s).Id == selected.Id));
			return true;
		}

		// The captions of the stop detail's fields, by resource name.
		public const String RESID_TEXT_PAY = "Driver Pay";
		public const String RESID_TEXT_DESC = "Description";
		public const String RESID_TEXT_PRIORITY = "Priority";
		public const String RESID_TEXT_TYPE = "Package Type";
		public const String RESID_TEXT_AUTH = "Authorization";
		public const String RESID_TEXT_ORDER_ALIAS = "Order Alias";
		public const String RESID_TEXT_CALLER = "Caller";
		public const String RESID_TEXT_CALLER_PHONE = "Caller Phone";
		public const String RESID_TEXT_CUSTOMER_NAME = "Customer";

		/// <summary>
		/// The device has no B2 scanning hardware, whose SDK the job boxes would take.
		/// </summary>
		public static bool b2HardwarePresent = false;
		public static Object mB2Service;
		public static Object b2Exam;
	}
}
