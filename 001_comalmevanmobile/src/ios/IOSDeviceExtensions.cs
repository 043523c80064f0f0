namespace com.almevan.mobile.ios
{
    public static class IOSDeviceExtensions
    {
        public static void WriteLine(this IApplication app, string message)
        {
            Trace.WriteLine(message);
        }

        public static void runOnUIThread(this IApplication app, System.Action action)
        {
            UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(action);
        }

        public static void hideKeyboard(this IApplication app)
        {
            LandeVo.window.EndEditing(true);
        }

        /// <summary>
        /// While suspended, the screen does not lock by itself.
        /// </summary>
        public static void suspendAutoLock(this IApplication app, bool bSuspend)
        {
            UIKit.UIApplication.SharedApplication.IdleTimerDisabled = bSuspend;
        }

        /// <summary>
        /// Runs the action on the main thread; the name tells the work in a trace.
        /// </summary>
        public static void doInvokeOnMainThread(this object caller, string name, System.Action action)
        {
            Trace.WriteLine("main thread: " + name);
            UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(action);
        }

        public static void doInvokeOnMainThreadAlways(this object caller, System.Action action)
        {
            UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(action);
        }

        private static readonly System.Threading.SynchronizationContext uiContext = new UIKit.UIKitSynchronizationContext();

        extension(IApplication app)
        {
            /// <summary>
            /// Posts work to the main thread.
            /// </summary>
            public System.Threading.SynchronizationContext UISynchronizationContext => uiContext;

            /// <summary>
            /// The view controller dialogs are presented from.
            /// </summary>
            public UIKit.UIViewController UIViewController => LandeVo.window.RootViewController;

            /// <summary>
            /// The handler of the HTTP state.
            /// </summary>
            public data.DataHandler dataHandler => app.getData().httpHandler;
        }

        extension(IDevice device)
        {
            /// <summary>
            /// The application the device serves.
            /// </summary>
            public LandeVo app => LandeVo.app;
        }
    }
}
