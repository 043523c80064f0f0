/*
 * Acts as the iOS application object behind IApplication. It owns the ApplicationData, the iOS
 * state machine, the IOSDevice and a table of in-memory stores, and it forwards state transitions
 * to the state machine. Dialogs, action sheets and map placeholders are built inside
 * BeginInvokeOnMainThread blocks, so callers on any thread can request them. Button taps go back
 * to ButtonListener or ListSelectionListener callbacks. Record stores are .txt files in the
 * device's data folder. The constructor must finish before start shows the initial state in the
 * window's root view controller.
 */
using System;
using System.Linq;
using System.Threading;

using Foundation;
using UIKit;

using com.almevan.mobile.data;
using com.almevan.mobile.ui;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.ios
{
    public partial class LandeVo : UIKit.UIApplicationDelegate, IApplication
    {
        // constants
        public static readonly UIColor COLOR_BLUE = UIColor.Blue;
        public static readonly UIColor COLOR_GREEN = UIColor.Orange;
        public static readonly UIColor COLOR_RED = UIColor.Red;
        public static readonly UIColor COLOR_YELLOW = UIColor.Yellow;
        public static readonly UIColor COLOR_DEFAULT = COLOR_BLUE;

        // singleton pattern
        public static LandeVo app = null;
        /// <summary>
        /// Set by the constructor and read by start and the UIViewController property, so it must
        /// not be null before start runs.
        /// </summary>
        public static UIWindow window = null;
        public const int PLATFORM_ID = ApplicationData.IOS;

        // delegate
        private EventHandler<ScannedDocumentEventArgs> scannedDocumentHandler;
        /// <summary>
        /// The UIApplication passed to the constructor; runOnMainUIThread dispatches through it and
        /// setBadgeValue writes its badge number.
        /// </summary>
        private UIApplication iosApp;

        private ApplicationData appData;
        private StateMachineIOS stateMachine;
        private IOSDevice device;
        /// <summary>
        /// Maps store keys to in-memory PersistenceStore objects, which getPersistenceStore creates
        /// on first request.
        /// </summary>
        private Hashtable hPersistenceStores;
        /// <summary>
        /// Caches one DataHandler per handler type; getHandler fills it lazily.
        /// </summary>
        private Hashtable hHandlers = new Hashtable();

        public bool bInDebugger;

        /// <summary>
        /// Subscribers receive each document passed to OnScannedDocument.
        /// </summary>
        internal event EventHandler<ScannedDocumentEventArgs> ScannedDocument
        {
            add
            {
                scannedDocumentHandler += value;
            }

            remove
            {
                scannedDocumentHandler -= value;
            }
        }

        /// <summary>
        /// Sets the static singleton first, so anything created below can already reach
        /// LandeVo.app.
        /// </summary>
        public LandeVo(UIApplication app, UIWindow window)
        {
            this.iosApp = app;
            LandeVo.app = this;
            LandeVo.window = window;

            // appData must exist before initDevice, which creates and starts GpsIOS and stores it
            // into getData().gps.
            appData = new ApplicationData(this);
            hPersistenceStores = new Hashtable();

            stateMachine = new StateMachineIOS(this);
            // The device must be built before initDevice runs.
            device = new IOSDevice(this);
            device.initDevice();

            // The store table was created empty just above, so this store is new and holds no
            // APP_DATA item yet; appData is then stored under APP_DATA.
            PersistenceStore ps = getPersistenceStore(DataKeys.APP_DATA_STORE_IOS);
            ApplicationData storedData = (ApplicationData) ps.getItem(DataKeys.APP_DATA);

            if(storedData == null)
            {
                ps.setItem(DataKeys.APP_DATA, appData);
            }
            else
            {
                appData = storedData;
            }
        }

        public void initSounds()
        {
            device.initSounds();
        }

        #region IApplication methods

        public void transitionState(int newStateID)
        {
            stateMachine.transitionState(newStateID);
        }

        /// <summary>
        /// StateMachineIOS queues this onto the main thread and returns at once, so the new state
        /// is not yet current when the call returns.
        /// </summary>
        public void transitionState(int newStateID, Object stateConfig)
        {
            stateMachine.transitionState(newStateID, stateConfig);
        }

        public void transitionState(IState callingState, int newStateID)
        {
            stateMachine.transitionState(callingState, newStateID);
        }

        public void transitionState(IState callingState, int newStateID, Object stateConfig)
        {
            stateMachine.transitionState(callingState, newStateID, stateConfig);
        }

        public void resumeApp()
        {

        }

        internal void saveData()
        {
        }

        /// <summary>
        /// Thread.Interrupt only takes effect if this thread later blocks; Environment.Exit ends
        /// the process in either case.
        /// </summary>
        public void exit()
        {
            device.deinitDevice();
            Thread.CurrentThread.Interrupt();
            System.GC.Collect();
            Environment.Exit(0);
        }

        public void showToast(object context, string message)
        {
        }

        /// <summary>
        /// The alert is created inside a main-thread block because UIKit views may only be touched
        /// on the main thread; the call returns before the alert appears.
        /// </summary>
        public void showOkDialog(int dialogID, String title, String message)
        {
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                (new UIAlertView(title, message, null, "OK", null)).Show();
            });
        }

        // calls common OkCancel dialog that handles Xamarin.iOS main thread limitations
        public void showOkDialog(int dialogID, String title, String message, String soundKey, int fallback, int timeout)
        {
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                (new UIAlertView(title, message, null, "OK", null)).Show();
                // A positive timeout only writes a log line; the alert stays until the user
                // dismisses it.
                if(timeout > 0)
                {
                    app.WriteLine("showOkDialog() with timeout not implemented");
                }
                app.WriteLine("playing sound from showOkDialog()");
                // The sound is played from the main-thread block, after the alert is shown.
                device.playSound(soundKey, fallback);
            });
        }

        // calls common OkCancel dialog that handles Xamarin.iOS main thread limitations
        public void showOkDialog(int dialogID, String title, String message, ButtonListener listener)
        {
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                UIAlertView alert = new UIAlertView(title, message, null, "OK", null);
                // Any tap on the alert reports to the listener with the dialog ID and null data;
                // without a listener the tap only closes the alert.
                if (listener != null)
                    alert.Clicked += (sender, e) => listener.onButtonPressed(dialogID, null);
                alert.Show();
            });
        }

        // two button dialog is most common
        public void showDialog(int dialogID, String title, String message,
                               ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec)
        {
            showDialog(dialogID, title, message, buttonOneSpec, buttonTwoSpec, null);
        }

        // two button with data is second most common
        public void showDialog(int dialogID, String title, String message,
                               ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec, Object data)
        {
            // Both shorter overloads end in the full version with no third button, no sound key,
            // fallback 0 and timeout 0.
            showDialog(dialogID, title, message, buttonOneSpec, buttonTwoSpec, null, data, null, 0, 0);
        }


        // three button dialog with sounds and timeout is least common, so put up the fallback version
        public void showDialog(int dialogID, String title, String message,
                               ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec, ButtonSpec buttonThreeSpec,
                               object data, string soundKey, int fallback, int timeout)
        {
            // The sound plays on the calling thread before the dialog block is queued, so it can
            // start before the dialog appears. This method does not use timeout.
            app.WriteLine("showing dialog before playSound");
            device.playSound(soundKey, fallback);

            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                // The title and message show above the buttons; a third button shows where one
                // is given.
                UILabel[] theLabels = { new UILabel { Frame = new CoreGraphics.CGRect(10, 10, 270, 21), Text = title },
                                        new UILabel { Frame = new CoreGraphics.CGRect(10, 35, 270, 30), Text = message } };
                // Two or three slots; the array length decides how many views are added to the
                // screen and later removed together.
                UIButton[] theButtons = new UIButton[buttonThreeSpec == null ? 2 : 3];
                theButtons[0] = UIButton.FromType(UIButtonType.RoundedRect);
                // The buttons sit 130 points wide on one row at y 70, at x 10, 150 and 290, below
                // the title at y 10 and the message at y 35. None of these frames depends on
                // screen size.
                theButtons[0].Frame = new CoreGraphics.CGRect(10, 70, 130, 44);
                theButtons[0].TintColor = LandeVo.COLOR_GREEN;
                theButtons[0].SetTitle(buttonOneSpec.buttonText, UIControlState.Normal);
                theButtons[0].TouchUpInside += (object sender, EventArgs e) =>
                {
                    // Answering takes the dialog away.
                    foreach (UIView view in theLabels.Concat<UIView>(theButtons))
                        view.RemoveFromSuperview();
                    // The views are removed before the listener runs, so the dialog is already
                    // gone when the listener acts.
                    if (buttonOneSpec.buttonListener != null)
                        buttonOneSpec.buttonListener.onButtonPressed(dialogID, data);
                };

                theButtons[1] = UIButton.FromType(UIButtonType.RoundedRect);

                theButtons[1].Frame = new CoreGraphics.CGRect(150, 70, 130, 44);
                theButtons[1].TintColor = LandeVo.COLOR_RED;
                theButtons[1].SetTitle(buttonTwoSpec.buttonText, UIControlState.Normal);
                theButtons[1].TouchUpInside += (object sender, EventArgs e) =>
                {
                    foreach (UIView view in theLabels.Concat<UIView>(theButtons))
                        view.RemoveFromSuperview();
                    if (buttonTwoSpec.buttonListener != null)
                        buttonTwoSpec.buttonListener.onButtonPressed(dialogID, data);
                };

                // The third button gets no tint color, unlike the first two.
                if (buttonThreeSpec != null)
                {
                    theButtons[2] = UIButton.FromType(UIButtonType.RoundedRect);
                    theButtons[2].Frame = new CoreGraphics.CGRect(290, 70, 130, 44);
                    theButtons[2].SetTitle(buttonThreeSpec.buttonText, UIControlState.Normal);
                    theButtons[2].TouchUpInside += (object sender, EventArgs e) =>
                    {
                        foreach (UIView view in theLabels.Concat<UIView>(theButtons))
                            view.RemoveFromSuperview();
                        if (buttonThreeSpec.buttonListener != null)
                            buttonThreeSpec.buttonListener.onButtonPressed(dialogID, data);
                    };
                }

                // The title, message and buttons are added to the current state's view.
                UIView uiTarget = StateMachineIOS.viewControllerOf(stateMachine.currentState).View;

                // All views go straight onto the current state's view with no backing panel, so
                // the dialog is drawn over whatever that screen shows.
                foreach (UIView view in theLabels.Concat<UIView>(theButtons))
                {
                    uiTarget.AddSubview(view);
                }
            });

            // Runs on the calling thread right after the block is queued, usually before the
            // dialog exists.
            app.WriteLine("client to chooseOrScan has time = " + Thread.CurrentThread.ManagedThreadId.ToString());
        }

        public void showListDialog(String title, Vector vListItems, int currentlySelectedIndex,
                ListSelectionListener listener)
        {
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                UIActionSheet actionSheet = new UIActionSheet();
                // Each item of vListItems is cast to a string and becomes one button in list
                // order, so the tapped button index equals the item's index.
                foreach (String s in vListItems)
                {
                    actionSheet.AddButton(s);
                }
                // The row tapped goes to the listener with its item; currentlySelectedIndex is not
                // marked on the sheet.
                actionSheet.Clicked += (sender, e) => listener((int)e.ButtonIndex, vListItems.elementAt((int)e.ButtonIndex));
                actionSheet.ShowInView(StateMachineIOS.viewControllerOf(stateMachine.currentState).View);
            });
        }

        // user for viewing location from Job Gate in most cases
        public void showMapDialog(UIView uiView)
        {
            showMapDialog(uiView, appData.getCurrentStop());
        }

        // used for all maps from Handle Stops (STOP_HANDLING)
        public void showMapDialog(UIView uiView, StopItem stop)
        {
            // Only the first site stop's address is used, so the stop must have at least one entry
            // in sitestops.
            showMapDialog(uiView, stop.sitestops[0].address1, stop.sitestops[0].city, stop.sitestops[0].state,
                    stop.sitestops[0].zip.ToString(), stop.latitude, stop.longitude);
        }

        public void showMapDialog(UIView uiView, String street,
                String city, String state, String zip,
                double latitude, double longitude)
        {
            // Only a placeholder alert with street and city is shown; state, zip and coordinates
            // are not used.
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                (new UIAlertView("map dialog not implemented", street + " " + city, null, "OK", null)).Show();

            });
        }

        // user for first viewing location from Job Gate in most cases
        public void mapAddress(UIView uiView, int mapType)
        {
            mapAddress(uiView, appData.getCurrentStop(), mapType);
        }

        // used for all maps from Handle Stops (STOP_HANDLING)
        public void mapAddress(UIView uiView, StopItem stop, int mapType)
        {
            mapAddress(uiView, stop.sitestops[0].address1, stop.sitestops[0].city, stop.sitestops[0].state,
                    stop.sitestops[0].zip.ToString(), stop.latitude, stop.longitude, mapType);
        }

        public void mapAddress(UIView uiView,
                String street, String city, String state, String zip,
                double latitude, double longitude, int mapType)
        {
            // mapType and the coordinates are not used; the user sees a placeholder alert.
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                (new UIAlertView("mapAddress not implemented", street + " " + city, null, "OK", null)).Show();

            });
        }

        public void showActionSheet(UIView uiView, String title, String message,
                ButtonSpec[] aButtons, bool bIncludeCancel)
        {
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                // Buttons are added in array order, so their order on screen follows aButtons.
                UIActionSheet actionSheet = new UIActionSheet(title);
                int len = aButtons.Length;
                for (int i = 0; i < len; ++i)
                {
                    actionSheet.AddButton(aButtons[i].buttonText);
                }
                if (bIncludeCancel)
                    actionSheet.CancelButtonIndex = actionSheet.AddButton(ButtonSpec.CANCEL);
                actionSheet.Clicked += (s, e) =>
                {
                    UIActionSheet us = (UIActionSheet)s;
                    // Taps are matched by button title, not by index, so the first ButtonSpec with
                    // that text wins when texts repeat. Cancel matches nothing unless a spec uses
                    // the same text. Listeners get dialog ID 0 and null data.
                    String bt = us.ButtonTitle(e.ButtonIndex);

                    for (int i = 0; i < aButtons.Length; ++i)
                    {
                        if (aButtons[i].buttonText == bt)
                        {
                            aButtons[i].buttonListener.onButtonPressed(0, null);
                            break;
                        }
                    }
                };
                actionSheet.ShowInView(uiView);
            });
        }


        /// <summary>
        /// facility is ignored; every message goes to Trace.
        /// </summary>
        public void log(int facility, String message)
        {
            Trace.WriteLine(message);
        }

        public void setWaitCursor(bool bWait)
        {
        }

        public int getPlatform()
        {
            return PLATFORM_ID;
        }

        public ApplicationData getData()
        {
            return appData;
        }

        public IDevice getDevice()
        {
            return device;
        }

        public bool upgradeVersion()
        {
            return false;
        }

        public IState getCurrentState()
        {
            // During a flip animation this still returns the state being left, because
            // doTransition makes the new state current in the animation's completion.
            return stateMachine.currentState;
        }

        public IState getState(int stateID)
        {
            return stateMachine.getState(stateID);
        }

        /// <summary>
        /// The type needs a public parameterless constructor for Activator and must be a
        /// DataHandler for the cast. Each type is built once and then reused.
        /// </summary>
        public DataHandler getHandler(Type handlerType)
        {
            DataHandler handler = (DataHandler)hHandlers.get(handlerType);
            if (handler == null)
            {
                handler = (DataHandler)Activator.CreateInstance(handlerType);
                hHandlers.put(handlerType, handler);
            }
            return handler;
        }

        /// <summary>
        /// Record stores are the .txt files of the app's data folder.
        /// </summary>
        public bool persistenceStoreExists(String name)
        {
            // For example, the name "orders" checks for orders.txt under appDir through
            // getFilePath.
            return System.IO.File.Exists(device.getFilePath(name + ".txt"));
        }

        public IPersistenceStore openPersistenceStore(String name, int mode, bool bUseKeys)
        {
            // Returns null when open fails, so callers must check the result before using it.
            IPersistenceStore store = new dotNet.PersistenceStoreFile(this, name);
            return store.open(mode, bUseKeys) ? store : null;
        }

        public bool deletePersistenceStore(String name)
        {
            // deleteFile returns false when the file does not exist.
            return device.deleteFile(device.getFilePath(name + ".txt"));
        }

        public String[] listPersistenceStoreNames(String prefix)
        {
            // For example, the prefix "job" matches job1.txt and jobs.txt in the data folder and
            // returns "job1" and "jobs".
            return System.IO.Directory.GetFiles(device.getDataDir(), prefix + "*.txt").Select(f => System.IO.Path.GetFileNameWithoutExtension(f)).ToArray();
        }

        #endregion

        /// <summary>
        /// Sets the states going: the first state's view goes into the window's root view controller.
        /// </summary>
        internal void start()
        {
            stateMachine.start(window.RootViewController, StateMachine.INITIAL_STATE);
        }

        private PersistenceStore getPersistenceStore(String key)
        {
            // Lazily creates one in-memory store per key, which lasts for this object's lifetime.
            PersistenceStore ps = (PersistenceStore)hPersistenceStores.get(key);
            if (ps == null)
            {
                ps = new PersistenceStore();
                hPersistenceStores.put(key, ps);
            }
            return ps;
        }

        public static UIColor getColor(int color)
        {
            return IOSDevice.getColorForColorId(color);
        }

        public static DateTime ToDateTime(NSDate date)
        {
            return date.ToDateTime();
        }

        public static String getScreenBackTask()
        {
            // Returns the current state's class name, or "" before any state is current.
            return app.getCurrentState() == null ? "" : app.getCurrentState().GetType().Name;
        }

        public bool alertYesNoValue
        {
            get { return IApplicationExtensions.yesNoAnswer; }
        }

        /// <summary>
        /// None is paired here.
        /// </summary>
        public ASIScanner MyASIScanner
        {
            get { return null; }
        }

        public com.evderio.logistics.mobile.model.HandlerData PassedData
        {
            get { return com.evderio.logistics.mobile.model.HandlerData.current; }
        }

        public ApplicationResource PersistentResource
        {
            // Each read builds a new ApplicationResource around this app; nothing is cached.
            get { return new ApplicationResource(this); }
        }

        public ConnType ConnectionType
        {
            get { return ConnType.Online; }
        }

        public RequestContext Context
        {
            get { return new RequestContext(); }
        }

        /// <summary>
        /// One UIKit synchronization context for the whole process; work posted to it runs on the
        /// main thread.
        /// </summary>
        private static readonly SynchronizationContext uiContext = new UIKitSynchronizationContext();

        public SynchronizationContext UISynchronizationContext
        {
            get { return uiContext; }
        }

        public UIViewController UIViewController
        {
            get { return window.RootViewController; }
        }

        public DataHandler dataHandler
        {
            get { return getData().httpHandler; }
        }

        public void runOnMainUIThread(com.almevan.compatibility.slf4j.Runnable runnable)
        {
            // The runnable is queued on the main thread, and the call returns before it runs.
            iosApp.BeginInvokeOnMainThread(runnable.run);
        }

        public void WriteLine(String message)
        {
            Trace.WriteLine(message);
        }

        public void LogDebug(String message)
        {
            Trace.WriteLine(message);
        }

        /// <summary>
        /// Saves the app state, then runs the given state without a screen change.
        /// </summary>
        public void ExecuteSaveState(Type stateType)
        {
            appData.saveAppState();
            // The state runs on the calling thread under UNKNOWN_STATE with null config and null
            // input; this method neither shows it nor makes it current.
            IState state = (IState)Activator.CreateInstance(stateType);
            state.initState(this, StateMachine.UNKNOWN_STATE, null);
            state.enterState(null);
        }

        public void HandleNotificationTokenRefresh(String token, int platformID)
        {
            // The preference is written synchronously. The server reply runs on a new background
            // thread, and this method does not wait for it.
            Preference.setPreference(data.Constants.DEVICE_TOKEN_ID, token);
            // The server learns the new token; one not set up yet learns it at the next start.
            new Thread(() => appData.replyDeviceToken(token)).Start();
        }

        /// <summary>
        /// The app polls on activation only while a driver is logged in.
        /// </summary>
        public bool bUpdateApp()
        {
            return !String.IsNullOrEmpty(appData.UserGUID);
        }

        public void setBadgeValue(int value)
        {
            Trace.WriteLine("setting badge value to " + value);
            // A value of 0 clears the badge on the app icon.
            iosApp.ApplicationIconBadgeNumber = value;
        }

        internal void OnScannedDocument(ScannedDocumentEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate.
            EventHandler<ScannedDocumentEventArgs> handler = scannedDocumentHandler;
            Trace.WriteLine("LandeVo, OnScannedDocument(), cp = " + handler);
            Trace.WriteLine("LandeVo, OnScannedDocument(), e = " + e);

            if (handler != null)
            {
                Trace.WriteLine("LandeVo, OnScannedDocument(), calling handler()");
                handler(this, e);
            }
        }
    }

    // supporting classes 

    /// <summary>
    /// Keeps items by key for the life of the process.
    /// </summary>
    internal class PersistenceStore
    {
        private Hashtable hItems = new Hashtable();

        public Object getItem(String key)
        {
            return hItems.get(key);
        }

        public void setItem(String key, Object item)
        {
            hItems.put(key, item);
        }
    }

    internal static class DataKeys
    {
        /// <summary>
        /// Key of the in-memory store that holds ApplicationData, and the item key inside that
        /// store.
        /// </summary>
        public const String APP_DATA_STORE_IOS = "appDataStoreIOS";
        public const String APP_DATA = "appData";
    }
    /// <summary>
    /// Carries the scanned document text to subscribers of ScannedDocument.
    /// </summary>
    internal class ScannedDocumentEventArgs : EventArgs
    {
        public readonly String document;

        public ScannedDocumentEventArgs(String document)
        {
            this.document = document;
        }
    }

}
