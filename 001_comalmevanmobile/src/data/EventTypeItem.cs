/*
 * Holds one event type parsed from a tab-separated record whose parts are ID, name,
 * newline-separated features, reason IDs and form IDs. getReasons resolves the reason IDs against
 * the app's reason table, and getPersistenceString writes the record back.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.db;

	public class EventTypeItem : IPersistable
	{
		public static readonly Type type = new RuntimeHandleClass(typeof(EventTypeItem));

		public string eventTypeID;

		public string eventType;

		public string driverCreateable;

		public string lateReason;

		private string[] reasonIDs;

		private EventReason[] reasons;

		public int sendMessage;

		public string[] supFormIDs;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EventTypeItem(string text)
		{
			if (text != null)
			{
				var token = text.Split('\t');
				// Features 1, 4 and 5 are kept, and the last must be an integer; the others are
				// dropped and written back empty.
				var features = token[2].split("\n");

				eventTypeID = token[0];
				eventType = token[1];
				driverCreateable = features[1];
				lateReason = features[4];

				reasonIDs = token[3].split("\n");
				reasons = new EventReason[reasonIDs.Length]; // loaded by displayer handler
				sendMessage = Integer.parseInt(features[5]);
				supFormIDs = token[4].split("\n");
			}
		}

		/// <summary>
		/// The type's reasons, as the server listed them (ApplicationData.hEventReasons).
		/// </summary>
		public EventReason[] getReasons()
		{
			// IDs not in the table leave null slots, which are filtered out, so the result may be
			// shorter than the ID list.
			for (int i = 0; i < reasonIDs.Length; i++)
				reasons[i] = (EventReason)ApplicationData.app.getData().hEventReasons.get(reasonIDs[i]);
			return System.Array.FindAll(reasons, reason => reason != null);
		}

		public string getPersistenceString()
		{
			return eventTypeID + "\t" + eventType + "\t\n" + driverCreateable + "\n\n\n" + lateReason + "\n" + sendMessage + "\t" + string.Join("\n", reasonIDs) + "\t" + string.Join("\n", supFormIDs);
		}
	}
}
