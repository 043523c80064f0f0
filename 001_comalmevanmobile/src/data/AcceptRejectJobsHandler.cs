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
	}
}
