using System;
using System.Collections;
using CoreGraphics;
using Foundation;
using UIKit;

using com.almevan.compatibility.java;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// The Info tab's form for the job chosen on the Jobs tab: a pickup is shown in the first
	/// address, a delivery in the second.
	/// </summary>
	public partial class StopDetailUITabInfoOnDemand
	{
		public StopDetailUITabInfoOnDemand (StopDetailUI _tabHost) : base (_tabHost, "StopDetailUITabInfoOnDemand", null)
		{
		}

		internal override void setHandler (StopDetailHandler handler)
		{
			base.setHandler (handler);
			handler.stopScheduledTime = new LabelWrapper (tfReady);
			handler.stopNameDL = new LabelWrapper (tfName2);
			handler.stopAddressDL = new LabelWrapper (tfAddr2);
			handler.stopCityDL = new LabelWrapper (tfCity2);
			handler.stopZipDL = new LabelWrapper (tfZip2);
			handler.stopRoomDL = new LabelWrapper (tfRoom2);
			handler.stopScheduledTimeDL = new LabelWrapper (tfDue);
		}

		/// <summary>
		/// The hidden pickup label tells the handler which address the job goes in.
		/// </summary>
		internal void showJob (StopDetailHandler handler)
		{
			lblPickup.Text = ((JobStopItem)handler.stopInfoList.getCurrentElement ()).isPickup ? "true" : "false";
			handler.setTabInfoValues (new LabelWrapper (lblPickup));
		}
	}

	/// <summary>
	/// The Jobs tab lists the stop's job stops; the handler fills its job box and the count of
	/// the job's other stops.
	/// </summary>
	public partial class StopDetailUITabJobs
	{
		/// <summary>
		/// The job stops' rows: each job stop's index and its job number.
		/// </summary>
		EcTable table;

		[Outlet]
		UILabel lblIntermediateStops { get; set; }

		public com.almevan.compatibility.java.Vector getListItems ()
		{
			return DataState.dataHandler.stopInfoList;
		}

		public UITableViewCellAccessory getCellAccessory (int row, object item)
		{
			return UITableViewCellAccessory.DisclosureIndicator;
		}

		internal void setHandler (StopDetailHandler handler)
		{
			handler.jobsHeader = new LabelWrapper (lblStopDetailJobsHeader);
			handler.jobsCbJob = cbJobJobs;
			handler.jobsIntermediateStops = new LabelWrapper (lblIntermediateStops);
		}

		/// <summary>
		/// The rows show the selected stop's job stops.
		/// </summary>
		internal void reloadJobs ()
		{
			ArrayList rows = new ArrayList ();
			for (int i = 0; i < DataState.dataHandler.stopInfoList.size (); i++)
				rows.Add (new String[] { i.ToString (), ((JobStopItem)DataState.dataHandler.stopInfoList.elementAt (i)).JobNumber });
			table = new EcTable (rows);
			lblStopDetailJobsHeader.Text = Globals.AppGlobals.JobsForStop ();
			reloadList (tableView);
		}

		private void reloadList (UITableView tableView)
		{
			((EcTableViewSource)tableView.Source).reloadListItems ();
			tableView.ReloadData ();
		}
	}

	/// <summary>
	/// The More tab's fields, as the handler fills them.
	/// </summary>
	public partial class StopDetailUITabMore : IJobListener
	{
		bool isLoaded;

		/// <summary>
		/// The view, only once it is loaded.
		/// </summary>
		UIView _view
		{
			get { return ViewIfLoaded; }
		}

		/// <summary>
		/// Nothing is kept but the view's own fields.
		/// </summary>
		void handleMemoryWarning ()
		{
			base.DidReceiveMemoryWarning ();
		}

		/// <summary>
		/// The frame the tab's content fills.
		/// </summary>
		CGRect ContentView
		{
			get { return View.Frame; }
		}

		internal void setHandler (StopDetailHandler handler)
		{
			handler.moreCbJob = cbJobMore;
			handler.moreAction = new LabelWrapper (fieldAction);
			handler.moreSee = new LabelWrapper (fieldSee);
			handler.morePhone = new LabelWrapper (fieldPhone);
			handler.morePieces = new LabelWrapper (fieldPieces);
			handler.moreWeight = new LabelWrapper (fieldWeight);
			handler.moreService = new LabelWrapper (fieldService);
			handler.morePriority = new LabelWrapper (fieldPriority);
			handler.moreDescription = new LabelWrapper (fieldDesc);
			handler.morePackageType = new LabelWrapper (fieldPackageType);
			handler.moreDriverPay = new LabelWrapper (fieldPay);
		}
	}

	/// <summary>
	/// The Notes tab's fields, as the handler fills them; a job's notes are its lines.
	/// </summary>
	public partial class StopDetailUITabNotes : IJobListener
	{
		bool isLoaded;

		class NotesTexts
		{
			public string[] notes = new string[5];
		}

		NotesTexts notesTexts = new NotesTexts ();

		[Outlet]
		UILabel tLine1 { get; set; }
		[Outlet]
		UILabel tLine2 { get; set; }
		[Outlet]
		UILabel tLine3 { get; set; }
		[Outlet]
		UILabel tLine4 { get; set; }
		[Outlet]
		UILabel tLine5 { get; set; }
		[Outlet]
		UILabel fieldJob { get; set; }

		/// <summary>
		/// The job the notes are of.
		/// </summary>
		JobChoiceData JobChosen
		{
			get { return DataState.dataHandler.getCurrentJobData (-1); }
		}

		CGRect ContentView
		{
			get { return View.Frame; }
		}

		/// <summary>
		/// The extra form fields (a label and a value each) go in the notes' lines.
		/// </summary>
		internal void setHandler (StopDetailHandler handler)
		{
			handler.notesCbJob = cbJobNotes;
			handler.notesJob = new LabelWrapper (fieldJob);
			handler.notesAuthLabel = new LabelWrapper (lblAuth);
			handler.notesAuth = new LabelWrapper (fieldAuth);
			handler.notesCustomer = new LabelWrapper (fieldCustomerName);
			handler.notesCaller = new LabelWrapper (fieldCaller);
			handler.notesCallerPhone = new LabelWrapper (fieldCallerPhone);
			handler.notesOrderAliasLabel = new LabelWrapper (lblOrderAlias);
			handler.notesOrderAlias = new LabelWrapper (fieldOrderAlias);
			handler.notesALabel = handler.notesA = new LabelWrapper (tLine1);
			handler.notesBLabel = handler.notesB = new LabelWrapper (tLine2);
			handler.notesCLabel = handler.notesC = new LabelWrapper (tLine3);
			handler.notesDLabel = handler.notesD = new LabelWrapper (tLine4);
			handler.notesELabel = handler.notesE = new LabelWrapper (tLine5);
		}
	}
}

namespace com.almevan.mobile.ios
{
	public partial class StopDetailUITabJobsTableViewCell
	{
		/// <summary>
		/// A cell from its XIB.
		/// </summary>
		public static StopDetailUITabJobsTableViewCell Create ()
		{
			return (StopDetailUITabJobsTableViewCell)UINib.FromName ("StopDetailUITabJobsItem", NSBundle.MainBundle).Instantiate (null, null)[0];
		}
	}
}

namespace java.lang
{
	/// <summary>
	/// The start-up of the Java classes the cells were written with: .NET needs none.
	/// </summary>
	public static class FrameworkLauncher
	{
		public static void class_init ()
		{
		}
	}
}
