namespace com.almevan.mobile.data
{
	using System;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;
	using UIKit;

	/// <summary>
	/// Proof of delivery (POD_STATE) of the deliveries being completed that need one: the name of
	/// who took them, the date and time, the pieces and weight delivered, the wait time, photos and
	/// the signature. The screen reads its fields with getElement.
	/// </summary>
	public class PodHandler : PhotoDataHandler
	{
		public const int DATA_POD_NAME = 0;
		public const int DATA_POD_NAME_TEXT = 1;
		public const int DATA_PIECES_DELIVERED = 2;
		public const int DATA_WEIGHT_DELIVERED = 3;
		public const int DATA_LABEL_WEIGHT_DELIVERED = 4;
		public const int DATA_WAIT_TIME = 5;
		public const int DATA_FILE_PATH = 6;
		public const int DATA_POD_ACTIVE = 7;
		public const int DATA_POD_JOB_TEXT = 8;
		public const int DATA_POD_NO_JOB_MESSAGE = 9;
		public const int DATA_SIG_REQUIRED = 10;
		public const int DATA_PIECES_PHOTOS = 11;

		public const String LABEL_WEIGHT = "Weight (kg)";
		public const String LABEL_NUM_PIECES = "# of Pieces";

		private IUI ui;
		private Object stateInput;
		/// <summary>
		/// The POD being taken, which stays while the driver signs on the signature capture
		/// screen, the signature given there, and the photos of the POD (the screen's handler is
		/// made anew when the signature comes back).
		/// </summary>
		private static Hashtable hElements = new Hashtable();
		private static String signature;
		private static Object podPhotoURIs;

		public PodHandler(IUI ui)
		{
			this.ui = ui;
			appData = app.getData();
		}

		/// <summary>
		/// The deliveries being completed that need a POD.
		/// </summary>
		public Vector getPodJobStops()
		{
			Vector v = new Vector();
			foreach (JobStopItem jsitem in appData.vJobStopsToSetCompleted)
				if (jsitem.StopType == JobStopItem.DELIVERY && jsitem.PodRequired == "1")
					v.addElement(jsitem);
			return v;
		}

		/// <summary>
		/// The screen is entered with its input: nothing for a new POD, whose fields are loaded;
		/// from the signature capture screen, the POD as it was left, with the signature when one
		/// was given (Back gives that screen's output without it).
		/// </summary>
		public void setStateInput(Object input)
		{
			stateInput = input;
			if (input == null)
				getPodData();
			else
				photoURIs = podPhotoURIs;
			if (input is String)
			{
				signature = (String)input;
				System.IO.File.WriteAllText((String)hElements.get(DATA_FILE_PATH), signature);
			}
		}

		/// <summary>
		/// The fields of a new POD: the delivery's contacts to choose as the POD name, now, the
		/// pieces and weight to deliver, the time waited since the stop was arrived at.
		/// </summary>
		public void getPodData()
		{
			Vector vJobStops = getPodJobStops();
			String jobs = "";
			int pieces = 0;
			Vector vNames = new Vector();
			foreach (JobStopItem jsitem in vJobStops)
			{
				jobs += (jobs.Length > 0 ? ", " : "Jobs: ") + jsitem.JobNumber;
				pieces += jsitem.vPieces.size();
				if (!String.IsNullOrEmpty(jsitem.See) && !vNames.contains(jsitem.See))
					vNames.addElement(jsitem.See);
			}
			String[] names = new String[vNames.size()];
			vNames.copyInto(names);
			signature = null;
			photoURIs = podPhotoURIs = new Vector();
			hElements.put(DATA_POD_NAME, names);
			hElements.put(DATA_POD_NAME_TEXT, "");
			hElements.put(DATA_PIECES_DELIVERED, pieces.ToString());
			hElements.put(DATA_WEIGHT_DELIVERED, vJobStops.size() > 0 ? ((JobStopItem)vJobStops.elementAt(0)).Weight : "");
			hElements.put(DATA_LABEL_WEIGHT_DELIVERED, LABEL_WEIGHT);
			hElements.put(DATA_WAIT_TIME, getWaitTime());
			hElements.put(DATA_FILE_PATH, System.IO.Path.Combine(app.getDevice().getDataDir(), "signature", "pod.sig"));
			hElements.put(DATA_POD_ACTIVE, vJobStops.size() > 0);
			hElements.put(DATA_POD_JOB_TEXT, jobs);
			hElements.put(DATA_POD_NO_JOB_MESSAGE, "No delivery needs a POD");
			hElements.put(DATA_SIG_REQUIRED, Config.getBoolean("podSignatureRequired") ? "1" : "0");
			hElements.put(DATA_PIECES_PHOTOS, new Vector());
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName((String)hElements.get(DATA_FILE_PATH)));
			System.IO.File.Delete((String)hElements.get(DATA_FILE_PATH));
		}

		/// <summary>
		/// Hours and minutes since the stop was arrived at, "0:00" when it was not.
		/// </summary>
		private String getWaitTime()
		{
			StopItem stop = appData.getCurrentStop();
			DateTime arrived;
			if (stop == null || !DateTime.TryParse(stop.ArriveDateTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out arrived) || arrived > DateTime.Now)
				return "0:00";
			TimeSpan wait = DateTime.Now - arrived;
			return (int)wait.TotalHours + ":" + wait.Minutes.ToString("00");
		}

		/// <summary>
		/// Keeps what was typed while the driver signs on the signature capture screen; the name
		/// comes first in the names to choose.
		/// </summary>
		public void keepFields(String podName, String pieces, String weight, String waitTime)
		{
			String[] names = getButtonData(DATA_POD_NAME);
			String[] withName = new String[names.Length + 1];
			withName[0] = podName;
			names.CopyTo(withName, 1);
			hElements.put(DATA_POD_NAME, withName);
			hElements.put(DATA_POD_NAME_TEXT, podName);
			hElements.put(DATA_PIECES_DELIVERED, pieces);
			hElements.put(DATA_WEIGHT_DELIVERED, weight);
			hElements.put(DATA_WAIT_TIME, waitTime);
		}

		public Object getElement(int element)
		{
			return hElements.get(element);
		}

		public String[] getButtonData(int element)
		{
			return (String[])hElements.get(element);
		}

		public String getDateAndTime()
		{
			return com.almevan.mobile.util.DateHelper.getSapTimestamp().Substring(0, 16);
		}

		public nfloat getLineWidth()
		{
			return 2;
		}

		/// <summary>
		/// 0 when the weight field holds a weight, 1 when it holds a number of pieces.
		/// </summary>
		public int getWeightNumPiecesIndex()
		{
			return LABEL_NUM_PIECES.Equals(hElements.get(DATA_LABEL_WEIGHT_DELIVERED)) ? 1 : 0;
		}

		/// <summary>
		/// A signature is required and none is given yet.
		/// </summary>
		public bool isPodSigningMissing()
		{
			return "1".Equals(hElements.get(DATA_SIG_REQUIRED)) && signature == null;
		}

		/// <summary>
		/// The wait time typed; null leaves it as it is.
		/// </summary>
		public void onPodWaitTimeChanged(Object waitTime)
		{
			if (waitTime != null)
				hElements.put(DATA_WAIT_TIME, waitTime);
		}

		/// <summary>
		/// A photo of the delivery: shown with the others and written to a file to be sent with
		/// the POD.
		/// </summary>
		public void storePhotoInList(UIImage image)
		{
			String path = System.IO.Path.Combine(app.getDevice().getDataDir(), "pod" + DateTime.Now.Ticks + ".jpg");
			Foundation.NSError error;
			image.AsJPEG(0.9f).Save(path, true, out error);
			((Vector)hElements.get(DATA_PIECES_PHOTOS)).addElement(image);
			((Vector)photoURIs).addElement(new Uri(path));
		}

		/// <summary>
		/// A photo deleted: it is neither shown nor sent with the POD.
		/// </summary>
		public override void removePhoto(Uri photoURI, bool bDeleteFile)
		{
			((Vector)hElements.get(DATA_PIECES_PHOTOS)).removeElementAt(((Vector)photoURIs).indexOf(photoURI));
			base.removePhoto(photoURI, bDeleteFile);
		}

		/// <summary>
		/// Enter: a POD name is needed, the pieces and the weight must be numbers and the signature
		/// is given when required; the POD goes on each delivery that needs one, its photos are
		/// queued, and the completion goes on.
		/// </summary>
		public void enter(String podName, String podDateTime, String pieces, String weight, String waitTime)
		{
			double number;
			if (String.IsNullOrEmpty(podName))
				app.showOkDialog(ApplicationData.DIALOG_NO_POD_ENTERED, "POD", "Enter the name of who took the delivery.");
			else if (!double.TryParse(pieces, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
				app.showOkDialog(ApplicationData.DIALOG_PIECES_NOT_NUMBER, "POD", "The pieces delivered must be a number.");
			else if (!double.TryParse(weight, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
				app.showOkDialog(ApplicationData.DIALOG_WEIGHT_NOT_NUMBER, "POD", "The weight delivered must be a number.");
			else if (isPodSigningMissing())
				app.showOkDialog(ApplicationData.DIALOG_NO_POD_ENTERED, "POD", "The delivery must be signed for.");
			else
			{
				String ids = "";
				foreach (JobStopItem jsitem in getPodJobStops())
				{
					jsitem.PodName = podName;
					jsitem.PodDateTime = podDateTime;
					jsitem.Pieces = pieces;
					jsitem.Weight = weight;
					jsitem.WaitTime = waitTime;
					jsitem.PodSign = signature;
					ids += (ids.Length > 0 ? PhotoInfo.ID_DELIMITER : "") + jsitem.JobStopID;
				}
				lock (appData.vPhotosLock)
					commitPhotosToSend(PhotoInfo.POD_PHOTO, ids, true);
				appData.savePhotos();
				appData.processStopComplete(ApplicationData.STOP_COMPLETE_STEP_CHECK_LATE);
			}
		}
	}
}
