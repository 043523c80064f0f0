namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	public partial class ArriveLocationHandler : DataHandler
	{
		public ITextField tfLocationCode;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ArriveLocationHandler(IApplication app)
			: base(app)
		{
		}

		/// <summary>
		/// The arrive screen's handler, made with the screen's action controller and handler data.
		/// </summary>
		public ArriveLocationHandler(object actionController, com.evderio.logistics.mobile.model.HandlerData handlerData)
			: this(ApplicationData.app)
		{
			appData = app.getData();
		}

		private MobileApplication myApp
		{
			get { return new MobileApplication(app); }
		}

		/// <summary>
		/// Runs the handler on the main thread once the current work is done.
		/// </summary>
		private void async(BrightpointHandler handler)
		{
			UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(() => handler(null));
		}

		/// <summary>
		/// Arrives at the location of the code typed or scanned: each stop whose location code it
		/// is, or with no code the stop to arrive at, is arrived at now; then the menu. A code no
		/// stop has shows the location-not-found dialog.
		/// </summary>
		public void arriveLocation(String locationCode)
		{
			Vector vStopIndexes = new Vector();
			if (locationCode.Length == 0)
				vStopIndexes.addElement(ApplicationData.NO_STOP_SELECTED);
			else
				vStopIndexes = appData.findStopsAtLocation(locationCode);
			if (vStopIndexes.isEmpty())
			{
				app.showOkDialog(ApplicationData.DIALOG_LOCATION_NOT_FOUND, "Location not found", "No stop has the location code " + locationCode + ".");
				return;
			}
			foreach (int stopIndex in vStopIndexes)
				processArriveLocation(stopIndex, 0, new Date(), false, true);
			app.transitionState(StateMachine.MENU_STATE);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void processArriveLocation(int stopIndex, int matchIndicator, Date arriveDateTime, bool bFromScanner, bool bSetNewStopSelected)
		{
			// Walks the stop list for any stop with no arrival time. The first one found is
			// removed on a later async pass, and the whole method then runs again. Each pass
			// therefore drops one such stop, and the rest of this method runs only once none are
			// left.
			DepartStack departStack = appData.departStack;
			var validLocationDataList = appData.validLocationDataList;
			int i;

			for (i = 0; !validLocationDataList.isEmpty() && i < validLocationDataList.size(); i++)
			{
				if (((StopItem)validLocationDataList.get(i)).arriveDateTime == null)
				{
					var request = new ArriveRequest();
					request.handler = this;
					request.stopIndex = stopIndex;
					request.arriveDateTime = arriveDateTime;
					request.bFromScanner = bFromScanner;
					request.matchIndicator = matchIndicator;
					request.bSetNewStopSelected = bSetNewStopSelected;

					var sitem = (StopItem)validLocationDataList.get(i);
					var remover = new StopRemover();
					remover.sitem = sitem;
					remover.request = request;

					// Removal and retry are deferred rather than done here. The list is never
					// changed while this loop is reading it.
					async(remover.removeAndRetry);

					return;
				}
			}

			// -1 means the caller named no stop, so the next stop to arrive at is chosen here. It
			// can still come back as -1, and then nothing below runs.
			if (stopIndex == ApplicationData.NO_STOP_SELECTED)
			{
				stopIndex = appData.findStopToArrive();
			}

			if (stopIndex != ApplicationData.NO_STOP_SELECTED)
			{
				var item = (StopItem)appData.validLocationDataList.get(stopIndex);

				// check if it's a linehaul origin
				StopItemDataAccessor adaccessor = new StopItemDataAccessor(item);
				bool bIsLinehaulOrigin = (adaccessor.eventType != null) && adaccessor.eventType.Equals(StopItemDataAccessor.EVENTTYPE_LINEHAUL_ORIGIN);

				string errMsg = null;

				// arrival is probably ok, so do it
				errMsg = app.checkDepartLocation(item.locationCode, item.locationName, app.getLocationFullAddress(item));

				if ((errMsg != null) && !errMsg.Equals(""))
				{
					app.showMessage(errMsg);
				}

				// check that previous stop departed, if so then process any departloctype for this stop
				var bAlreadyArrived = arriveDateTime != null;
				var bAlreadyDeparted = (item.departDateTime != null) && !item.departDateTime.equals(BaseConstants.ANDROID_CLEAR_DATE);
				var bNoDepart = Config.stopsRequireDepart && item.departLocType.Equals(ApplicationData.LOC_TYPE_NO_DEPART);
				var bIsCurrentStop = appData.selectedStop == stopIndex;
				bool bShouldDepart = ((!bAlreadyArrived ||
										 !bAlreadyDeparted ||
										 (bAlreadyArrived && !bSetNewStopSelected) ||
										 (bIsCurrentStop && BaseState.ST_COMPLETE.Equals(app.getCurrentState()))) &&
										!bNoDepart) &&
									 appData.shouldDepartLocationType(item.departLocType, matchIndicator) &&
									 !bIsLinehaulOrigin;

				if (!bShouldDepart)
				{
					return;
				}

				// create or update depart stack entry
				DepartStackEntry departEntry = new DepartStackEntry(false);
				departEntry.stopIndex = stopIndex;
				departEntry.departDateTime = arriveDateTime;
				departEntry.bFromScanner = bFromScanner;
				departEntry.matchIndicator = matchIndicator;

				// write updated weight to devices (ignore for this event copy)
				appData.updateWeightByStop(stopIndex, true, true);

				// write events for devices
				appData.addComment(stopIndex, CommentItemDataAccessor.COMMENT_DEPART_COMPLETE_MESSAGE, null);
				appData.addEvent(stopIndex, true, item.eventType, departEntry.departDateTime, true);

				// write events for servers
				myApp.network.addEventToQueue(stopIndex, StopItemDataAccessor.EVENTTYPE_COMPLETE, departEntry.departDateTime, bFromScanner);

				// update departStack
				departStack.addNewEntry(departEntry);
				departStack.remove(item);

				// unselect stop
				appData.selectedStop = ApplicationData.NO_STOP_SELECTED;

				// update stop lists
				appData.findAllStopsToArrive();
				appData.findAllStopsToDepart();

				// select a new stop if none are selected and there are stops to arrive at
				if (!bSetNewStopSelected && (appData.selectedStop == ApplicationData.NO_STOP_SELECTED) && !appData.validLocationDataList.isEmpty())
				{
					appData.selectedStop = 0;
				}

				// Arrival at the stop whose sequence started the manifest ends that manifest. Its
				// sequence and time are cleared, along with the scanner profile value.
				if (appData.arrivalManifestSequence != null &&
					appData.arrivalManifestSequence.Equals(item.sequence))
				{
					appData.arrivalManifestSequence = null;
					appData.arrivalManifestDateTime = null;

					// keep arrival start time, and write it to datawedge profile
					myApp.setWedgeProperty("LOCCODE2", null);
				}
			}
		}

		/// <summary>
		/// Holds the arguments of a postponed processArriveLocation call so it can be replayed
		/// after a list item is removed (StopRemover moves a stop index past the item up one).
		/// </summary>
		private sealed class ArriveRequest
		{
			public ArriveLocationHandler handler;
			public int stopIndex;
			public Date arriveDateTime;
			public bool bFromScanner;
			public int matchIndicator;
			public bool bSetNewStopSelected;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ArriveRequest()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void retry(object data)
			{
				var appData = this.handler.appData;
				
				appData.validLocationDataList.remove(data);
				this.handler.processArriveLocation(this.stopIndex, this.matchIndicator, this.arriveDateTime, this.bFromScanner, this.bSetNewStopSelected);
			}
		}

		private sealed class StopRemover
		{
			public StopItem sitem;
			public ArriveLocationHandler.ArriveRequest request;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public StopRemover()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void removeAndRetry(object data)
			{
				var request = this.request;
				var handler = request.handler;
				var stopIndex = request.stopIndex;
				var arriveDateTime = request.arriveDateTime;
				var bFromScanner = request.bFromScanner;
				var matchIndicator = request.matchIndicator;
				var bSetNewStopSelected = request.bSetNewStopSelected;
				var sitem = this.sitem;
				// A stop named after the one removed moves up one place with it.
				var removedIndex = handler.appData.validLocationDataList.indexOf(sitem);
				handler.appData.validLocationDataList.remove(sitem);
				if (removedIndex >= 0 && removedIndex < stopIndex)
					stopIndex--;
				handler.processArriveLocation(stopIndex, matchIndicator, arriveDateTime, bFromScanner, bSetNewStopSelected);
			}
		}
	}
}
