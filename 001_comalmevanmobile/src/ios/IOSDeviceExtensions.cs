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
    }
}
