namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	/// <summary>
	/// Handler for the depart-location screen.
	/// </summary>
	public class DepartLocationHandler : DataHandler
	{
		public ITextField tfLocationCode;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DepartLocationHandler(IApplication app)
			: base(app)
		{
		}

		public DepartLocationHandler()
			: this(ApplicationData.app)
		{
			appData = app.getData();
		}

		/// <summary>
		/// The screen's task: departing, or changing a scanned code (Constants.TASK_CHANGE_SCAN).
		/// </summary>
		public int logicScreenTask;

		/// <summary>
		/// Departs from the location of the code typed or scanned: each stop whose location code
		/// it is, or with no code each stop arrived at and not departed, is departed now and
		/// queues its event; then the menu, with no stop selected. A code no stop has shows the
		/// location-not-found dialog.
		/// </summary>
		public void createEventForTask(String locationCode)
		{
			appData.findAllStopsToDepart();
			Vector vStopIndexes = locationCode.Length == 0 ? new Vector() : appData.findStopsAtLocation(locationCode);
			if (locationCode.Length == 0)
				foreach (DepartStackEntry entry in appData.departStack)
					vStopIndexes.addElement(entry.stopIndex);
			else if (vStopIndexes.isEmpty())
			{
				app.showOkDialog(ApplicationData.DIALOG_LOCATION_NOT_FOUND, "Location not found", "No stop has the location code " + locationCode + ".");
				return;
			}
			foreach (int stopIndex in vStopIndexes)
				appData.addEvent(stopIndex, false, StopItemDataAccessor.EVENTTYPE_DEPART, new Date(), true);
			appData.selectedStop = ApplicationData.NO_STOP_SELECTED;
			appData.findAllStopsToArrive();
			appData.findAllStopsToDepart();
			app.transitionState(StateMachine.MENU_STATE);
		}
	}
}
