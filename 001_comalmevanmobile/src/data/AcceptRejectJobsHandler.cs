using com.almevan.mobile.http;
using System.Runtime.CompilerServices;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
	public partial class AcceptRejectJobsHandler : StopListHandlerBase
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void acceptRejectAllJobs(IState state, IAssociatedObjectList list, bool bAccept)
		{
			// need to go to server here, accepting and rejecting in batches

			string jobStopIDs = this.getJobStopIDs(list);
			app.setRequestParameter("jobStopIDs", jobStopIDs);

			// The same request path serves both actions. Only the process code differs.
			string processCode = bAccept == true ? ProcessCodes.ACCEPT_JOBS : ProcessCodes.REJECT_JOBS;
			app.ecRequestAsync(processCode,
				delegate(object data)
				{
					// On an error the user stays on the current screen. Only a clean response
					// refreshes and goes back.
					if (app.PassedData.handleErrors())
						return;

					state.requestAndGoBack();
				}, null
			);
		}

		public override com.almevan.compatibility.java.Vector getStopList(bool addPunctuation)
		{
			return app.getData().vStops;
		}

		/// <summary>
		/// The status of a job stop offered to the driver, not yet accepted.
		/// </summary>
		public const string STATUS_OFFERED = "Offered";

		/// <summary>
		/// The IDs of the list's job stops, comma-separated.
		/// </summary>
		protected string getJobStopIDs(IAssociatedObjectList list)
		{
			string[] ids = new string[list.size()];
			for (int i = 0; i < ids.Length; ++i)
				ids[i] = ((JobStopItem)((EcListItem)list.getObject(i)).objData).Id;
			return string.Join(",", ids);
		}

		/// <summary>
		/// When a poll has reported jobs offered, the manifest's job stops come again before the
		/// list shows them.
		/// </summary>
		public void notifyOfJobsAvailable(IUI ui)
		{
			ApplicationData appData = app.getData();
			if (appData.bNewJobsPending)
			{
				appData.bNewJobsPending = false;
				appData.replyJobStopsFromManifest(appData.ManifestID);
			}
		}
	}
}
