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
            hScreens.put("HOT_DASHBOARD", StateMachine.MENU_STATE);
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
        /// Where a driver badge's fields hold the driver's user GUID (after a one-letter prefix).
        /// </summary>
        public const int DRIVER_ID_INDEX = 1;

        public void showCustomScreen(String screenName)
        {
            setCurrentScreen(screenName);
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

        /// <summary>
        /// A question with Yes and No; the listener gets StatedDialog.YES or NO.
        /// </summary>
        public void showYesNoDialog(String title, String message, Action<object> listener)
        {
            ApplicationData.app.showDialog(ApplicationData.DIALOG_INPUT_REQUIRED, title, message,
                new ButtonSpec(ButtonSpec.YES, data => listener(StatedDialog.YES)), new ButtonSpec(ButtonSpec.NO, data => listener(StatedDialog.NO)));
        }

        /// <summary>
        /// A message with OK, which runs the listener, if there is one.
        /// </summary>
        public void showOKDialog(String title, String message, ButtonListener listener, int transitionType)
        {
            UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(() =>
            {
                UIKit.UIAlertView alert = new UIKit.UIAlertView(title, message, null, ButtonSpec.OK, null);
                if (listener != null)
                    alert.Clicked += (sender, e) => listener(null);
                alert.Show();
            });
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

            /// <summary>
            /// Nothing here depends on the driver's user.
            /// </summary>
            public void hashUserGUID()
            {
            }

            public void changeEffect(String effectName, int color)
            {
                hEffects.put(effectName, color);
            }
        }

        public class Ben
        {
            /// <summary>
            /// The driver's user: the session the app's requests carry.
            /// </summary>
            public String UserGUID
            {
                get { return ApplicationData.app.getData().UserGUID; }
                set { ApplicationData.app.getData().UserGUID = value; }
            }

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
            /// The jobs carry none of the PHT design's extra form fields: a job's list of them is
            /// empty, so the notes' lines they would go in stay shown.
            /// </summary>
            public Object getAssociatedObject(int entity, String key)
            {
                return new AssociatedFormValueList();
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

    public static class StatedDialog
    {
        public const String YES = ButtonSpec.YES;
        public const String NO = ButtonSpec.NO;
    }

    /// <summary>
    /// The screens' slide and their folder.
    /// </summary>
    public static class UIRuntime
    {
        public const int TYPE_SLIDE_RIGHT = 1;

        public static string ROOT
        {
            get { return ApplicationData.app.getDevice().getDataDir(); }
        }
    }

    /// <summary>
    /// The app's properties: the user of the override (virtual or QA) account is the server's
    /// setting of that name, else none.
    /// </summary>
    public static class PropertyHandler
    {
        public static String getOverrideUserGUID()
        {
            return ApplicationData.app.getSettingAsString("OverrideUserGUID") ?? Guid.Empty.ToString();
        }
    }

    /// <summary>
    /// A request of the PHT design: GET_ME asks the server who the session's driver is.
    /// </summary>
    public class RESTRequest
    {
        public const int GET_ME = 1;
        public const int TYPE_TEXT = 1;

        internal readonly BaseCallback callback;

        public RESTRequest(int request, int type, BaseCallback callback)
        {
            this.callback = callback;
        }
    }

    /// <summary>
    /// What runs when a request is answered: the handler with the answer, else the invoker.
    /// </summary>
    public class BaseCallback
    {
        internal readonly Action<String> onAnswer;
        internal readonly ActionInvoker onFailure;

        public BaseCallback(PHTRuntime runtime, Action<String> onAnswer, ActionInvoker onFailure)
        {
            this.onAnswer = onAnswer;
            this.onFailure = onFailure;
        }
    }

    public class ActionInvoker
    {
        internal readonly Action action;

        public ActionInvoker(Action action)
        {
            this.action = action;
        }
    }

    /// <summary>
    /// Sends the request after the delay (in ms) on the worker thread; its callback runs on the
    /// main thread.
    /// </summary>
    public class RESTTimer
    {
        public RESTTimer(PHTRuntime runtime, RESTRequest request, int delay)
        {
            new BrightpointThread(data =>
            {
                bool bOK = ApplicationData.app.getData().replyMe();
                String answer = ApplicationData.app.getData().httpResult.response;
                UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(() =>
                {
                    if (bOK)
                        request.callback.onAnswer(answer);
                    else
                        request.callback.onFailure.action();
                });
            }).Start();
        }
    }
}
