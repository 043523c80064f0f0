using System;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// The server the app talks to, as the Setup tab keeps it in ApplicationData.
    /// </summary>
    public static class AppHandler
    {
        public static bool bDebugKey;

        public static String ServerWebSite
        {
            get { return LandeVo.app.getData().Server; }
            set { LandeVo.app.getData().Server = value; }
        }

        /// <summary>
        /// The server saved in Setup.
        /// </summary>
        public static String DefaultWebSite
        {
            get { return LandeVo.app.getData().Server; }
        }
    }

    /// <summary>
    /// The driver's last login.
    /// </summary>
    public static class SysPref
    {
        public static String LastDrvUserID
        {
            get { return LandeVo.app.getData().UserName; }
        }
    }

    public static class Handler
    {
        public static String UDID
        {
            get { return LandeVo.app.getDevice().getDeviceID(); }
        }
    }

    /// <summary>
    /// Sends the driver's login to the server: the HTTP state shows its progress and result.
    /// </summary>
    public class ECAppLogin
    {
        public void ValidateLogin(String userName, String password, String udid)
        {
            LandeVo app = LandeVo.app;
            ApplicationData appData = app.getData();
            appData.UserName = userName;
            appData.Password = password;
            app.checkLogin();
        }
    }
}
