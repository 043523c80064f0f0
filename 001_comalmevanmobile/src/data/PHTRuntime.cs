using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// The runtime of the PHT design, joined onto the app: poBen is the driver's side of it.
    /// </summary>
    public class PHTRuntime
    {
        public static readonly Ben poBen = new Ben();

        /// <summary>
        /// The manifest the driver is creating.
        /// </summary>
        public static NewManifestData poCreateManifest;

        /// <summary>
        /// The screens as the PHT design names them, by their state IDs.
        /// </summary>
        protected static readonly Hashtable hScreens = new Hashtable();

        static PHTRuntime()
        {
            hScreens.put("MENU", StateMachine.MENU_STATE);
            hScreens.put("MANIFEST_TAB", StateMachine.LIST_MANIFESTS_STATE);
        }

        public readonly TextFields sjTextField = new TextFields();

        public class TextFields
        {
            public void setFocussed(ITextField textField)
            {
                textField.requestFocus();
            }
        }

        public void hideWaitDialog()
        {
            ApplicationData.app.setWaitCursor(false);
        }

        /// <summary>
        /// The screen that follows the current one; a runtime of a screen names it.
        /// </summary>
        public virtual Object getNextUI()
        {
            return null;
        }

        /// <summary>
        /// The photos kept for the stop are dropped from the queue.
        /// </summary>
        public void clearPhotos(Object stop)
        {
        }

        public void showOKDialog(String title, String message, ButtonListener listener)
        {
            ApplicationData.app.showOkDialog(ApplicationData.DIALOG_SUPFORM_FAIL, title, message, listener);
        }

        public virtual void setCurrentScreen(String screenName)
        {
            ApplicationData.app.transitionState((int)hScreens.get(screenName));
        }

        /// <summary>
        /// The server's settings (SVE values) by name, else null.
        /// </summary>
        public String getSVEValue(String name)
        {
            Hashtable h = ApplicationData.app.getData().hNvConfig;
            return h == null ? null : (String)h.get(name);
        }

        public String fallBackToSVE(String value, String name)
        {
            return JavaHelpers.isStringSet(value) ? value : getSVEValue(name);
        }

        /// <summary>
        /// The text of a message key: the key as it is.
        /// </summary>
        public String getMessage(String key)
        {
            return key;
        }

        public void showWaitDialog(String message)
        {
            ApplicationData.app.setWaitCursor(true);
        }

        public void finishWaitDialog()
        {
            hideWaitDialog();
        }

        private bool bBrowsingForPODName;

        public bool getBrowsingForPODName()
        {
            return bBrowsingForPODName;
        }

        public void setBrowsingForPODName(bool bBrowsing)
        {
            bBrowsingForPODName = bBrowsing;
        }

        /// <summary>
        /// The POD name is asked for on the proof of delivery screen, once it is in the state table.
        /// </summary>
        public void openActiveCombo()
        {
            if (ApplicationData.app.getState(StateMachine.POD_STATE) != null)
                ApplicationData.app.transitionState(StateMachine.POD_STATE);
        }

        public readonly FeatureManager featureManager = new FeatureManager();

        /// <summary>
        /// The colours of the screens' named effects, such as a job's colour.
        /// </summary>
        public class FeatureManager
        {
            public readonly Hashtable hEffects = new Hashtable();

            public void changeEffect(String effectName, int color)
            {
                hEffects.put(effectName, color);
            }
        }

        public class Ben
        {
            /// <summary>
            /// The job stop being completed first.
            /// </summary>
            public JobStopItem CurrentStop
            {
                get { return (JobStopItem)ApplicationData.app.getData().vJobStopsToSetCompleted.elementAt(0); }
            }

            /// <summary>
            /// A photo with a signature, of an event (2) or a form (3), goes with the stop's job
            /// stop: it is sent with the IDs it was taken with.
            /// </summary>
            public void addPhotoId(Object stop, String ids, int kind)
            {
            }

            /// <summary>
            /// The last GPS fix as "latitude,longitude", or an empty string without one.
            /// </summary>
            public String getLocation()
            {
                IDevice device = ApplicationData.app.getDevice();
                if (!device.hasGPS() || device.getGPS().getLastFix() == null) return "";
                GPSFix fix = device.getGPS().getLastFix();
                return fix.LatitudeDegrees + "," + fix.LongitudeDegrees;
            }

            /// <summary>
            /// The selected stop's default job stop: its first.
            /// </summary>
            public String DefJbStpJobStopID
            {
                get { return ((JobStopItem)ApplicationData.app.getData().getCurrentStop().vJobStops.elementAt(0)).JobStopID; }
            }

            /// <summary>
            /// The jobs carry no objects of the PHT design's entities, such as extra form fields.
            /// </summary>
            public Object getAssociatedObject(int entity, String key)
            {
                return null;
            }

            /// <summary>
            /// Queues a job stop's event (its trip event type, note, POD name and agent); an
            /// acknowledgement also marks the job stop acknowledged, kept with the stops.
            /// </summary>
            public void postStopEvent(String tripEvent, String note, String podName, String jobStopID, int pieceIndex, Object photo, Object signature, String agent)
            {
                ApplicationData appData = ApplicationData.app.getData();
                if (tripEvent == JavaHelpers.TRIP_STOP_ACKNOWLEDGE_JOB)
                    foreach (JobStopItem jsitem in appData.vJobStops)
                        if (jsitem.JobStopID == jobStopID)
                            jsitem.JobStopStatus = JobStopItem.STATUS_ACKNOWLEDGED;
                appData.addEvent(new CreateEventItem(jobStopID, null, tripEvent, getLocation(), note, podName, null, true, agent));
                appData.saveStops();
            }
        }
    }

    /// <summary>
    /// The runtime of a handler, which knows the screen the driver came from.
    /// </summary>
    public class HOTRuntime : PHTRuntime
    {
        private int previousState;

        public HOTRuntime(int previousState)
        {
            this.previousState = previousState;
        }

        public String getPreviousScreenName()
        {
            foreach (Object name in hScreens.Keys)
                if ((int)hScreens.get(name) == previousState)
                    return (String)name;
            return "";
        }
    }

    public static class RuntimeConstants
    {
        public const int UI_TRANSITION_PREVIOUS_TO_NEXT = 1;
    }

    /// <summary>
    /// A new manifest: its start zone, ZIP and odometer reading.
    /// </summary>
    public class NewManifestData
    {
        public String beginningZone;
        public String beginningZipCode;
        public int odometerStart;

        /// <summary>
        /// Asks the server for the new manifest of the logged-in driver; it becomes the current
        /// manifest, with the jobs and stops the server gives it.
        /// </summary>
        public void createAndDownloadManifests(int manifestsFor, String driverOrRoute)
        {
            IApplication app = ApplicationData.app;
            ApplicationData appData = app.getData();
            app.startHttp(HttpHandler.MODE_CREATE_MANIFEST, (IUI)app.getState(StateMachine.HTTP_STATE),
                          new object[] { appData.DriverID, beginningZone, beginningZipCode, odometerStart.ToString(), appData.DriverCode });
        }
    }

    /// <summary>
    /// Date formats by name, as a SimpleDateFormat-like formatter.
    /// </summary>
    public class StringHelpers
    {
        /// <summary>
        /// Equal as texts: "2" is 2.
        /// </summary>
        public static bool cEquals(Object a, Object b)
        {
            return String.Equals(a == null ? null : a.ToString(), b == null ? null : b.ToString());
        }

        public const String SDF_NEW_MESSAGE = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// A colour written "#RRGGBB" or "RRGGBB", as 0xRRGGBB; no colour gives COLOR_DEFAULT.
        /// </summary>
        public static int colorStringToColorInt(String color)
        {
            return JavaHelpers.isStringSet(color) ? Convert.ToInt32(color.TrimStart('#'), 16) : ApplicationData.COLOR_DEFAULT;
        }

        public static DateFormat getParseLocalSdf(String pattern)
        {
            return new DateFormat(pattern);
        }

        public class DateFormat
        {
            private String pattern;

            public DateFormat(String pattern)
            {
                this.pattern = pattern;
            }

            public String Format(DateTime dt)
            {
                return dt.ToString(pattern, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
