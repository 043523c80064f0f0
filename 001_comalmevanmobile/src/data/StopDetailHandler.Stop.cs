using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// The stop detail's handler: the selected stop's job stops, the tab showing, and the stop
	/// data the stop screens of the DataState design read.
	/// </summary>
	public partial class StopDetailHandler
	{
		public bool bDisplayTabJobs;
		public bool bDisplayTabMore;
		public bool bDisplayTabNotes;

		/// <summary>
		/// The header shows the stop and its number of job stops.
		/// </summary>
		public ILabel header;

		/// <summary>
		/// The job stops of the selected stop; the current one is the job shown.
		/// </summary>
		public StopInfoList stopInfoList;

		/// <summary>
		/// The stop list's handler, while the stop list is open.
		/// </summary>
		public StopListHandler stopListHandler;

		public StopDetailHandler()
		{
			appData = app.getData();
			runtime = new PHTRuntime();
		}

		/// <summary>
		/// Loads the selected stop's job stops; the first is the current one.
		/// </summary>
		public virtual void loadStop()
		{
			stopInfoList = new StopInfoList(appData.getCurrentStop());
			jobStopIndex = 0;
			currentStop.JobCode = ((JobStopItem)stopInfoList.getCurrentElement()).JobStopID;
		}

		protected virtual void setHeader(ILabel lblHeader)
		{
			StopItem stop = appData.getCurrentStop();
			lblHeader.setText(stop.name + " (" + stop.vJobStops.size() + (stop.vJobStops.size() == 1 ? " job)" : " jobs)"));
		}

		/// <summary>
		/// The driver signs for what is done at a stop without a POD of its own, under the user name.
		/// </summary>
		protected virtual string autoPODNameForStop(JobStopItem jsItem)
		{
			return appData.UserName;
		}

		/// <summary>
		/// Once a stop event is posted, the stop is shown again with what it allows now.
		/// </summary>
		protected virtual void stopCompleteButtonPressed()
		{
			selectStop();
		}

		/// <summary>
		/// The Acknowledge button posts the acknowledgement; Complete is the Info tab's own.
		/// </summary>
		public virtual void setButtonListeners()
		{
			ackButton.setListener(acknowledgeStop);
		}

		//
		// The stop data as the stop screens of the DataState design read it
		//
		public const int CHANGED_STOP_SELECTED = 1;

		public object Handle
		{
			get { return this; }
		}

		public StopItem currentStop
		{
			get { return appData.getCurrentStop(); }
		}

		/// <summary>
		/// A stop other than the current one is being selected: its detail starts on its first job.
		/// </summary>
		public virtual void Event(object sender, int eventID, int detail)
		{
			if (eventID == CHANGED_STOP_SELECTED)
				stopInfoList = null;
		}

		public virtual void selectStopFromManifest(int stopIndex)
		{
			appData.setSelectedStop(stopIndex);
		}

		/// <summary>
		/// The caption of a field, by the resource named.
		/// </summary>
		public virtual string getLabelText(string resourceID)
		{
			return resourceID;
		}

		public string jobChoiceText
		{
			get { return "Job"; }
		}

		public StopData stopData
		{
			get { return new StopData(this); }
		}

		/// <summary>
		/// The job box shows only where the stop has several jobs; the fields stay shown, as the
		/// tab shows them on opening (a label with no text shows nothing).
		/// </summary>
		public virtual void setFieldVisibility(IChoiceBox cbJob, params UIKit.UILabel[] fields)
		{
			cbJob.setVisible(stopInfoList.size() > 1);
		}

		/// <summary>
		/// The job with the job stop ID becomes the current one.
		/// </summary>
		public virtual void changeJobCode(string jobStopID)
		{
			currentStop.JobCode = jobStopID;
			stopInfoList.jumpTo(jobStopID);
		}

		/// <summary>
		/// The job of a job stop index of the stop, or the current one for -1.
		/// </summary>
		public virtual JobChoiceData getCurrentJobData(int index)
		{
			return new JobChoiceData(index < 0 ? stopInfoList.index : index, index < 0 ? (JobStopItem)stopInfoList.getCurrentElement() : (JobStopItem)stopInfoList.elementAt(index));
		}

		/// <summary>
		/// The job's notes go into the notes' lines, one a line; the rows of the notes not given
		/// are hidden.
		/// </summary>
		public virtual void setNotesText(UIKit.UIView notesA, string[] notes, UIKit.UIView notesB, UIKit.UIView notesC, UIKit.UIView notesD, UIKit.UIView notesE,
		                                 UIKit.UILabel tLine1, UIKit.UILabel tLine2, UIKit.UILabel tLine3, UIKit.UILabel tLine4, UIKit.UILabel tLine5, JobChoiceData job)
		{
			string[] text = { job.jobStop.Note, job.jobStop.DriverNotes, job.jobStop.OrderNotes, job.jobStop.LateEventNote, job.jobStop.PodName };
			UIKit.UIView[] rows = { notesA, notesB, notesC, notesD, notesE };
			UIKit.UILabel[] lines = { tLine1, tLine2, tLine3, tLine4, tLine5 };
			for (int i = 0; i < notes.Length; i++)
			{
				notes[i] = text[i];
				lines[i].Text = text[i];
				rows[i].Hidden = String.IsNullOrEmpty(text[i]);
			}
		}
	}

	/// <summary>
	/// The job stops of a stop, with the one shown.
	/// </summary>
	public class StopInfoList : Vector
	{
		public int index;

		public StopInfoList(StopItem stop)
		{
			AddRange(stop.vJobStops);
		}

		public object getCurrentElement()
		{
			return elementAt(index);
		}

		public bool atStart()
		{
			return index == 0;
		}

		public bool isMultiStop()
		{
			return size() > 1;
		}

		/// <summary>
		/// The number of job stops of the current job, in the whole manifest.
		/// </summary>
		public int getJobStopCount()
		{
			string jobID = ((JobStopItem)getCurrentElement()).JobID;
			return ApplicationData.app.getData().vJobStops.FindAll(js => ((JobStopItem)js).JobID == jobID).Count;
		}

		public void jumpTo(string jobStopID)
		{
			index = FindIndex(js => ((JobStopItem)js).JobStopID == jobStopID);
		}
	}

	/// <summary>
	/// A job of the stop: its index at the stop and its job stop.
	/// </summary>
	public class JobChoiceData
	{
		public int index;
		public JobStopItem jobStop;

		public JobChoiceData(int index, JobStopItem jobStop)
		{
			this.index = index;
			this.jobStop = jobStop;
		}
	}

	/// <summary>
	/// The current job stop's fields, as the More and Notes tabs show them.
	/// </summary>
	public class StopData
	{
		private StopDetailHandler handler;
		private JobStopItem jsItem;

		public StopData(StopDetailHandler handler)
		{
			this.handler = handler;
			jsItem = (JobStopItem)handler.stopInfoList.getCurrentElement();
		}

		public Vector JobChoices
		{
			get
			{
				Vector v = new Vector();
				foreach (JobStopItem js in handler.stopInfoList)
					v.addElement(new ChoiceBoxItem(js.JobStopID).addColumn("Job #" + js.JobNumber));
				return v;
			}
		}

		public int iJobIndex { get { return handler.stopInfoList.index; } }
		public string FieldAction { get { return jsItem.isPickup ? "PICKUP" : "DELIVERY"; } }
		public string FieldService { get { return jsItem.orderServiceName; } }
		public string FieldSee { get { return jsItem.See; } }
		public string FieldDescription { get { return jsItem.Description; } }
		public string FieldPriority { get { return jsItem.OrderPriorityID; } }
		public string FieldPieces { get { return jsItem.Pieces; } }
		public string FieldWeight { get { return jsItem.Weight; } }
		public string FieldPackageType { get { return jsItem.packageTypeID; } }
		public string FieldPhone { get { return jsItem.Phone; } }
		public string FieldPay { get { return jsItem.DriverPay1; } }
		public string CallerPhone { get { return jsItem.CallerPhone; } }
		public string CustomerName { get { return jsItem.CustomerName; } }
		public string Authorization { get { return jsItem.Auth; } }
		public string Caller { get { return jsItem.Caller; } }
		public string OrderFlags { get { return jsItem.PodRequired; } }
		public string OrderAlias { get { return jsItem.OrderAlias; } }
	}

	/// <summary>
	/// A choice box row with a key, a label and columns of text.
	/// </summary>
	public class ChoiceBoxItem
	{
		public string key;
		public string label = "";
		public int[] colWidth = new int[4];
		private Vector vColumns = new Vector();

		public ChoiceBoxItem(string key)
		{
			this.key = key;
		}

		public void setLabel(object window, int x, int y, string text)
		{
			label = text;
		}

		public ChoiceBoxItem addColumn(string text)
		{
			vColumns.addElement(text);
			return this;
		}

		public override string ToString()
		{
			return label + String.Join(" ", vColumns);
		}
	}

	/// <summary>
	/// The choice box calls of the handlers written for the PHT design.
	/// </summary>
	public static class ChoiceBoxExtensions
	{
		public static void Clear(this IChoiceBox cbJobs)
		{
			cbJobs.deleteAll();
		}

		/// <summary>
		/// Selects the item with the key.
		/// </summary>
		public static void jumpToItem(this IChoiceBox cbJobs, string key)
		{
			for (int i = 0; i < cbJobs.size(); i++)
				if (cbJobs.getObject(i) is ChoiceBoxItem && ((ChoiceBoxItem)cbJobs.getObject(i)).key == key)
					cbJobs.setSelectedIndex(i);
		}
	}

	/// <summary>
	/// The job stops that go with a job stop: those at its stop.
	/// </summary>
	public static class AssociatedObjectList
	{
		public static Vector getAssociatedObjectList(string jobStopID)
		{
			Vector v = new Vector();
			foreach (StopItem stop in ApplicationData.app.getData().vStops)
				if (stop.vJobStops.Exists(js => ((JobStopItem)js).JobStopID == jobStopID))
					v.addAll(stop.vJobStops);
			return v;
		}
	}

	/// <summary>
	/// The kinds of object the PHT design associates with a job.
	/// </summary>
	public static class Entities
	{
		public const int ENT_ASSOC_FORM_VALUE_LIST = 1;
	}

	/// <summary>
	/// The extra form fields of a job: five labelled values.
	/// </summary>
	public class AssociatedFormValueList
	{
		public string formFieldALabel, formFieldA, formFieldBLabel, formFieldB, formFieldCLabel, formFieldC;
		public string formFieldDLabel, formFieldD, formFieldELabel, formFieldE;
	}

	/// <summary>
	/// Runs work on the main thread after a delay.
	/// </summary>
	public static class Time
	{
		public static void postDelayed(Action action, int milliseconds)
		{
			System.Threading.Tasks.Task.Delay(milliseconds).ContinueWith(t => UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(action));
		}
	}

	/// <summary>
	/// A job's status, as the job list shows it: the status text the server sends.
	/// </summary>
	public static class JobItem
	{
		public static string getStatusMessage(string status)
		{
			return status;
		}
	}
}
