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
