namespace com.almevan.mobile.ios
{
    public static class IOSDeviceExtensions
    {
        extension(IDevice device)
        {
            /// <summary>
            /// The application the device serves.
            /// </summary>
            public LandeVo app => LandeVo.app;
        }
    }
}
