using System;
using System.Collections.Generic;
using com.almevan.compatibility.java;
using com.almevan.mobile.http;
using com.almevan.mobile.ui;
using com.evderio.logistics.mobile.model;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// The rest of the add piece handler: the selected stop's job and job stops, the server's
	/// answers about the piece (its Responses), the prompts it asks and the piece it adds. A piece
	/// is added at the job stop chosen (a pickup's, else a delivery's), and at the delivery job stop
	/// chosen for it, with its package type and container; its event is queued.
	/// </summary>
	public partial class AddPieceHandler
	{
		public HandlerData PassedData = new HandlerData();
		protected Responses Responses;
		protected Responses Responses4JobStopPickup, Responses4CreateRequest, Responses4GetJobStopPickupChoices;
		protected Job job, selectedJob;
		protected JobStop selectedJobStop;
		protected string jobID;
		protected internal List<AssociatedObject> JobStopsPU = new List<AssociatedObject>();
		protected readonly Object SyncObj = new Object();
		/// <summary>
		/// The choices of job stops: the stop's pickups, and the deliveries of the manifest.
		/// </summary>
		protected readonly string jobStopPUChoices = JobStopItem.PICKUP, jobStopPUChoicesNotLocal = JobStopItem.PICKUP;
		protected readonly string jobStopDLChoices = JobStopItem.DELIVERY, jobStopDLTrioChoices = JobStopItem.DELIVERY;

		/// <summary>
		/// The reference entered, and the prompt being asked: its title and message, its text
		/// field, and its two answers.
		/// </summary>
		public string sPieceReference;
		protected string portalMessage;
		protected string promptTitle, promptMessage;
		protected ButtonSpec promptYesResponse, promptNoResponse;
		protected ITextField containerPromptTextField;
		protected IFocusable tfContainerPromptTextField;
		private BrightpointHandler promptShownHandler;

		public AddPieceHandler()
		{
			appData = app.getData();
			promptMode = PROMPT_MODE_ADD;
			Responses = Responses4JobStopPickup = Responses4CreateRequest = Responses4GetJobStopPickupChoices = new Responses(this);
		}

		protected string loadedPieceReference
		{
			get { return sPieceReference; }
		}

		/// <summary>
		/// The selected stop has a pickup.
		/// </summary>
		protected bool isAPickup()
		{
			foreach (JobStopItem jsitem in appData.getCurrentStop().vJobStops)
				if (jsitem.StopType == JobStopItem.PICKUP)
					return true;
			return false;
		}

		protected void clearChoice()
		{
			selectedJobStop = null;
		}

		/// <summary>
		/// Selects the row that shows the text, if one does.
		/// </summary>
		protected void setChoice(IChoiceBox cb, string text)
		{
			cb.setSelectedValue(text);
		}

		/// <summary>
		/// The job stops of the choices into the box; then the action, if one is given.
		/// </summary>
		protected void loadJobStopByRef(string choices, IChoiceBox cb)
		{
			cb.setChoices(Responses.getChoices(choices));
		}

		protected void loadJobStopByRef(Action next, IChoiceBox cb)
		{
			loadJobStopByRef(jobStopPUChoices, cb);
			next();
		}

		/// <summary>
		/// A job stop must be chosen for the piece.
		/// </summary>
		protected bool validateSelectedChoice()
		{
			IChoiceBox cb = isAPickup() ? cbJobStopPU : cbJobStopDL;
			if (cb.getIndex() >= 0 && cb.getDataAsString() != "0")
				return true;
			app.postErrorAlert(AppDef.Labels.PROMPT_SELECT_JOB_STOP);
			return false;
		}

		/// <summary>
		/// A reference that the server finds on the manifest's job stops is there already;
		/// another is a new piece.
		/// </summary>
		protected void askPieceReference(bool bFromBarcodeScanner)
		{
			this.bFromBarcodeScanner = bFromBarcodeScanner;
			if (Responses.getColl(Responses.DS_ADD_PIECE_REFERENCE_JOBSTOPS).ItemCount > 0)
				processMatch(PIECE_ALREADY_PROCESSED, bFromBarcodeScanner);
			else
				processPieceNotFound(sPieceReference, bFromBarcodeScanner);
		}

		/// <summary>
		/// The pickup job stops are loaded: the driver is asked whether to add the piece.
		/// </summary>
		protected void handleDSJobStopPickupJobStops()
		{
			askAddPiece(bFromBarcodeScanner);
		}

		/// <summary>
		/// The reference typed into the prompt, or null when it is empty.
		/// </summary>
		protected string handlePromptTextEntry()
		{
			string text = containerPromptTextField.getText().Trim();
			if (text == "")
				return null;
			return sPieceReference = text;
		}

		protected void clearPieceAlias()
		{
			tfPieceAlias.setText("");
		}

		/// <summary>
		/// The name a delivery's recipient field shows until one is typed.
		/// </summary>
		public string getPlaceholderName()
		{
			return "";
		}

		protected void addPieceNoResponse()
		{
			bDisplayingDialog = false;
		}

		/// <summary>
		/// The piece joins the job stop chosen and the delivery chosen for it, with its package
		/// type and container (an auto-generated reference is its job's number and the count of its
		/// pieces); its event is queued and the reference field is cleared.
		/// </summary>
		protected void addPieceNoConfirm()
		{
			JobStopItem jsitem = jobStop(isAPickup() ? cbJobStopPU : cbJobStopDL);
			if (sPieceReference == null || sPieceReference == AUTOGEN_STRING)
				sPieceReference = jsitem.JobNumber + "-" + (jsitem.vPieces.size() + 1);
			String containerRef = cbContainer.getIndex() > 0 ? cbContainer.getSelectedString() : "";
			foreach (JobStopItem js in new JobStopItem[] { jsitem, jobStop(cbJobStopDL) })
				if (js != null && (js == jsitem || js.StopType == JobStopItem.DELIVERY))
				{
					PieceItem piece = new PieceItem(sPieceReference + "\t" + containerRef);
					piece.packageType = cbPackageType.getSelectedString();
					js.addPiece(piece);
				}
			appData.addEvent(new CreateEventItem(jsitem.JobStopID, sPieceReference, containerRef, new EventTypeItem(null) { eventType = CreateEventHandler.EVENT_PIECE_ADDED },
				PHTRuntime.poBen.getLocation(), cbPackageType.getSelectedString(), sPieceReference, sPieceReference, true, null, 0));
			appData.saveStops();
			bDisplayingDialog = false;
			tfPieceReference.setText("");
		}

		private JobStopItem jobStop(IChoiceBox cb)
		{
			if (cb.getIndex() < 0)
				return null;
			foreach (JobStopItem jsitem in appData.vJobStops)
				if (jsitem.JobStopID == cb.getDataAsString())
					return jsitem;
			return null;
		}

		/// <summary>
		/// Asks the prompt: its title and message, a text field (showing the text given) when it
		/// has a title, and its two answers.
		/// </summary>
		protected void showPromptDialog()
		{
			showPromptDialog("");
		}

		protected void showPromptDialog(string text)
		{
			if (promptShownHandler != null)
				promptShownHandler(null);
			promptShownHandler = null;
			UIKit.UIAlertController alert = UIKit.UIAlertController.Create(promptTitle, promptMessage, UIKit.UIAlertControllerStyle.Alert);
			if (!StringX.isNullOrEmpty(promptTitle))
				alert.AddTextField(tf =>
				{
					tf.Text = text;
					tf.Placeholder = promptTitle;
					containerPromptTextField = new ios.ui.TextFieldWrapper(tf);
					tfContainerPromptTextField = containerPromptTextField;
				});
			ButtonSpec yes = promptYesResponse, no = promptNoResponse;
			alert.AddAction(UIKit.UIAlertAction.Create(yes.buttonText, UIKit.UIAlertActionStyle.Default, a => yes.invokeListener()));
			alert.AddAction(UIKit.UIAlertAction.Create(no.buttonText, UIKit.UIAlertActionStyle.Cancel, a => no.invokeListener()));
			ios.StateMachineIOS.viewControllerOf(app.getCurrentState()).PresentViewController(alert, true, null);
		}

		/// <summary>
		/// The wait shows until the next prompt does, which runs the handler.
		/// </summary>
		protected void showPromptDialog(BrightpointHandler shown, Object data)
		{
			app.setWaitCursor(true);
			promptShownHandler = shown;
		}
	}

	/// <summary>
	/// The server's answers that the add piece handler reads, and the rows it makes of them and of
	/// the manifest's job stops.
	/// </summary>
	public class Responses
	{
		public const string PLEASE_SELECT = ApplicationData.SELECTION_SELECT;
		public const string ItemNone = ApplicationData.SELECTION_NONE;
		public const string JobStopType_PU = JobStopItem.PICKUP;
		public const string ActionAdd = ApplicationData.SELECTION_NEW;
		public const string DS_ADD_PIECE_REFERENCE_JOBSTOPS = ProcessCodes.GET_PIECE_REFERENCE_JOB_STOPS;
		public const string DS_JOB_STOP_PICKUP_JOB_STOPS = JobStopItem.PICKUP;

		private AddPieceHandler handler;

		public Responses(AddPieceHandler handler)
		{
			this.handler = handler;
		}

		/// <summary>
		/// The rows of the last answer, if the server took the request; else the app's event
		/// types. The item given comes first.
		/// </summary>
		public void loadEventTypes(IChoiceBox cb, string itemNone)
		{
			cb.deleteAll();
			if (itemNone != null)
				cb.append(itemNone, "");
			String answer = handler.PassedData.getAnswer(ProcessCodes.GET_PACKAGE_TYPES);
			if (answer != null)
				foreach (String line in answer.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
					cb.append(new NVPair(line.Split('\t')[1], line.Split('\t')[0]));
			else
				foreach (EventTypeItem eventType in ApplicationData.app.getData().vEventTypes)
					cb.append(new NVPair(eventType.eventType, eventType.eventTypeID));
		}

		/// <summary>
		/// The containers of the stop's pieces and the new one selected, after none and, when adding
		/// is offered, a new one.
		/// </summary>
		public void loadContainers(IChoiceBox cb, bool bIgnoreDeleted)
		{
			String selected = cb.getIndex() > 0 && cb.getIndex() < cb.size() ? cb.getDataAsString() : "";
			cb.deleteAll();
			cb.append(ItemNone, "");
			HashSet<string> containers = new HashSet<string>();
			foreach (JobStopItem jsitem in ApplicationData.app.getData().getCurrentStop().vJobStops)
				foreach (PieceItem piece in jsitem.vPieces)
					if (piece.containerRef != null && containers.Add(piece.containerRef))
						cb.append(piece.containerRef, piece.containerRef);
			// a new container, on no piece yet, stays selected
			if (selected != "" && selected != AddPieceHandler.NEW_CONTAINER_DOUBLE_ENTRY && containers.Add(selected))
				cb.setSelectedIndex(cb.append(selected, selected));
		}

		public void loadContainers(IChoiceBox cb, bool bIgnoreDeleted, string action)
		{
			loadContainers(cb, bIgnoreDeleted);
			cb.append(action, AddPieceHandler.NEW_CONTAINER_DOUBLE_ENTRY);
		}

		/// <summary>
		/// The job stops of the type: the selected stop's pickups (which the handler keeps as its
		/// pickup job stops too), or the manifest's deliveries.
		/// </summary>
		public Vector getChoices(string stopType)
		{
			ApplicationData appData = ApplicationData.app.getData();
			Vector vChoices = new Vector();
			if (stopType == JobStopItem.PICKUP)
				handler.JobStopsPU.Clear();
			foreach (JobStopItem jsitem in stopType == JobStopItem.PICKUP ? appData.getCurrentStop().vJobStops : appData.vJobStops)
				if (jsitem.StopType == stopType)
				{
					vChoices.addElement(new NVPair(jsitem.JobNumber + " " + jsitem.name, jsitem.JobStopID));
					if (stopType == JobStopItem.PICKUP)
						handler.JobStopsPU.Add(new AssociatedObject { NameF = jsitem.JobNumber + " " + jsitem.name, ReferenceF = jsitem.JobStopID });
				}
			return vChoices;
		}

		/// <summary>
		/// Only the choices the filter keeps stay.
		/// </summary>
		public void filter(Object choices, FilterOutAll filter)
		{
			((Vector)choices).RemoveAll(choice => !filter.keep((NVPair)choice));
		}

		/// <summary>
		/// The rows the last answer to the request of the name holds; the pickup job stops' are
		/// those the pickup box was loaded with.
		/// </summary>
		public Collection getColl(string name)
		{
			Collection v = new Collection();
			if (name == DS_JOB_STOP_PICKUP_JOB_STOPS)
				v.AddRange(handler.JobStopsPU);
			String answer = handler.PassedData.getAnswer(name);
			if (answer != null)
				foreach (String line in answer.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
					v.addElement(line);
			return v;
		}

		public string translate(string text)
		{
			return BrightpointStrings.translate(text);
		}

		/// <summary>
		/// The next request is the process code's.
		/// </summary>
		public void createRequest(string processCode)
		{
			handler.PassedData = new HandlerData();
		}

		/// <summary>
		/// An answer's rows.
		/// </summary>
		public class Collection : Vector
		{
			public int ItemCount
			{
				get { return size(); }
			}

			public bool containsKeyAt(int index)
			{
				return index < size();
			}
		}

		/// <summary>
		/// Keeps the deliveries that are not there to deliver everything at once (all stops).
		/// </summary>
		public class FilterOutAll
		{
			public bool keep(NVPair choice)
			{
				return choice.NameF != CreateEventHandler.SELECTION_ALL_JOBS;
			}
		}
	}

	/// <summary>
	/// What the menu hands a stop's screen: the job of the selected stop.
	/// </summary>
	public class StopPassedData
	{
		public Job Job;

		public StopPassedData(StopItem stop)
		{
			Job = new Job(stop);
		}
	}

	/// <summary>
	/// A stop's job, as the add piece screen reads it: its type is none when the stop has no job
	/// stops, else local, with one pickup and one delivery.
	/// </summary>
	public class Job
	{
		public string Type;

		public Job(StopItem stop)
		{
			Type = stop == null || stop.vJobStops.size() == 0 ? JobType.NONE : JobType.LOCAL;
		}
	}

	public static class JobType
	{
		public const string NONE = "";
		public const string LOCAL = "Local";

		public static bool isNone(string type) { return type == NONE; }
		public static bool isLocal(string type) { return type == LOCAL; }
		public static bool isSimpleDelivery(string type) { return type == LOCAL; }
	}

	/// <summary>
	/// A job stop chosen for a piece.
	/// </summary>
	public class JobStop
	{
	}

	/// <summary>
	/// A job stop as a choice: its name and reference.
	/// </summary>
	public class AssociatedObject
	{
		public string NameF;
		public string ReferenceF;
	}

	public static class StringX
	{
		public static string null2Empty(string s) { return s ?? ""; }
		public static bool isNullOrEmpty(string s) { return string.IsNullOrEmpty(s); }
	}

	/// <summary>
	/// The texts of the add piece screen's prompts and alerts.
	/// </summary>
	public static class AppDef
	{
		public const int ALERT_ERROR = ApplicationData.ALERT_ERROR;

		public static class Labels
		{
			public const string PROMPT_ENTER_CONTAINER_NAME = "Container name";
			public const string PORMPT_YES = ButtonSpec.YES;
			public const string PORMPT_NO = ButtonSpec.NO;
			public const string PROMPT_MISSING_PACKAGE_TYPE = "Choose a package type.";
			public const string PROMPT_SELECT_JOB_STOP = "Choose a job stop.";
			public const string PROMPT_ENTER_TRACKING_NUMBER = "Tracking number";
			public const string PROMPT_AUTO_GENERATE = "Auto generate";
			public const string ENTER = "Enter";
		}

		public static class Text
		{
			public const string MSG_DESTINATION_PIECE_NOT_FOUND = "The piece is not on the manifest.";
			public const string MSG_ADD_PIECE = "Add the piece?";
			public const string AUTO_GENERATE_PIECE_REFERENCE = "autogen";
		}
	}

	/// <summary>
	/// The connection the app's requests go over: always the server's.
	/// </summary>
	public enum ConnType { Online, Offline }

	/// <summary>
	/// The application calls of the add piece handler: requests, their errors and the log.
	/// </summary>
	public static class AddPieceApplicationExtensions
	{
		public static void logToServer(this IApplication app, string tag, string message, int level)
		{
			Trace.WriteLine(tag + ": " + message);
		}

		public static void postErrorAlert(this IApplication app, string message)
		{
			app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, null, message);
		}

		public static void hideProcessingDialog(this IApplication app)
		{
			app.setWaitCursor(false);
		}

		/// <summary>
		/// Shows why the last request was refused and runs the error handler, if it was; else the
		/// handler.
		/// </summary>
		public static void handleErrors(this IApplication app, BrightpointHandler handler, BrightpointHandler errorHandler, int alertType)
		{
			if (app.PassedData.handleErrors())
			{
				if (errorHandler != null)
					errorHandler(null);
			}
			else
				handler(null);
		}

		/// <summary>
		/// A stop's screen needs a job stop of the type that the job does not have; none is made
		/// here, so the screen goes on without (true: cancelled).
		/// </summary>
		public static bool createJobStop(this IApplication app, Job job, string jobStopType)
		{
			return true;
		}

		/// <summary>
		/// A new container: it joins the box's choices, selected.
		/// </summary>
		public static void handleContainerReference(this IApplication app, IChoiceBox cb, string containerName, string jobID)
		{
			cb.insert(cb.size() - 1, containerName, containerName);
			cb.setSelectedIndex(cb.size() - 2);
		}
	}

	public class RequestContext
	{
		public RequestParameters Requests = new RequestParameters();
	}

	public class RequestParameters
	{
		public Object ParametersCol = new HttpParameterCollection();
	}

	/// <summary>
	/// The parameters of the next request.
	/// </summary>
	public class HttpParameterCollection
	{
		public void setOrAdd(string name, string value)
		{
			ApplicationData.app.setRequestParameter(name, value);
		}
	}
}
