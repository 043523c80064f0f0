using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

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

		/// <summary>
		/// The screen's actions.
		/// </summary>
		public const int SAVE_RESEQUENCE = 1;
		public const int CANCEL_RESEQUENCE = 2;
		public const int BACK_BUTTON = 3;

		protected IUI ui;

		/// <summary>
		/// The stops in their order now, which the screen's moves change.
		/// </summary>
		public StopResequenceHandler(IUI ui)
		{
			this.ui = ui;
			vStopList = getListItems();
			originalSequence = getSequence();
		}

		public Vector getStopListItems()
		{
			return vStopList;
		}

		/// <summary>
		/// The job stop IDs of the stops, stop after stop in the list's order.
		/// </summary>
		public string getSequence()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (StopItem stop in vStopList)
				foreach (JobStopItem jsitem in stop.vJobStops)
					sb.Append(sb.Length == 0 ? "" : JOBSTOP_DELIMITER).Append(jsitem.JobStopID);
			return sb.ToString();
		}

		/// <summary>
		/// Save sends the new order to the server, whose stops the list then shows; Cancel and Back
		/// put the stops back in their old order and leave for the list.
		/// </summary>
		public void handleData(int action, object data, object data2)
		{
			if (action == SAVE_RESEQUENCE && getSequence() != originalSequence) {
				app.startHttp(HttpHandler.MODE_STOP_RESEQUENCE, ui, getSequence());
				return;
			}
			vStopList = getListItems();
			app.transitionState((IState)ui, StateMachine.LIST_STOPS_STATE);
		}
	}
}
