/*
 * Drives the iOS screens. The constructor binds every state ID to one long-lived state object, and
 * each state is shown through a UIViewController: either the state itself or the view controller
 * an AbstractState carries. Transition requests from any thread are queued onto the main thread.
 * There, doTransition checks that the caller is still current, deinitializes it, initializes the
 * target and flips the target's view in over 0.8 seconds. Only the animation's completion makes
 * the new state current and queues its enterState. Right after queuing the animation, doTransition
 * pulses stateChangeMonitor.
 */
using System;
using System.Linq;
using System.Threading;

using com.almevan.compatibility.slf4j;
using com.almevan.compatibility.java;
using UIKit;

namespace com.almevan.mobile.ios
{
    public class StateMachineIOS : StateMachine
    {
        private UIViewController rootViewController;

        public StateMachineIOS(IApplication app) : base(app)
        {
            // Each ID maps to a single instance reused on every visit, so a state keeps its fields
            // between visits unless initState or enterState resets them.
            stateConfigs[SHUTDOWN_STATE] = new StateConfig(new ShutdownState());
            stateConfigs[INITIAL_STATE] = new StateConfig(new InitialState());
            stateConfigs[LOGIN_STATE] = new StateConfig(new ui.LoginUI());
            stateConfigs[HTTP_STATE] = new StateConfig(new ui.HttpUI());
            stateConfigs[CHECK_SEND_DATA_STATE] = new StateConfig(new CheckSendDataState());
            stateConfigs[MENU_STATE] = new StateConfig(new ui.MenuUI());
            stateConfigs[WEB_STATE] = new StateConfig(new ui.WebUI());
            stateConfigs[PDF_STATE] = new StateConfig(new ui.PdfUI());
            stateConfigs[MAP_STATE] = new StateConfig(new ui.MapUI());
            stateConfigs[EULA_STATE] = new StateConfig(new ui.EulaUI());
            stateConfigs[LIST_MANIFESTS_STATE] = new StateConfig(new ui.ManifestListUI());
            stateConfigs[CREATE_MANIFEST_STATE] = new StateConfig(new ui.CreateManifestUI());
            stateConfigs[CLOSE_MANIFEST_STATE] = new StateConfig(new ui.CloseManifestUI());
            stateConfigs[GET_MANIFESTS_FOR_STATE] = new StateConfig(new ui.GetManifestsForUI());
            stateConfigs[GPS_INFO_STATE] = new StateConfig(new ui.GpsInfoUI());
            stateConfigs[ABOUT_STATE] = new StateConfig(new ui.AboutUI());
            stateConfigs[SETTINGS_STATE] = new StateConfig(new ui.SettingsUI());
            stateConfigs[LIST_MESSAGES_STATE] = new StateConfig(new ui.MessageListUI());
            stateConfigs[MESSAGE_DETAIL_STATE] = new StateConfig(new ui.MessageDetailUI());
            stateConfigs[MESSAGE_SEND_STATE] = new StateConfig(new ui.MessageSendUI());
            stateConfigs[CHOOSE_STOP_COMPLETE_STATE] = new StateConfig(new ui.ChooseStopCompleteUI());
            stateConfigs[LATE_REASON_STATE] = new StateConfig(new ui.LateReasonUI());
            stateConfigs[COD_STATE] = new StateConfig(new ui.CodUI());
            stateConfigs[POD_STATE] = new StateConfig(new ui.PodUI());
            stateConfigs[SIGNATURE_CAPTURE_STATE] = new StateConfig(new ui.SignatureCaptureUI());
            stateConfigs[SUPPLEMENTAL_FORM_STATE] = new StateConfig(new ui.SupplementalFormUI());
            stateConfigs[CREATE_EVENT_STATE] = new StateConfig(new ui.CreateEventUI());
            stateConfigs[ARRIVE_LOCATION_STATE] = new StateConfig(new ui.ArriveLocationUI());
            stateConfigs[DEPART_LOCATION_STATE] = new StateConfig(new ui.DepartLocationUI());
            stateConfigs[CAMERA_STATE] = new StateConfig(new ui.CameraUI());
            stateConfigs[SCAN_MATCH_STATE] = new StateConfig(new ui.ScanOnOffUI());
            stateConfigs[PIECE_DETAIL_STATE] = new StateConfig(new ui.PieceDetailUI());
            stateConfigs[LIST_PIECES_STATE] = new StateConfig(new ui.PieceListUI());
            stateConfigs[ADD_PIECE_STATE] = new StateConfig(new ui.AddPieceUI());
            stateConfigs[SCAN_DRIVER_BADGE_STATE] = new StateConfig(new ui.ScanDriverBadgeUI());
            stateConfigs[ACCEPT_REJECT_JOBS_STATE] = new StateConfig(new ui.AcceptRejectJobsUI());
            stateConfigs[CHOOSE_REJECT_JOBS_STATE] = new StateConfig(new ui.ChooseRejectJobsUI());
            stateConfigs[ADD_STOPS_STATE] = new StateConfig(new ui.AddStopsUI());
            stateConfigs[AD_HOC_MENU_STATE] = new StateConfig(new ui.AdHocMenuUI());
            stateConfigs[AD_HOC_PICKUP_STATE] = new StateConfig(new ui.AdHocPickupUI());
            stateConfigs[AD_HOC_DELIVERY_STATE] = new StateConfig(new ui.AdHocDeliveryUI());
            // SELF_ASSIGN_STATE gets its own CreateEventUI instance, separate from the one for
            // CREATE_EVENT_STATE. LIST_STOP_DETAIL_STATE and STOP_DETAIL_STATE likewise get two
            // separate StopDetailUI instances.
            stateConfigs[SELF_ASSIGN_STATE] = new StateConfig(new ui.CreateEventUI());
            stateConfigs[LIST_STOPS_STATE] = new StateConfig(new ui.StopListUI());
            stateConfigs[LIST_STOP_DETAIL_STATE] = new StateConfig(new ui.StopDetailUI());
            stateConfigs[STOP_DETAIL_STATE] = new StateConfig(new ui.StopDetailUI());
            stateConfigs[STOP_RESEQUENCE_STATE] = new StateConfig(new ui.StopResequenceUI());
        }

        private IDevice device
        {
            get { return app.getDevice(); }
        }

        /// <summary>
        /// Screens are view controllers themselves; the other states hold one.
        /// </summary>
        internal static UIViewController viewControllerOf(IState state)
        {
            // A state that is neither an AbstractState nor a UIViewController makes the cast throw
            // InvalidCastException.
            return state is AbstractState ? ((AbstractState)state).viewController : (UIViewController)state;
        }

        /// <summary>
        /// Starts the machine in the given state: its view goes into the root view controller's view.
        /// </summary>
        public void start(UIViewController root, int stateID)
        {
            rootViewController = root;
            // The initial state's view is added directly under the root view with no animation.
            // The state is made current before enterState, and enterState gets null input.
            IState state = stateConfigs[stateID].state;
            state.initState(app, stateID, null);
            root.View.AddSubview(viewControllerOf(state).View);
            setCurrentState(state);
            state.enterState(null);
        }


        public virtual void setCurrentState(IState state)
        {
            // After a direct set, all three fields point at the same state. After a transition,
            // currentStateObj instead keeps the state that was left.
            this.currentState = state;
            this.currentStateObj = state;
            this.nextStateObj = state;
        }

        /// <summary>
        /// Without a calling state, the transition leaves whichever state is current when it runs.
        /// </summary>
        public override void transitionState(int newStateID, Object stateConfig)
        {
            // Returns at once; the transition runs later on the main thread, after any transition
            // queued before it.
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                doTransition(currentState, newStateID, stateConfig);
            });
        }

        public override void transitionState(IState callingState, int newStateID, Object stateConfig)
        {
            // callingState is captured here, so doTransition can drop the request if a different
            // state has become current by the time this block runs.
            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
            {
                doTransition(callingState, newStateID, stateConfig);
            });
        }

        private void doTransition(IState callingState, int newStateID, Object stateConfig)
        {
            {
                // verify that state being transitioned from is still the current state
                Object stateAObj = currentState;
                Object stateBObj = callingState;

                // A request whose calling state is no longer current is logged and dropped without
                // touching any state.
                if (stateAObj != stateBObj)
                {
                    app.WriteLine("throwing illegal argument in doTransition - stateAObj != stateBObj");
                    return;
                }

                // The requested ID is kept because newStateID may be replaced below, and the
                // completion's log line reports the original request.
                int savedNewStateID = newStateID;

                UIView from = null;
                UIView to = null;

                // The target object is looked up before any redirect. On a MAIN_MENU_STATE
                // redirect, the object registered for MAIN_MENU_STATE is the one initialized with
                // the redirected ID.
                IState newState = stateConfigs[newStateID].state;
                app.WriteLine("After current state exits, next state " + newStateID + " will be " + newState);

                if (currentState != null)
                {
                    // The state being left is deinitialized before the new one is initialized,
                    // while its view is still on screen for the flip.
                    currentState.deinitState();
                    from =   viewControllerOf(currentState).View;
                }
                // The output that the state being left stored through setStateOutput survives
                // deinitState and is read here.
                object savedState = currentState.getStateOutput();

                // Example: leaving a state whose output is the int 12, with a request for
                // MAIN_MENU_STATE, makes 12 the ID passed to initState and tested in the
                // completion. A non-int output makes the cast throw.
                if (savedNewStateID == Constants.MAIN_MENU_STATE && (savedState != null))
                {
                    newStateID = (int)savedState;
                    app.WriteLine("transitioning to MAIN_MENU_STATE - implemented through job gate so do small state transition to new state " + newStateID);
                }
                newState.initState(device.app, newStateID, stateConfig);
                to = viewControllerOf(newState).View;

                Object output = stateConfig;
                bool bDoInitAndEnterStateInCompletionHandler = true;

                // UIView.Transition removes the current state's view from its superview and puts
                // the new view in its place, flipping from the right over 0.8 seconds.
                UIView.Transition(viewControllerOf(currentState).View,
                    viewControllerOf(newState).View,
                    0.8, UIViewAnimationOptions.TransitionFlipFromRight,
                    (bool finished) =>
                    {
                        if (bDoInitAndEnterStateInCompletionHandler)
                        {
                            // The new view takes over the frame of the view it replaced, so each
                            // later screen keeps the frame of the screen before it.
                            viewControllerOf(newState).View.Frame = viewControllerOf(currentState).View.Frame;
                            app.WriteLine("after transition to newState id=" + newStateID + ", and initState for new state = " + output);
                            // save it for next state
                            this.currentStateObj = currentState;
                            this.nextStateObj = newState;
                            // currentState changes here, after the animation ends; until then,
                            // caller checks compare against the old state.
                            currentState = newState;

                            // Entering any of these three states at once queues a transition to
                            // SHUTDOWN_STATE through the app. That request names no calling state,
                            // so it leaves whichever state is current when it runs.
                            if ((newStateID == Constants.ROUTE_VERIFICATION_ERROR_STATE) ||
                                (newStateID == Constants.NO_CONNECTION_STATE) ||
                                (newStateID == Constants.AUTH_FAILED_STATE))
                            {
                                // these are modal states that don't return to MAIN_MENU_STATE (hence the app), but instead cause
                                // us to shutdown after the user dims the message
                                app.transitionState(Constants.SHUTDOWN_STATE, null);
                            }

                            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
                            {
                                    // enterState is queued rather than run in the completion. For
                                    // the three states above, the shutdown request was queued
                                    // first, so its doTransition runs before this enterState.
                                    newState.enterState(output);
                                    app.WriteLine("completion handler for transition for state " + savedNewStateID + " -- this state = " + this);
                            });
                        }
                        else
                        {
                            UIApplication.SharedApplication.BeginInvokeOnMainThread(delegate
                            {
                                app.WriteLine("after transition, did not do initState for new state");

                                // save it for next state
                                    currentStateObj = currentState;
                                nextStateObj = newState;
                                currentState = newState;

                                app.WriteLine("completion handler, not doing initState for new state");
                            });
                        }

                        Trace.WriteFlow();
                        Trace.WriteLine("##################################################################");
                        Trace.WriteLine(currentState.GetType().Name);
                        Trace.WriteLine(" ");
                        Trace.WriteLine("app_stateMachine_transitionState " + currentState.GetType().Name + " -> " + newState.GetType().Name);
                        Trace.WriteColor(LogColor.FgGreen, " ");
                        Trace.WriteFlow();

                        Trace.WriteLine(DateTime.Now + ": transition from state " + currentState.GetType().Name + " to state " + newState.GetType().Name);
                    }
                );

                app.WriteLine("checkpoint 2");
                // Pulsed once the animation is queued, before the completion has made the new
                // state current or entered it. Only a thread already waiting on stateChangeMonitor
                // wakes; a pulse with no waiter is lost.
                lock (stateChangeMonitor)
                {
                    app.WriteLine("releasing permit");
                    Monitor.Pulse(stateChangeMonitor);
                }
            }
        }
        /// <summary>
        /// The plain view controller that AbstractState uses by default; it adds only a phone-idiom
        /// check for subclasses.
        /// </summary>
        public class MasterUIViewController : UIViewController
        {
            protected static bool UserInterfaceIdiomIsPhone
            {
                get
                {
                    return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
                }
            }
        }
    }
}
