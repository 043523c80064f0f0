/*
 * Asks for confirmation before leaving while data is unsent. The static enterState sets whether
 * the selected stop should be cleared and then transitions into this state. The instance
 * enterState clears the stop if asked, then either leaves at once or asks the user. Leaving shuts
 * down when the state input was the quit menu item, and otherwise starts a logout through the
 * HttpHandler held in ApplicationData.
 */
using System;
using com.almevan.mobile;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile
{
    /// <summary>
    /// State entered when stored data is still in the database and the user tries to go elsewhere
    /// (see CHECK_SEND_DATA_STATE). Its input names where the user goes: MenuHandler.MENUITEM_QUIT
    /// quits the app, anything else logs off.
    /// </summary>
    public class CheckSendDataState : AbstractState
    {
        /// <summary>
        /// Kept on the registered state object and read only in enterState. It must be set before
        /// the transition, and it keeps its value until the next static call sets it again.
        /// </summary>
        protected bool bUnselectStop = false;

        public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);

            ApplicationData appData = app.getData();
            if (bUnselectStop)
                appData.setSelectedStop(ApplicationData.NO_STOP_SELECTED);

            // Either the pending-send flag or stored data still waiting to be sent counts as
            // unsent.
            bool bUnsentData = appData.bSendData || appData.hasDataToSend();
            if (!bUnsentData) {
                leave();
                return;
            }
            // Yes leaves exactly as when nothing is pending. No returns to the menu, and a stop
            // already cleared above stays cleared.
            app.showDialog(ApplicationData.DIALOG_PENDING_TRANSFERS, "Unsent data", "Some data has not been sent yet. Leave anyway?",
                           new ButtonSpec(ButtonSpec.YES, data => leave()),
                           new ButtonSpec(ButtonSpec.NO, data => app.transitionState(this, StateMachine.MENU_STATE)));
        }

        /// <summary>
        /// Sets the flag on the instance that StateMachine holds for CHECK_SEND_DATA_STATE before
        /// transitioning, so the instance enterState sees the new value.
        /// </summary>
        public static void enterState(IApplication app, IState state, Object stateInput, bool bUnselectStop)
        {
            ((CheckSendDataState)app.getState(StateMachine.CHECK_SEND_DATA_STATE)).bUnselectStop = bUnselectStop;
            app.transitionState(state, StateMachine.CHECK_SEND_DATA_STATE, stateInput);
        }

        private void leave()
        {
            if (MenuHandler.MENUITEM_QUIT.Equals(stateInput)) {
                app.transitionState(this, StateMachine.SHUTDOWN_STATE);
            } else {
                HttpHandler httpHandler = app.getData().httpHandler;
                httpHandler.setMode(HttpHandler.MODE_LOGOUT);
                httpHandler.startHttp(null);
            }
        }
    }
}
