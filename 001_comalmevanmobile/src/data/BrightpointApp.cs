using System;

namespace com.almevan.mobile.application
{
    /// <summary>
    /// The one app-wide holder of the Brightpoint design; it keeps the last messaging error.
    /// </summary>
    public class BrightpointApp
    {
        private static readonly BrightpointApp app = new BrightpointApp();

        public String strMessagingDebug;

        public static BrightpointApp instance()
        {
            return app;
        }

        /// <summary>
        /// A prompt answered: the driver is taken back to the main menu.
        /// </summary>
        public void uiEvent(String prompt, Object data)
        {
            com.almevan.mobile.data.ApplicationData.app.transitionState(StateMachine.MENU_STATE);
        }

        /// <summary>
        /// Tells the driver the server's data cannot serve the action: a driver without a
        /// driver code logs in again.
        /// </summary>
        public void showBackendErrorOptions(int error)
        {
            com.almevan.mobile.data.ApplicationData.app.showOkDialog(com.almevan.mobile.data.ApplicationData.DIALOG_FORCE_LOGOUT, null, "No driver code: please log in again");
        }
    }
}
