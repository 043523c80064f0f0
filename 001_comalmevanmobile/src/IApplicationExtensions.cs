using System;
using com.almevan.mobile.data;

namespace com.almevan.mobile
{
    /// <summary>
    /// Calls that code written for other designs makes on the application, joined onto
    /// IApplication's own methods (getData, getDevice, transitionState, ...).
    /// </summary>
    public static class IApplicationExtensions
    {
        public static String getDriverCode(this IApplication app)
        {
            return app.getData().DriverCode;
        }

        /// <summary>
        /// Sends the driver's login to the server; the HTTP state shows its progress and result.
        /// </summary>
        public static void checkLogin(this IApplication app)
        {
            ApplicationData appData = app.getData();
            appData.httpHandler.setMode(HttpHandler.MODE_LOGIN);
            app.transitionState(StateMachine.HTTP_STATE, HttpHandler.MODE_LOGIN);
            appData.httpHandler.startHttp(null);
        }

        public static DataAccessor getDataAccessor(this IApplication app)
        {
            return new DataAccessor(app);
        }

        public static ApplicationState getApplicationState(this IApplication app)
        {
            return new ApplicationState(app);
        }

        public static BrightpointUI getUI(this IApplication app)
        {
            return new BrightpointUI(app);
        }

        /// <summary>
        /// A finished message poll shows the count of new jobs and texts on the app badge.
        /// </summary>
        public static void uiEvent(this IApplication app, EventArgs e)
        {
            var poll = e as MessageHandler.MessagePollFinishedEventArgs;
            if (poll != null) app.setBadgeValue(poll.numJobs + poll.numTexts);
        }

        /// <summary>
        /// Settings come from the server's name/value configuration.
        /// </summary>
        public static String getSettingAsString(this IApplication app, String key)
        {
            var h = app.getData().hNvConfig;
            return h == null ? null : (String)h.get(key);
        }

        public static bool getSettingAsBoolean(this IApplication app, String key)
        {
            return Config.getBoolean(key);
        }

        public static void playSound(this IApplication app, String soundFilename, int fallback)
        {
            app.getDevice().playSound(soundFilename, fallback);
        }
    }
}
