namespace com.almevan.mobile.ios.ui
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Linq;
	using com.almevan.mobile.data;
    using Foundation;
    using UIKit;
    using Stop = com.almevan.mobile.data.StopItem;

	/// <summary>
	/// Title: StopListUI
	/// *
	/// *
	/// Description:
	/// * This is the UI that lists the stops in a visit.  
	/// * 
	/// * States involved: VisitDetailUI, StopDetailUI
	/// * 
	/// * Started by events:
	/// * VisitDetailUI::event stopListAdd
	/// * 
	/// * Handled events:
	/// * None; performs local action.
	/// </summary>
	[Foundation.Register("StopListUI")]
	public class StopListUI : ListState
	{
        #region Member variables
        private StopListHandler dataHandler;
        private UITableView listTableView;
        private UINavigationBar listNavBar;

        protected class StopListTableViewSource : EcTableViewSource
        {
            /// <summary>
            /// Font colour for the priority cell, taken from the application data.
            /// </summary>
            protected UIColor priorityColor; // font color for priority cell
            protected ApplicationData appData; // app data for this instance

            internal void setAppData(ApplicationData _appData)
            {
                appData = _appData;
                priorityColor = com.almevan.mobile.ios.IOSDevice.getColorForColorId(ApplicationData.COLOR_RED);
            }

            /// <summary>
            /// The list whose rows these are, and its table.
            /// </summary>
            internal void setListener(IListListener _listListener, UITableView _tableView)
            {
                listListener = _listListener;
                associatedTableView = _tableView;
            }
        }

        private EcTableViewSource tableDSCore;
        private EcProgressHUD progressHUD;

        /// <summary>
        /// The state the list moves to next.
        /// </summary>
        private int transitionToState;

        private void doTransition()
        {
            app.transitionState(this, transitionToState);
        }
        #endregion

	    #region Overrides of ListState
		/// <summary>
		/// createDataHandler will create a data handler appropriate for this UI and link it to the
		/// data state.
		/// </summary>
	    protected override void createDataHandler()
	    {
			// The handler is shared with the data state so that other states, such as
			// backButtonPressed here, can read its pending query count.
			StopListHandler _dataHandler = new StopListHandler(this.Handle);
			dataHandler = _dataHandler;
			// The order chosen on an earlier visit stays.
			if (StopListHandler.sortOrder == StopListHandlerBase.SORT_PROXIMITY)
				_dataHandler.comparer = new SortByDistance();
			DataState.dataHandler.stopListHandler = _dataHandler;
			// The table source is created here and cast back to StopListTableViewSource in initUI
			// and showUIThroughDispatch, so it must stay this type.
			tableDSCore = new StopListTableViewSource();
	    }	

		/// <summary>
		/// initUI creates and initializes the UI for this state.
		/// </summary>
	    protected override void initUI()
	    {
			// The HUD is sized to the whole view and added last so it sits on top of the table.
			progressHUD = new EcProgressHUD(View.Frame);
			progressHUD.setCaption(DataState.CONTEXT.GetString(Resources.stop_list_progress));
			this.View.AddSubview(progressHUD);
			
			// Table view redirection added because base class references differ here and below
			StopListTableViewSource tsc = (StopListTableViewSource) tableDSCore;
			// The priority cell colour needs the application data, so the source gets it before
			// any rows are drawn.
			tsc.setAppData(DataState.application.appData);
			// The list's own source shows the rows; Back leaves the list.
			tsc.setListener(this, tableView);
			tableView.Source = tsc;
			initUI(navBar);
		}

		/// <summary>
		/// The stops, as the list shows them.
		/// </summary>
		public override com.almevan.compatibility.java.Vector getListItems()
		{
			return dataHandler.getListItems();
		}

		/// <summary>
		/// The stops in dispatch order, or in the order given; the list shows them again.
		/// </summary>
		private void setDefaultSortComparer()
		{
			setSortComparer(null);
		}

		private void setSortComparer(IComparer<Object> comparer)
		{
			dataHandler.comparer = comparer;
			StopListHandler.sortOrder = comparer == null ? StopListHandlerBase.SORT_DISPATCH : StopListHandlerBase.SORT_PROXIMITY;
			showUI(true);
		}

		/// <summary>
		/// setSortOrder changes the sort order based on the passed in sender argument
		/// </summary>
        [Action("setSortOrder:")]
        internal void setSortOrder(Object sender, EventArgs args)
        {
			//User clicked the Driver Sort button
            if (((UISegmentedControl)sender).SelectedSegment == 0)
                setDefaultSortComparer();
			//User clicked the Distance Sort button
            else if (((UISegmentedControl)sender).SelectedSegment == 1)
                setSortComparer(new SortByDistance());
        }		
	    
		/// <summary>
		/// showUI shows the previously initialized UI for this state.
		/// </summary>
		/// <param name="bSetVisible">"true" if UI should be visible, "false" otherwise.</param>
	    protected override void showUI(bool bSetVisible)
	    {
			(tableView as VData<List<Object>>).Data = DataState.data;
	    }
		#endregion
		
		#region Event handling methods
		/// <summary>
		/// listItemSelected is called by the dataSource/delegate pair when an item has been selected
		/// from the list.
		/// </summary>
		/// <param name="index">position of the item in the list</param>
        /// <param name="item">data object describing the item</param>
        public override void listItemSelected(int index, Object item)
		{
            Stop stop = item as Stop;

            // give notice that a lookup has begun
            Stop current = DataState.dataHandler.currentStop;

            // A change event is raised only when a different stop is picked while one is already
            // current; picking the same stop again, or picking the first stop when none is
            // current, skips the event.
            if((current != null) && (current.ID != stop.ID))
            	DataState.dataHandler.Event(DataState.dataHandler.Handle,
					StopDetailUI.CHANGED_STOP_SELECTED, StopDetailUI.CHANGED_STOP_SELECTED_BEGIN);

            // set and load appropriate data
            DataState.dataHandler.selectStopFromManifest(stop.ID);
            // The HUD stays up until handlePullDataResult hides it, which keeps the list covered
            // while the pull is running.
            progressHUD.show();

            // load appropriate data asynchronously
            // fetch for the full query step so that the stop state will have current flags and job types.
            Int32[] iaStep = { Constants.BO_QUERY_STEPONE, Constants.BO_QUERY_STEPTWO, Constants.BO_QUERY_FULL };
            // The three query steps run in order on a worker thread, so the full step brings in
            // current flags and job types before the stop state opens; the result comes back
            // through handlePullDataResult.
            CallStatePullDataThread thr = new CallStatePullDataThread(this);
            thr.Start(iaStep);
		}	
		
		/// <summary>
		/// backButtonPressed is overridden so that the UI will return to the manifest page,
		/// which is state VisitDetailUI.
		/// </summary>
		protected override void backButtonPressed()
		{
            // Leaving while stop queries are still pending is ignored, so a late result cannot
            // land on a state that has already been left.
            if(DataState.dataHandler.stopListHandler.AsyncQueryCount != 0)
                return;

			transitionToState = DataState.VISIT_DETAIL_STATE;
			doTransition();
		}
        #endregion	

        #region Designer
        /// <summary>
        /// controls located in nibfile
        /// </summary>
        [Outlet]
        UITableView tableView { get; set; }
        [Outlet]
        UINavigationBar navBar { get; set; }

        // Release the outlets
        void ReleaseDesignerOutlets()
        {
        }
        #endregion

        #region Private methods
        private void scrollListStartTop()
        {
            tableView.ContentOffset = CoreGraphics.CGPoint.Empty;
        }

        /// <summary>
        /// Loads the selected stop on a worker thread, one query step after the other; once the
        /// full step is loaded, the stop's detail is the screen to go to. The result comes back
        /// through handlePullDataResult, on the UI thread.
        /// </summary>
        private class CallStatePullDataThread
        {
            private StopListUI ui;

            internal CallStatePullDataThread(StopListUI _ui)
            {
                ui = _ui;
            }

            internal void Start(Object steps)
            {
                StopListHandler handler = DataState.dataHandler.stopListHandler;
                ++handler.AsyncQueryCount;
                new System.Threading.Thread(() =>
                {
                    foreach (Int32 step in (Int32[])steps)
                        if (step == Constants.BO_QUERY_FULL)
                        {
                            DataState.dataHandler.loadStop();
                            DataState.iCurrentStateTransition = StateMachine.LIST_STOP_DETAIL_STATE;
                        }
                    --handler.AsyncQueryCount;
                    BTDispatch.dispatchUI(ui.handlePullDataResult, steps);
                }).Start();
            }
        }

        /// <summary>
        /// showUIThroughDispatch is an example of a function which must be called through
        /// the dispatch method; otherwise UI calls may not hit UI thread.
        /// </summary>
        private void showUIThroughDispatch(Object data)
        {		
        	// The table source may not exist yet if the view has not been set up, so null is
        	// checked before setting data.
        	StopListTableViewSource tsc = (StopListTableViewSource) tableDSCore;
        	if(tsc != null) 
        		tsc.setData(DataState.data);
        }
        
        /// <summary>
        /// handlePullDataResult is a callback method called when the
        /// GetMessagesThread is complete.
        /// </summary>
		private void handlePullDataResult(Object data)
		{
            // The pull thread dispatches this callback to the UI thread, so direct UI calls are safe.
            progressHUD.hide();

			// show the new set of stops
			scrollListStartTop();

            // Transition codes at or above BACK_FROM_STATE_TRANSITION mean going back, and those
            // above TO_STATE_TRANSITION_0 name a target state. Anything else just refreshes the
            // list here.
            if(DataState.iCurrentStateTransition >= DataState.BACK_FROM_STATE_TRANSITION) {
            	transitionToState = DataState.BACKUP_STATE;
            	doTransition();
            	// The pending code is cleared after the transition so the next pull result does
            	// not repeat it.
            	DataState.iCurrentStateTransition = 0;
            } else if(DataState.iCurrentStateTransition > DataState.TO_STATE_TRANSITION_0) {
            	transitionToState = DataState.iCurrentStateTransition;
            	doTransition();
            	DataState.iCurrentStateTransition = 0;
            } else {
            	// The table refresh is queued on the UI thread, to run after this callback.
            	BTDispatch.dispatchUI(showUIThroughDispatch, null);
            }
		}	
		#endregion  
	}
}
