using System;
using System.Collections;
using Foundation;
using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// The selected stop's detail: its tabs Info, Jobs, More and Notes, picked with segJobInfo,
	/// show the stop from the stop detail handler. A job chosen on the Jobs tab is shown on the
	/// Info tab's on-demand form. Back leads to the stop list when the detail was opened from it
	/// (LIST_STOP_DETAIL_STATE), to Offered Jobs when opened there on an offered job, else to the menu.
	/// </summary>
	[Register ("StopDetailUI")]
	public class StopDetailUI : NavBarState, StopState
	{
		public const int CHANGED_STOP_SELECTED = StopDetailHandler.CHANGED_STOP_SELECTED;
		public const int CHANGED_STOP_SELECTED_BEGIN = 0;

		public const int TAB_INFO = 0;
		public const int TAB_JOBS = 1;
		public const int TAB_MORE = 2;
		public const int TAB_NOTES = 3;

		StopDetailHandler dataHandler;
		StopDetailUITabInfo tabInfo;
		StopDetailUITabJobs tabJobs;
		StopDetailUITabMore tabMore;
		StopDetailUITabNotes tabNotes;
		UIViewController[] tabs;

		/// <summary>
		/// The Info tab's form for a job chosen on the Jobs tab; the Jobs tab makes it.
		/// </summary>
		internal StopDetailUITabInfo tabInfoOnDemand;

		protected override void createDataHandler ()
		{
			dataHandler = DataState.dataHandler;
			handler = dataHandler;
		}

		/// <summary>
		/// Each tab sits in a navigation controller of its own; the handler writes into the tabs'
		/// fields.
		/// </summary>
		protected override void initUI ()
		{
			initUI (navBar);
			navBar.TopItem.Title = "Stop Detail";
			dataHandler.loadStop ();
			tabInfo = new StopDetailUITabInfo (this);
			tabJobs = new StopDetailUITabJobs (app, this);
			tabMore = new StopDetailUITabMore (this);
			tabNotes = new StopDetailUITabNotes (this);
			tabs = new UIViewController[] { new UINavigationController (tabInfo), new UINavigationController (tabJobs),
			                                new UINavigationController (tabMore), new UINavigationController (tabNotes) };
			segJobInfo.ValueChanged += (sender, e) => tabSelected ((int)segJobInfo.SelectedSegment);
		}

		/// <summary>
		/// The detail entered with a stop's index selects that stop, entered with a job stop (an
		/// offered job tapped) opens on its job; it opens on the Info tab.
		/// </summary>
		public override void enterState (object stateInput)
		{
			if (stateInput is int)
				app.getData ().setSelectedStop ((int)stateInput);
			dataHandler.loadStop ();
			if (stateInput is JobStopItem)
				dataHandler.changeJobCode (((JobStopItem)stateInput).JobStopID);
			CurrentOnDemandStopVO.row.jobStop = null;
			base.enterState (stateInput);
		}

		protected override void showUI (bool bSetVisible)
		{
			dataHandler.header = new LabelWrapper (lblHeader);
			tabJobs.setHandler (dataHandler);
			tabMore.setHandler (dataHandler);
			tabNotes.setHandler (dataHandler);
			tabSelected (TAB_INFO);
		}

		/// <summary>
		/// Shows the tab: the handler fills the Info tab (or the job chosen, on its on-demand
		/// form) and the tab shown; the Notes tab then writes its notes in its lines, which the
		/// handler's extra form fields share.
		/// </summary>
		public void tabSelected (int tab)
		{
			segJobInfo.SelectedSegment = tab;
			dataHandler.bDisplayTabJobs = tab == TAB_JOBS;
			dataHandler.bDisplayTabMore = tab == TAB_MORE;
			dataHandler.bDisplayTabNotes = tab == TAB_NOTES;
			bool bOnDemand = tab == TAB_INFO && tabInfoOnDemand != null && CurrentOnDemandStopVO.row.jobStop != null;
			UIViewController shown = bOnDemand ? tabInfoOnDemand.NavigationController ?? new UINavigationController (tabInfoOnDemand) : tabs[tab];
			foreach (UIView view in contentView.Subviews)
				view.RemoveFromSuperview ();
			contentView.AddSubview (shown.View);
			(bOnDemand ? tabInfoOnDemand : tabInfo).setHandler (dataHandler);
			foreach (JobStopItem jsItem in dataHandler.stopInfoList)
				jsItem.setActiveJobStop (jsItem == dataHandler.stopInfoList.getCurrentElement ());
			dataHandler.initButtons ();
			dataHandler.setButtonListeners ();
			dataHandler.loadJobs ();
			if (bOnDemand)
				((StopDetailUITabInfoOnDemand)tabInfoOnDemand).showJob (dataHandler);
			else
				dataHandler.selectStop ();
			if (tab == TAB_NOTES)
				tabNotes.setValues ();
			if (tab == TAB_JOBS)
				tabJobs.reloadJobs ();
		}

		protected override void backButtonPressed ()
		{
			if (stateInput is JobStopItem)
				app.transitionState (this, StateMachine.ACCEPT_REJECT_JOBS_STATE, stateInput);
			else
				app.transitionState (this, stateID == StateMachine.LIST_STOP_DETAIL_STATE ? StateMachine.LIST_STOPS_STATE : StateMachine.MENU_STATE);
		}

		[Outlet]
		UINavigationBar navBar { get; set; }

		/// <summary>
		/// The tabs: Info, Jobs, More and Notes.
		/// </summary>
		[Outlet]
		internal UISegmentedControl segJobInfo { get; set; }

		[Outlet]
		UILabel lblHeader { get; set; }

		[Outlet]
		UIView contentView { get; set; }
	}

	/// <summary>
	/// A tab whose job box tells it the job chosen.
	/// </summary>
	public interface IJobListener
	{
		void jobChanged (object sender, JobSelectedEventArgs e);
	}

	/// <summary>
	/// A job chosen at the selected stop, by its row: RowUsed counts from 1, and the code is the
	/// job stop's ID.
	/// </summary>
	public class JobSelectedEventArgs : EventArgs
	{
		public readonly int RowUsed;
		private string code;

		public JobSelectedEventArgs (int row)
		{
			RowUsed = row + 1;
			code = ((JobStopItem)DataState.dataHandler.stopInfoList.elementAt (row)).JobStopID;
		}

		public string getCode ()
		{
			return code;
		}
	}

	/// <summary>
	/// A table's rows, each an array of its columns' texts.
	/// </summary>
	public class EcTable
	{
		public string[][] rows_;

		public EcTable (ArrayList rows)
		{
			rows_ = (string[][])rows.ToArray (typeof (string[]));
		}
	}

	/// <summary>
	/// The look of the fields of the stop detail's tabs.
	/// </summary>
	public class WrapCore
	{
		public nfloat fldRowHeight = 44;
		public nfloat fldChoiceTextPointSize = 17;
		public UIImage otherPhotoRequired = UIImage.FromBundle ("images/required.png");
	}

	public static class EcBaseView
	{
		public static readonly WrapCore wrapCore = new WrapCore ();
	}

	public static class EcImageView
	{
		public static readonly WrapCore wrapCore = EcBaseView.wrapCore;
	}

	public static class Color
	{
		public static readonly UIColor TAB_TEXT_JOB = UIColor.Blue;

		/// <summary>
		/// A colour of its red, green and blue, for the lists the scan dialogs build.
		/// </summary>
		public static System.Drawing.Color FromArgb(int red, int green, int blue)
		{
			return System.Drawing.Color.FromArgb(red, green, blue);
		}
	}

	public static class Variables
	{
		public const int NOTES_LINE_HEIGHT = 20;
	}
}
