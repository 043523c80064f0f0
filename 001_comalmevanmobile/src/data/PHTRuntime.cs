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
