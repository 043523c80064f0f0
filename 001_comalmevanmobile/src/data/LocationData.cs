namespace com.almevan.mobile.data
{
	using System;
	using com.almevan.compatibility.java;

	/// <summary>
	/// The stops arrived at and not departed yet, an entry each (ApplicationData.departStack).
	/// </summary>
	public class DepartStack : Vector
	{
		public void addNewEntry(DepartStackEntry entry)
		{
			addElement(entry);
		}
	}

	/// <summary>
	/// A stop of the depart stack: its index, the time it was reached, and how its code came.
	/// </summary>
	public class DepartStackEntry
	{
		public int stopIndex;
		public Date departDateTime;
		public bool bFromScanner;
		public int matchIndicator;
		public bool bDeparted;

		public DepartStackEntry(bool bDeparted)
		{
			this.bDeparted = bDeparted;
		}
	}

	/// <summary>
	/// A stop's data as the event code reads it, and the types of the events a stop records.
	/// </summary>
	public class StopItemDataAccessor
	{
		public const String EVENTTYPE_ARRIVE = "Arrive";
		public const String EVENTTYPE_DEPART = "Depart";
		public const String EVENTTYPE_COMPLETE = "Complete";
		public const String EVENTTYPE_LINEHAUL_ORIGIN = "LinehaulOrigin";

		public String eventType;

		public StopItemDataAccessor(StopItem item)
		{
			eventType = item.eventType;
		}
	}

	/// <summary>
	/// The comments the devices that show a stop's events take (ApplicationData.addComment).
	/// </summary>
	public static class CommentItemDataAccessor
	{
		public const String COMMENT_DEPART_COMPLETE_MESSAGE = "Departure complete";
	}

	public static class BaseConstants
	{
		/// <summary>
		/// A date field that was cleared: records keep it empty.
		/// </summary>
		public const String ANDROID_CLEAR_DATE = "";
	}

	/// <summary>
	/// The application as the handlers of the network design reach it: the network that sends
	/// what was recorded, and the scanner's keyboard-wedge profile.
	/// </summary>
	public class MobileApplication
	{
		public readonly Network network;

		public MobileApplication(IApplication app)
		{
			network = new Network(app);
		}

		/// <summary>
		/// A property of the scanner's keyboard-wedge profile; this device's scanners have none.
		/// </summary>
		public void setWedgeProperty(String name, String value)
		{
		}

		public ApplicationData appData
		{
			get { return ApplicationData.app.getData(); }
		}

		/// <summary>
		/// A text made fit for a field of a server request.
		/// </summary>
		public String encode(String text)
		{
			return Uri.EscapeDataString(text);
		}
	}

	public class Network
	{
		private IApplication app;

		public Network(IApplication app)
		{
			this.app = app;
		}

		/// <summary>
		/// An event of the stop waits in the queue (ApplicationData.addEvent) for the server: the
		/// app has data to send while the queue, whose sending has already started, still holds it.
		/// </summary>
		public void addEventToQueue(int stopIndex, String eventType, Date dateTime, bool bFromScanner)
		{
			app.getData().bSendData |= app.getData().hasDataToSend();
		}
	}
}
