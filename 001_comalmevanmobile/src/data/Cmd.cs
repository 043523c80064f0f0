namespace com.almevan.mobile.data
{
	using System;
	using com.almevan.compatibility.java;

	/// <summary>
	/// The server commands of the stop screens.
	/// </summary>
	public static class Cmd
	{
		/// <summary>
		/// Commits the stop, with what was collected there; the server's information message, or
		/// null when the server did not take it.
		/// </summary>
		public static String driverStopCommit(String jobID, String locationCode, String locationType, String state, String driverID, String routeID, String problemNote, String codCollected, ApplicationData mAppData = null, MobileApplication myApp = null, IApplication app = null)
		{
			return mAppData.replyDriverStopCommit(jobID, locationCode, locationType, state, driverID, routeID, problemNote, codCollected) ? mAppData.httpResult.response : null;
		}

		/// <summary>
		/// The screen the driver is on, by state ID.
		/// </summary>
		public static String getState()
		{
			return ApplicationData.app.getCurrentState().getStateID().ToString();
		}
	}

	/// <summary>
	/// The server's answer to a commit: "CONTINUABLE|BEEP|PROMPT|ITEM|ITEM...", CONTINUABLE 1 when
	/// the items are listed under the prompt.
	/// </summary>
	public class InfoMessageCompleteParser
	{
		public bool bContinuable;
		public int promptBeep;
		public String sPromptMsg;
		public Vector items = new Vector();

		public InfoMessageCompleteParser(String message)
		{
			String[] fields = message.Trim().Split('|');
			bContinuable = fields[0] == "1";
			promptBeep = int.Parse(fields[1]);
			sPromptMsg = fields[2];
			for (int i = 3; i < fields.Length; i++)
				items.addElement(fields[i]);
		}
	}

	/// <summary>
	/// Records events for the stop screens.
	/// </summary>
	public static class EventsDisplayerHandler
	{
		/// <summary>
		/// An event for each job stop with a COD being completed at the stop (its location code):
		/// of the type given, or, for a "TYPE|VALUE" reference, of that type with the value as
		/// reference.
		/// The location override, when set, stands for the location.
		/// </summary>
		public static void createEventItemWithByLocationCode(String jobStopID, String locationCode, String eventTypeID, String eventRef, String locationOverride, String occurredDateTime, Object photo, Object piece, String eventRefSource, Object note, Object container, ApplicationData appData, MobileApplication myApp, IApplication app)
		{
			EventTypeItem eventType = new EventTypeItem(null);
			eventType.eventTypeID = eventTypeID;
			eventType.eventType = eventRef.Split('|')[0];
			GPSFix fix = appData.gps == null ? null : appData.gps.getLastFix();
			String location = locationOverride ?? (fix == null ? "" : fix.getLatitude() + "," + fix.getLongitude());
			foreach (JobStopItem jsitem in appData.vJobStopsToSetCompleted)
				if (appData.getCurrentStop().vJobStops.contains(jsitem) && jsitem.CodAmount > 0)
					appData.addEvent(new CreateEventItem(jsitem.JobStopID, null, null, eventType, location, null, eventRef.Substring(eventRef.IndexOf('|') + 1), null, true, eventRefSource, 0));
		}
	}

	/// <summary>
	/// The company's settings as the COD screen reads them.
	/// </summary>
	public static class LorraLor
	{
		public static class app
		{
			public static class Config
			{
				/// <summary>
				/// The location COD events are recorded at, when it is not where the device is.
				/// </summary>
				public static String createStopEventLocationOverrideCOD
				{
					get { return (String)ApplicationData.app.getData().hNvConfig.get("createStopEventLocationOverrideCOD"); }
				}
			}
		}
	}

	/// <summary>
	/// The texts of the COD screen's messages.
	/// </summary>
	public static class R
	{
		public static class @string
		{
			public const String err_need_cod_amount_received = "Enter the COD amount received.";
			public const String err_invalid_value = "The amount received is not a number.";
			public const String cod_amount_entered_is_not_original = "The amount received is not the COD amount. Keep it?";
			public const String err_complete_invalid_response = "The stop could not be committed: no answer from the server.";
		}
	}
}
