using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// JOBSTOP_DELIMITER separates job stops in a sequence string.
	/// </summary>
	public class StopResequenceHandler : StopListHandler
	{
		public const string JOBSTOP_DELIMITER = "!";

		protected Vector vStopList;
		public string originalSequence;
	}
}
