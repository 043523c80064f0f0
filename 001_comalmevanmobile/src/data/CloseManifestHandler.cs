namespace com.almevan.mobile.dataHandler
{
	/// <summary>
	/// The fields of a close-manifest request, by name.
	/// </summary>
	public static class CloseManifestHandler
	{
		public const string CHECK_IN_TIME = "checkInTime";
		public const string MILEAGE_FACT = "mileageFactor";
		public const string LINEUP_TIME = "lineupTime";
		public const string SIGNATURE = "signature";
	}
}

namespace com.evderio.logistics.mobile.model
{
	using com.almevan.compatibility.java;

	/// <summary>
	/// What closing the truck's day records: the check-in and lineup (out) times, the mileage and
	/// the driver's signature.
	/// </summary>
	public class CloseTruckData
	{
		public Date checkInTime;
		public double mileageFactor;
		public string signature;
		public Date lineupTime;
	}

	public static class DateConverter
	{
		public static long convertDateToMsecs(Date date)
		{
			return date.getTime();
		}
	}

}
