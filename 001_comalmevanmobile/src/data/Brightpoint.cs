using System;
using System.Threading;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// Log calls of the code written for the Brightpoint design, onto the console.
    /// </summary>
    public class Log
    {
        public static bool DEBUG = false;

        public static void write(String message)
        {
            Console.Error.WriteLine(message);
        }

        public static void alert(String message)
        {
            Console.Error.WriteLine("ALERT: " + message);
        }

        /// <summary>
        /// The key a scanned reference is hashed under: trimmed and upper case.
        /// </summary>
        public static String clean(String reference)
        {
            return reference == null ? null : reference.Trim().ToUpperInvariant();
        }
    }

    public delegate void BrightpointHandler(object data);
    public delegate void BrightpointHandler<T>(T data);

    public static class BrightpointHandlerExtensions
    {
        public static void handle(this BrightpointHandler handler, object data)
        {
            handler(data);
        }
    }

    /// <summary>
    /// Runs a handler on the worker thread. The handlers run one after another in the order they
    /// were started, so the server gets the requests in the order the app made them.
    /// </summary>
    public class BrightpointThread
    {
        private static readonly System.Collections.Concurrent.BlockingCollection<BrightpointHandler> queue = new System.Collections.Concurrent.BlockingCollection<BrightpointHandler>();
        private static Thread thread;
        private BrightpointHandler handler;

        public BrightpointThread(BrightpointHandler handler)
        {
            this.handler = handler;
        }

        public void Start()
        {
            lock (queue)
            {
                if (thread == null)
                {
                    thread = new Thread(() => { foreach (BrightpointHandler h in queue.GetConsumingEnumerable()) h(null); });
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            queue.Add(handler);
        }
    }

    /// <summary>
    /// Server access of the Brightpoint design: a request message is sent to the app's server
    /// through IDevice.sendHttp and the message reads its answer.
    /// </summary>
    public class DataAccessor
    {
        public const String STRING_DELIMITER = "|";
        public const String INT_DELIMITER = "|";

        protected IApplication app;

        public DataAccessor(IApplication app)
        {
            this.app = app;
        }

        /// <summary>
        /// The error of a driver without a driver code.
        /// </summary>
        public const int DRIVER_CODE_ERROR = 1;

        public static DataAccessor instance()
        {
            return new DataAccessor(ApplicationData.app);
        }

        public String getDriverCode()
        {
            return app.getDriverCode();
        }

        private static com.almevan.servicesapi.messages.GenerationalCarrierDataResponseMessage.CarrierDataResponse sessionCustomerData;

        /// <summary>
        /// What the server sets for the company the driver works for: whether a delivery needs
        /// a signature, and the text that asks for it; fetched with the session at login
        /// (bForceLoad) and kept.
        /// </summary>
        public com.almevan.servicesapi.messages.GenerationalCarrierDataResponseMessage.CarrierDataResponse getSessionCustomerData(bool bForceLoad = false)
        {
            if (bForceLoad)
            {
                var request = new com.almevan.servicesapi.messages.GenerationalCarrierDataRequestMessage(app.getData().UserGUID);
                sendMessage(request);
                sessionCustomerData = request.getResponseMessage().Data;
            }
            return sessionCustomerData;
        }

        public static StringTokenizer parseMessageString(String message)
        {
            return new StringTokenizer(message, STRING_DELIMITER);
        }

        public static StringTokenizer parseData(String data)
        {
            return parseMessageString(data);
        }

        public void setPhoneNumber(String phoneNumber)
        {
            app.getData().PhoneNumber = phoneNumber;
        }

        public void setCurrentLocation(String location)
        {
            app.getData().CurrentLocation = location;
        }

        /// <summary>
        /// A refused answer (not 2xx) is a failure, as ApplicationData.sendRequest has it; the
        /// bytes count in ApplicationData's totals.
        /// </summary>
        public void sendMessage(com.almevan.servicesapi.messages.RequestMessage message)
        {
            String request = message.getRequestString();
            HttpResult result = app.getDevice().sendHttp(app.getData().Server, request);
            app.getData().totalBytesSent += request.Length;
            if (result.response != null)
                app.getData().totalBytesReceived += result.response.Length;
            if (result.httpException != null) throw result.httpException;
            if (result.statusCode < 200 || result.statusCode >= 300)
                throw new com.almevan.compatibility.IOException(HttpResult.STR_HTTP_STATUS + result.statusCode + " " + result.response);
            message.setResponse(result.response);
        }
    }

    /// <summary>
    /// The app's run state as the message poll asks for it.
    /// </summary>
    public class ApplicationState
    {
        protected IApplication app;

        public ApplicationState(IApplication app)
        {
            this.app = app;
        }

        public bool getMainIsInForeground()
        {
            return app.getData().InSuspend == 0;
        }
    }

    /// <summary>
    /// The screen side of the Brightpoint design: its active tab is the app itself, whose bleep
    /// is the device's beep.
    /// </summary>
    public class BrightpointUI
    {
        protected IApplication app;

        public BrightpointUI(IApplication app)
        {
            this.app = app;
        }

        public BrightpointUI getActiveTab()
        {
            return this;
        }

        public void playBleep()
        {
            app.getDevice().playSound(null, Device.DEFINITE_BEEP);
        }

        /// <summary>
        /// Asks the driver for one value a prompt: the handler gets a dictionary of prompt to value,
        /// or false when the driver cancels.
        /// </summary>
        public void getDataValues(bool bCancelable, int inputID, Vector vPrompts, BrightpointHandler<object> handler)
        {
            UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                UIKit.UIAlertController alert = UIKit.UIAlertController.Create(null, null, UIKit.UIAlertControllerStyle.Alert);
                for (int i = 0; i < vPrompts.size(); ++i)
                {
                    String prompt = (String)vPrompts.elementAt(i);
                    alert.AddTextField(tf => tf.Placeholder = prompt);
                }
                alert.AddAction(UIKit.UIAlertAction.Create("OK", UIKit.UIAlertActionStyle.Default, a =>
                {
                    System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
                    for (int i = 0; i < vPrompts.size(); ++i)
                        values[(String)vPrompts.elementAt(i)] = alert.TextFields[i].Text;
                    handler(values);
                }));
                if (bCancelable)
                    alert.AddAction(UIKit.UIAlertAction.Create("Cancel", UIKit.UIAlertActionStyle.Cancel, a => handler(false)));
                UIKit.UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(alert, true, null);
            });
        }

        /// <summary>
        /// A notice with OK and Cancel; the handler gets the text of the button pressed.
        /// </summary>
        public void show1OptionYesNoNotice(int inputID, String message, BrightpointHandler<String> handler)
        {
            app.showDialog(inputID, null, message, new ButtonSpec(ButtonSpec.OK, data => handler(ButtonSpec.OK)),
                           new ButtonSpec(ButtonSpec.CANCEL, data => handler(ButtonSpec.CANCEL)));
        }

        public void show1OptionYesNoNotice(String message, int inputID, BrightpointHandler<String> handler)
        {
            show1OptionYesNoNotice(inputID, message, handler);
        }

        /// <summary>
        /// A prompt with no input to give: the message, with OK.
        /// </summary>
        public void showPromptScreen(int inputID, String message, int flags, int defaultButton)
        {
            app.showOkDialog(inputID, null, message);
        }

        public void show1OptionYesNoNotice(int inputID, String message, BrightpointHandler handler)
        {
            show1OptionYesNoNotice(inputID, message, new BrightpointHandler<String>(text => handler(text)));
        }

        /// <summary>
        /// The session's customer data, kept since login; the handler gets it.
        /// </summary>
        public void queryCustomer(bool bShowProgress, BrightpointHandler<object> handler)
        {
            handler(DataAccessor.instance().getSessionCustomerData());
        }

        public void showModalActivity(Object activity)
        {
            app.setWaitCursor(activity != null);
        }

        /// <summary>
        /// The work under way, as the current screen's message.
        /// </summary>
        public void showActivityMonitor(String message)
        {
            ((com.almevan.mobile.ui.IUI)app.getCurrentState()).setMessage(message);
        }

        /// <summary>
        /// A question with Yes and No; the message's part before the PhotoDataHandler delimiter is
        /// shown, and the handler gets PROMPT_OK or PROMPT_CANCEL.
        /// </summary>
        public void showPromptScreen(int promptID, String message, int flags, int defaultButton, BrightpointHandler<String> handler)
        {
            app.showDialog(promptID, null, message.Split(PhotoDataHandler.DEFAULT_DELIMITER[0])[0],
                           new ButtonSpec(ButtonSpec.YES, data => handler(PromptStandardInputState.PROMPT_OK)),
                           new ButtonSpec(ButtonSpec.NO, data => handler(PromptStandardInputState.PROMPT_CANCEL)));
        }

        public void alertError(int errorCode, String message)
        {
            app.showOkDialog(errorCode, "Error", message);
        }
    }

    /// <summary>
    /// Sort orders of the stop list, from StopListHandlerBase's.
    /// </summary>
    public class StopList
    {
        public const int SORT_BY_TIME = StopListHandlerBase.SORT_DISPATCH;
        public const int SORT_PIECE_LIST_0 = 0;
    }

    /// <summary>
    /// Type handle of the Brightpoint design: stands for the type it is made from.
    /// </summary>
    public class RuntimeHandleClass : System.Reflection.TypeDelegator
    {
        public RuntimeHandleClass(Type type) : base(type)
        {
        }
    }

    /// <summary>
    /// Server-side settings (ApplicationData.hNvConfig) under the names the code asks for.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Stands for a line break inside a '|'-delimited record.
        /// </summary>
        public const String MOBILE_NEW_LINE_SYMBOL = "~~";

        public static bool getBoolean(String name)
        {
            Hashtable h = ApplicationData.app.getData().hNvConfig;
            object value = h == null ? null : h.get(name);
            return value != null && (value.ToString() == "1" || value.ToString().ToLowerInvariant() == "true");
        }

        /// <summary>
        /// The company's settings (the server's misc data) the stop screens follow.
        /// </summary>
        public static bool autoDepartCheckin { get { return getBoolean("autoDepartCheckin"); } }
        public static bool autoCompleteOnCheckin { get { return getBoolean("autoCompleteOnCheckin"); } }
        public static bool useImpb { get { return getBoolean("useImpb"); } }
        public static bool useOnDeviceValidation { get { return getBoolean("useOnDeviceValidation"); } }
        public static bool requireDriverToReceiveCODAmount { get { return getBoolean("requireDriverToReceiveCODAmount"); } }
        /// <summary>
        /// Whether the driver departs each stop before arriving at another.
        /// </summary>
        public static bool stopsRequireDepart
        {
            get { return getBoolean("stopsRequireDepart"); }
        }
    }

    public class JavaHelpers
    {
        public const String TRIP_LOGIN = "LOGIN";
        public const String TRIP_SUPP_FORM = "SUPP_FORM";
        public const String TRIP_STOP_EVENT = "STOP_EVENT";
        public const String TRIP_STOP_ACKNOWLEDGE_JOB = "ACKNOWLEDGE_JOB";

        public static bool isStringSet(String s)
        {
            return s != null && s.Length > 0;
        }

        public static Vector toVector(String[] values)
        {
            Vector v = new Vector(values.Length);
            foreach (String s in values) v.addElement(s);
            return v;
        }
    }

    /// <summary>
    /// Text lookups of the Brightpoint design: a lookup hands back its key as it is.
    /// </summary>
    public static class BrightpointStrings
    {
        public static String translate(String key)
        {
            return key;
        }

        public static String translate(int key)
        {
            return key.ToString();
        }
    }

    /// <summary>
    /// The login prompt of the Brightpoint design.
    /// </summary>
    public static class LoginInputState
    {
        public const int LOGIN_INPUT = 1;
        public const String PROMPT_PHONE_NUMBER = "Phone number";
        public const String PROMPT_LOGIN_CURRENT_LOCATION = "Current location";
    }

    /// <summary>
    /// A tab's node: the parameter indexes of the tab's child fields.
    /// </summary>
    public class TabNode
    {
        public Vector childTokens = new Vector();
    }

    /// <summary>
    /// Numbered text lookups of the pickup and delivery screens: a lookup hands back its key as it
    /// is; OK and Cancel are the buttons of a notice.
    /// </summary>
    public static class TextProvider
    {
        public const int ADHOC_PU_DL_PROMPT = 3000;
        public const String OK = ButtonSpec.OK;

        public static String getText(int key)
        {
            return key.ToString();
        }

        public static String getText38Alpha(int key)
        {
            return key.ToString();
        }
    }

    public static class ApiConstants
    {
        public const int CODE_PIECE_454 = 454;
    }

    /// <summary>
    /// The prompts of the pickup, delivery and scan screens: their input IDs, text keys and answers.
    /// </summary>
    public static class PromptStandardInputState
    {
        public const int PROMPT_USER_DECLINE_TO_SIGN = 3005;
        public const int PROMPT_USER_MISSING_SIGNATURE = 3;
        public const int noInputTableDefaultFlags = 0;
        public const int DEFAULT_NO = 1;
        public const String PROMPT_OK = ButtonSpec.OK;
        public const String PROMPT_CANCEL = ButtonSpec.CANCEL;
        public const int PROMPT_USER_ADD_PIECE = ApplicationData.DIALOG_ASK_ADD_PIECE;
        public const int useInputTableDefaultFlag = 0;
    }

    public static class AdHocPuDlInputState
    {
        public const int ADHOC_PU_DL_INPUT = 2;
    }

    /// <summary>
    /// The size of the last photo's data; a page that took none sets 50.
    /// </summary>
    public static class Photo
    {
        public static int takePhotoByteArrayAsyncLength;
    }

    /// <summary>
    /// The actions a delivery screen hands its pickup and delivery handler.
    /// </summary>
    public static class PuDlHandler
    {
        public const int FILL_POD_NAME = 1;
        public const int BEGIN_DELIVERY = 2;
        public const int CLEAR_SIGNATURE = 3;
        public const int DECLINE_TO_SIGN = 4;
        public const int BACK_BUTTON = 5;
    }
}
