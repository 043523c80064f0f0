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

        extension(IDevice device)
        {
            /// <summary>
            /// The application the device serves.
            /// </summary>
            public LandeVo app => LandeVo.app;
        }
    }
}
