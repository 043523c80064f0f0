using com.almevan.compatibility.java;
using com.almevan.mobile.ui;


namespace com.almevan.mobile.data
{
	public class StopListHandler : StopListHandlerBase
	{
		/// <summary>
		/// Bit flags OR-ed together: time ordering plus the piece list setting.
		/// </summary>
		public static int sortOrder = StopList.SORT_BY_TIME | StopList.SORT_PIECE_LIST_0;

		/// <summary>
		/// The stop loads the list started that have not ended.
		/// </summary>
		public int AsyncQueryCount;

		public StopListHandler()
		{
			appData = app.getData();
		}

		/// <summary>
		/// The handler of the list screen with the handle.
		/// </summary>
		public StopListHandler(System.IntPtr screenHandle) : this()
		{
		}

		public override Vector getStopList(bool addPunctuation)
		{
			return app.getData().vStops;
		}
	}
}
