/*
 * Handles the choose-stop-complete screen: Enter passes the stop list on with the
 * go-to-stop-complete action, and Back leaves the screen and picks the next state from
 * configuration flags.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	public class ChooseStopCompleteHandler : StopListHandlerBase
	{
		/// <summary>
		/// The parameterless base constructor takes the app from ApplicationData.app, so app is set
		/// before appData is read here; both arguments are ignored.
		/// </summary>
		public ChooseStopCompleteHandler(object actionController, com.evderio.logistics.mobile.model.HandlerData handlerData)
		{
			appData = app.getData();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void onEnterPressed(object stateConfig)
		{
			afterStopListEntered(PostStopArrivalAction.POST_STOP_ARRIVE_GOTO_STOP_COMPLETE, 4, stateConfig);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void onBackPressed(object stateConfig)
		{
			// Passes null check states, so Back through this overload never restores checkboxes.
			onBackPressed(stateConfig, appData.validStopItems, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void onBackPressed(object stateConfig, Vector vStopList, bool[] aInitialCheckStates)
		{
			app.removeState(StopListHandlerBase.ST_CHOOSE_STOP_COMPLETE);

			if (!Config.autoDepartCheckin && Config.stopsRequireDepart)
			{
				// restore checked states
				if (aInitialCheckStates != null)
				{
					EcListItem.restoreCheckStates(vStopList, aInitialCheckStates);
				}
			}

			// Leaving from the IMPB-complete state only removes that state. Otherwise
			// auto-complete goes to depart location, auto-depart first drops the check-in chooser
			// and then does the same, and with neither set the activity chooser follows.
			if (Config.useImpb && app.getCurrentState().Equals(BaseState.ST_IMPB_COMPLETE))
			{
				app.removeState(BaseState.ST_IMPB_COMPLETE);
			}
			else
			{
				if (Config.autoCompleteOnCheckin)
				{
					app.checkState(BaseState.ST_DEPART_LOCATION, stateConfig);
				}
				else if (Config.autoDepartCheckin)
				{
					app.removeState(BaseState.ST_CHOOSE_STOP_CHECKIN);
					app.checkState(BaseState.ST_DEPART_LOCATION, stateConfig);
				}
				else
				{
					// return to menu
					app.checkState(BaseState.ST_CHOOSE_ACTIVITY);
				}
			}
		}

		public override Vector getStopList(bool addPunctuation)
		{
			return app.getData().vStops;
		}
	}
}
