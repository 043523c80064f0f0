using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

using com.almevan.compatibility.java;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// The front controller of the view-controller design, joined onto the app: its model is a
	/// repository over the app's stops, its preferences the server's settings.
	/// </summary>
	public class ViewController
	{
		private static readonly ViewController front = new ViewController ();

		public Repository model = new Repository (null);
		public readonly Preferences preferences = new Preferences ();
		public readonly Tracker tracker = new Tracker ();

		/// <summary>
		/// The repository has no database file: it reads the app's data.
		/// </summary>
		public string Databasefilepath
		{
			get { return null; }
		}

		public static ViewController instance ()
		{
			return front;
		}

		/// <summary>
		/// The manifest's stops and the selected one's index.
		/// </summary>
		public static StopVO[] StopList
		{
			get { return front.model.list<StopVO> ("StopVO", true); }
		}

		public static int SelectedStopIndex
		{
			get { return ApplicationData.app.getData ().iStopIndex; }
		}

		/// <summary>
		/// The stop detail shows the stop again.
		/// </summary>
		public void refreshDetail (int tab)
		{
			DataState.dataHandler.selectStop ();
		}

		/// <summary>
		/// Searching for a stop is done on the stop list.
		/// </summary>
		public void onSearch (object sender)
		{
			ApplicationData.app.transitionState (StateMachine.LIST_STOPS_STATE);
		}

		public class Preferences
		{
			public bool ShowDetailOK;
		}

		/// <summary>
		/// Usage events, written to the trace.
		/// </summary>
		public class Tracker
		{
			public void trackEvent (string category, string action, string label, int value)
			{
				Trace.WriteLine ("event " + category + ": " + action + " " + label + " " + value);
			}
		}
	}

	/// <summary>
	/// The app as the view-controller design reaches it.
	/// </summary>
	public static class Globals
	{
		public const string KEY_STATUS_COMPLETE = JobStopItem.STATUS_COMPLETED;
		public const string KEY_STATUS_PENDING = JobStopItem.STATUS_OPEN;
		public static readonly UIColor ColorWarning = LandeVo.COLOR_RED;
		public static readonly AppGlobalsJoin AppGlobals = new AppGlobalsJoin ();

		public class AppGlobalsJoin
		{
			public ViewController frontController ()
			{
				return ViewController.instance ();
			}

			public object SynchMaster { get { return ApplicationData.app.getData ().httpHandler; } }
			public Repository Repository { get { return ViewController.instance ().model; } }
			public ViewController.Preferences Preferences { get { return ViewController.instance ().preferences; } }
			public string URLFactory { get { return ApplicationData.app.getData ().Server; } }

			public string JobsForStop ()
			{
				return "Jobs at " + ApplicationData.app.getData ().getCurrentStop ().name;
			}
		}
	}

	/// <summary>
	/// A row of the repository's tables, by column name.
	/// </summary>
	public interface IDataRow
	{
		object Column (string name);
	}

	/// <summary>
	/// A stop of the StopVO table: the manifest's stop, by its index.
	/// </summary>
	public class StopVO : IDataRow
	{
		public readonly int id;
		public readonly StopItem stop;
		public bool bLate;

		public StopVO (StopItem stop)
		{
			this.stop = stop;
			id = stop.stopIndex;
		}

		/// <summary>
		/// A stop is late once its first job stop's scheduled date and time have passed.
		/// </summary>
		public void checkTimes ()
		{
			DateTime scheduled;
			bLate = DateTime.TryParse (((JobStopItem)stop.vJobStops.elementAt (0)).getFormattedStopTime (), out scheduled) && scheduled < DateTime.Now;
		}

		public object Column (string name)
		{
			return name == "id" ? (object)id : null;
		}
	}

	/// <summary>
	/// The on-demand stop: the job stop chosen on the stop detail's Jobs tab.
	/// </summary>
	public class CurrentOnDemandStopVO : IDataRow
	{
		public static readonly CurrentOnDemandStopVO row = new CurrentOnDemandStopVO ();
		public JobStopItem jobStop;

		public object Column (string name)
		{
			return name == "id" && jobStop != null ? (object)DataState.dataHandler.stopInfoList.IndexOf (jobStop) : null;
		}
	}

	/// <summary>
	/// A job stop of the JobVO table: one of the selected stop's, by its index there.
	/// </summary>
	public class JobVO : IDataRow
	{
		private readonly int id;
		private readonly JobStopItem jobStop;

		public JobVO (int id, JobStopItem jobStop)
		{
			this.id = id;
			this.jobStop = jobStop;
		}

		public object Column (string name)
		{
			switch (name) {
			case "id": return id;
			case "JobID": return jobStop.JobID;
			case "CardMerchName": return jobStop.name;
			case "CardMerchCompany": return jobStop.CustomerName;
			case "CardMerchCity": return jobStop.city;
			case "CardMerchZip": return jobStop.postalCode;
			case "DueTime": return jobStop.ScheduledTime;
			default: return null;
			}
		}
	}

	/// <summary>
	/// The view-controller design's database, joined onto the app's data: its tables are the
	/// manifest's stops (StopVO), the selected stop's job stops (JobVO) and the on-demand stop.
	/// A select reads the table it names; the one statement run records the on-demand stop, and
	/// the on-demand stop's table is empty until then.
	/// </summary>
	public class Repository
	{
		public readonly Dbcon Dbcon = new Dbcon ();

		public Repository (string databaseFilePath)
		{
		}

		public int SelectedStopId
		{
			get { return ApplicationData.app.getData ().iStopIndex; }
		}

		public T[] list<T> (string table, bool bAll)
		{
			List<object> rows = new List<object> ();
			if (table == "StopVO")
				foreach (StopItem stop in ApplicationData.app.getData ().vStops)
					rows.Add (new StopVO (stop));
			else if (table == "CurrentOnDemandStopVO" && CurrentOnDemandStopVO.row.jobStop != null)
				rows.Add (CurrentOnDemandStopVO.row);
			return rows.ConvertAll (r => (T)r).ToArray ();
		}

		/// <summary>
		/// The rows of the table the select names whose id is the first argument.
		/// </summary>
		public List<IDataRow> SelectList (NSString sql, bool bCache, object[] args)
		{
			List<IDataRow> rows = new List<IDataRow> ();
			int id = Convert.ToInt32 (args[0]);
			if (((string)sql).Contains ("FROM JobVO") && id >= 0 && id < DataState.dataHandler.stopInfoList.size ())
				rows.Add (new JobVO (id, (JobStopItem)DataState.dataHandler.stopInfoList.elementAt (id)));
			return rows;
		}

		/// <summary>
		/// The early and late times are shown where the server's settings say so.
		/// </summary>
		public bool getShowEarlyLateFlag ()
		{
			return Config.getBoolean ("SHOW_EARLY_LATE");
		}
	}

	public class Dbcon
	{
		/// <summary>
		/// Storing the on-demand stop: the job stop whose id is the value of the row's id column
		/// becomes the on-demand stop and the current job of the stop detail. The first column,
		/// entityState, takes the literal 0; the others take the parameters in their order.
		/// </summary>
		public void Execute (NSString sql, object[] parms)
		{
			if (((string)sql).StartsWith ("INSERT INTO CurrentOnDemandStopVO")) {
				string statement = (string)sql;
				List<string> columns = new List<string> (statement.Substring (statement.IndexOf ('(') + 1, statement.IndexOf (')') - statement.IndexOf ('(') - 1).Split (','));
				StopInfoList jobStops = DataState.dataHandler.stopInfoList;
				jobStops.index = Convert.ToInt32 (parms[columns.IndexOf ("id") - 1]);
				CurrentOnDemandStopVO.row.jobStop = (JobStopItem)jobStops.getCurrentElement ();
				DataState.dataHandler.currentStop.JobCode = CurrentOnDemandStopVO.row.jobStop.JobStopID;
			}
		}
	}

	/// <summary>
	/// A stop's status change asked for by the driver.
	/// </summary>
	public class StopToCompleteEvent
	{
		public const int STOP_TO_COMPLETE_STATUS = 1;

		public readonly int eventType;
		public readonly int stopID;
		public readonly string status;

		public StopToCompleteEvent (int eventType, int stopID, string status)
		{
			this.eventType = eventType;
			this.stopID = stopID;
			this.status = status;
		}
	}

	/// <summary>
	/// Handles the driver's events: a stop to complete is completed on the stop complete
	/// screens, once they are in the state table.
	/// </summary>
	public class EventProcessor
	{
		private ViewController displayer;

		public EventProcessor (ViewController displayer, object synchMaster, Repository repository, ViewController.Preferences preferences, string urlFactory)
		{
			this.displayer = displayer;
		}

		public void onEvent (StopToCompleteEvent evt)
		{
			IApplication app = ApplicationData.app;
			if (evt.eventType == StopToCompleteEvent.STOP_TO_COMPLETE_STATUS && evt.status == Globals.KEY_STATUS_COMPLETE
			    && app.getState (StateMachine.CHOOSE_STOP_COMPLETE_STATE) != null) {
				app.getData ().setSelectedStop (evt.stopID);
				app.transitionState (StateMachine.CHOOSE_STOP_COMPLETE_STATE);
			}
		}
	}
}
