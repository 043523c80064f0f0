using System;
using Foundation;
using UIKit;
using com.almevan.mobile.data;
using com.almevan.mobile;
using com.almevan.compatibility.java;
using java.util;

namespace com.almevan.mobile.ios.ui
{
    [Register ("AcceptRejectJobsUI")]
    public class AcceptRejectJobsUI : ListState
    {
        private AcceptRejectJobsHandler dataHandler;

		[Outlet]
		UINavigationBar navBar { get; set; }

		[Outlet]
		UITableView tableView { get; set; }

		[Outlet]
		UIButton btnAccept { get; set; }

		[Outlet]
		UIButton btnReject { get; set; }

		protected override void createDataHandler()
        {
            dataHandler = new AcceptRejectJobsHandler();
        }

        protected override void initUI()
        {
            base.initUI();
            btnAccept.TouchUpInside += ((object a, EventArgs b) =>
                {
                    acceptRejectAllJobs(true);
                });

            btnReject.TouchUpInside += ((object a, EventArgs b) =>
            {
                acceptRejectAllJobs(false);
            });
        }

        protected override void showUI(Boolean bSetVisible)
        {
            // Job availability is reported before the base class shows the list.
            dataHandler.notifyOfJobsAvailable(this);

            base.showUI(bSetVisible);
        }

        private void acceptRejectAllJobs(bool bAccept)
        {
            // The cursor is set busy and not reset here; the state change that follows leaves this
            // screen.
            setCursor(true);

            // The responses are not inspected; any failure is surfaced only as an exception.
            System.Net.WebResponse[] responses = null;

            try
            {
				responses = dataHandler.acceptRejectAllJobs (bAccept);
            }
            catch (CompatibleException cex)
            {
				// The checked exception is wrapped as a runtime exception so it propagates out of
				// the button handler.
				throw new CompatibleRuntimeException (cex);
            }

            // The invoking state is stored as the back task so that the workflow can return to it.
            Preference.setPreference(Constants.CURRENT_SCREEN_BACK_TASK, getEcStateContext().getInvokingStateName());

			executeStateMachine (typeof(OrpWorkflowState));
        }

        public override void listItemSelected(int index, object item)
        {
            base.listItemSelected(index, item);
            executeStateMachine(typeof(JobDetailsDisplayState));
        }

		protected override void backButtonPressed()
        {
            base.backButtonPressed();
            // Back returns to the state that opened this list, not a fixed screen.
            executeStateMachine(stateContextToState(getEcStateContext().getInvokingState()));
        }

        private void ReleaseDesignerOutlets()
        {
            if (navBar != null) {
                navBar.Dispose ();
                navBar = null;
            }
            if (tableView != null) {
                tableView.Dispose ();
                tableView = null;
            }
            if (btnAccept != null) {
                btnAccept.Dispose ();
                btnAccept = null;
            }
            if (btnReject != null) {
                btnReject.Dispose ();
                btnReject = null;
            }
        }
    }
}
