/*
 * Holds one event reason, read from and written as "ID+code+description"; null data leaves all
 * three fields null.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.db;

	public class EventReason : IPersistable
	{
		public static readonly Type type = new RuntimeHandleClass(typeof(EventReason));

		public const string FIELD_DELIMITER = "+";

		public string reasonID;

		public string reasonCode;

		public string description;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EventReason(string data)
		{
			if (data != null)
			{
				// Only the first three parts are read, so a plus sign inside the description would
				// cut it short.
				var token = data.split("\\"+FIELD_DELIMITER);

				reasonID = token[0];
				reasonCode = token[1];
				description = token[2];
			}
		}

		public string getPersistenceString()
		{
			return reasonID + "+" + reasonCode + "+" + description;
		}
	}
}
