/*
 * Lists the job stops offered across the manifest and lets the driver accept or reject all of them
 * at once, or open one job stop's details. The state that opened the screen is recorded in
 * initState, except on a return from the details, and both exits use it. The back button goes to
 * it, and accept-or-reject saves its class name as the screen back task before moving to
 * OrpWorkflowState.
 */
using System;
using Foundation;
using UIKit;
using com.almevan.mobile.data;
using com.almevan.mobile;
using com.almevan.compatibility.java;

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
            initUI(tableView, navBar);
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
            // The handler is told of the available jobs, then the table is reloaded from
            // getListItems before the base shows the screen.
            dataHandler.notifyOfJobsAvailable(this);
            reloadList(tableView);

            base.showUI(bSetVisible);
        }

        private void acceptRejectAllJobs(bool bAccept)
        {
            setCursor(true);

            try
            {
				// The table's source must implement IAssociatedObjectList. A CompatibleException
				// is rethrown wrapped, so the back task and the transition below are skipped.
				dataHandler.acceptRejectAllJobs (this, (IAssociatedObjectList)tableView.Source, bAccept);
            }
            catch (CompatibleException cex)
            {
				throw new CompatibleRuntimeException (cex);
            }

            // Throws a NullReferenceException if no invoking state was recorded.
            Preference.setPreference(Constants.CURRENT_SCREEN_BACK_TASK, getEcStateContext().getInvokingStateName());

			executeStateMachine (typeof(OrpWorkflowState));
        }

        public override void listItemSelected(int index, object item)
        {
            base.listItemSelected(index, item);
            // intData is the stop's index in vStops, stored by getListItems.
            app.getData().setSelectedStop(((EcListItem)item).intData);
            // Set before the transition, since executeStateMachine passes it on only when the
            // target is the job detail state.
            jobStopSelected = (JobStopItem)((EcListItem)item).objData;
            executeStateMachine(typeof(JobDetailsDisplayState));
        }

		protected override void backButtonPressed()
        {
            base.backButtonPressed();
            executeStateMachine(stateContextToState(getEcStateContext().getInvokingState()));
        }

        /// <summary>
        /// The job stops offered on the manifest's stops, a row each, with the index of its stop.
        /// </summary>
        public override Vector getListItems()
        {
            Vector vItems = new Vector();
            // Each offered job stop gets a row labelled with job number, stop type and stop name;
            // job 1042 of type DL at stop Main St reads "1042 DL Main St".
            foreach (StopItem stop in dataHandler.getStopList(false))
                foreach (JobStopItem jsitem in stop.vJobStops)
                    if (jsitem.StopStatus == AcceptRejectJobsHandler.STATUS_OFFERED)
                        vItems.addElement(new EcListItem(jsitem.JobNumber + " " + jsitem.StopType + " " + stop.name, app.getData().vStops.indexOf(stop), jsitem));
            return vItems;
        }

        /// <summary>
        /// The state that opened this screen, kept as the screen opens; the screen is its own
        /// state context.
        /// </summary>
        private IState invokingState;

        public override void initState(IApplication app, int stateID, Object stateConfig)
        {
            // Back from the job detail opened here keeps the screen that opened the list.
            if (!(stateConfig is JobStopItem))
                invokingState = app.getCurrentState();
            base.initState(app, stateID, stateConfig);
        }

        private AcceptRejectJobsUI getEcStateContext()
        {
            return this;
        }

        private IState getInvokingState()
        {
            return invokingState;
        }

        private String getInvokingStateName()
        {
            return invokingState.GetType().Name;
        }

        private Object stateContextToState(IState state)
        {
            return state;
        }

        /// <summary>
        /// The job stop of the row tapped: the job detail opens on it.
        /// </summary>
        private JobStopItem jobStopSelected;

        /// <summary>
        /// Moves on to the screen of a state type or state; the job detail gets the job stop tapped.
        /// </summary>
        private void executeStateMachine(Object state)
        {
            // The state is a Type or an IState. Only the JobDetailsDisplayState type gets the
            // tapped job stop; every other target gets null.
            app.transitionState(this, ec.getStateID(state), typeof(JobDetailsDisplayState).Equals(state) ? jobStopSelected : null);
        }

        private void setCursor(bool bBusy)
        {
            app.setWaitCursor(bBusy);
        }

        /// <summary>
        /// Each outlet is disposed and cleared, so a second call skips it.
        /// </summary>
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
