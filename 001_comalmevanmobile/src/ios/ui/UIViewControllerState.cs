using System;

using Foundation;
using UIKit;

using com.almevan.mobile;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// Base for every screen: links a UIViewController to the app's state lifecycle of initState,
	/// enterState and setStateOutput, and manages keyboard observers.
	/// </summary>
	public abstract class UIViewControllerState : UIViewController, IState, IUI
	{
        protected IApplication app;

        protected int stateID;
        protected Object stateConfig, stateInput, stateOutput;

        protected bool bActive;

        protected NSObject _keyboardObserverWillShow;
        protected NSObject _keyboardObserverWillHide;
        protected NSObject _keyboardObserverDidShow;
        protected NSObject _keyboardObserverDidHide;

        protected bool bKeyboardVisible;

        public UIViewControllerState(string nibName, NSBundle bundle) : base(nibName, bundle)
        {
        }

        public UIViewControllerState()
        {
        }

        public int getStateID()
        {
            return stateID;
        }

        public virtual Object exitState()
        {
            return stateOutput;
        }

        public Object getStateOutput()
        {
            return stateOutput;
        }

        protected Object backScreenName;

        /// <summary>
        /// The screen's data handler.
        /// </summary>
        protected com.almevan.mobile.data.DataHandler handler;

        /// <summary>
        /// What the screen shares with its handler, and the controller the handler reports to,
        /// which names the screens and holds the company's ship-to code prefix.
        /// </summary>
        protected com.evderio.logistics.mobile.model.HandlerData handlerData;
        protected ZENRIVEXActionController currentActionController = new ZENRIVEXActionController();

        /// <summary>
        /// The screen's name, as state names go.
        /// </summary>
        public string StateName
        {
            get { return com.almevan.mobile.data.ec.getStateName(stateID); }
        }

        /// <summary>
        /// Moves on to the named screen; a move back from it goes to its back screen, else to
        /// the main menu.
        /// </summary>
        protected void setNextState(string stateName, bool bForward)
        {
            if (bForward)
                app.transitionState(this, com.almevan.mobile.data.ec.getStateID(stateName));
            else
                app.transitionState(this, backScreenName == null ? StateMachine.MENU_STATE : com.almevan.mobile.data.ec.getStateID(backScreenName));
        }

        protected void transitionToState(int newStateID)
        {
            app.transitionState(this, newStateID);
        }

        /// <summary>
        /// Moves to the screen a state object of the design of GenericState stands for.
        /// </summary>
        protected void changeState(Object state)
        {
            app.transitionState(this, com.almevan.mobile.data.ec.getStateID(state.GetType()));
        }

        /// <summary>
        /// Back to the main menu, where these screens are opened.
        /// </summary>
        protected void goBack()
        {
            app.transitionState(this, StateMachine.MENU_STATE);
        }

        protected void transitionToNewState(int newStateID, Object stateObject = null)
        {
            app.transitionState(this, newStateID, stateObject);
        }

        /// <summary>
        /// The screen's message box.
        /// </summary>
        protected SystemMessageBox systemMessageBox
        {
            get { return new SystemMessageBox(app); }
        }

        /// <summary>
        /// Moves on to the named screen.
        /// </summary>
        protected void transition(string screenName)
        {
            setNextState(screenName, true);
        }

        private Intent _intent;

        /// <summary>
        /// What the screen was entered with, and the data it puts for the screens after it.
        /// </summary>
        protected Intent intent
        {
            get { return _intent ?? (_intent = new Intent(this)); }
        }

        protected class Intent
        {
            private UIViewControllerState state;
            private com.almevan.compatibility.java.Hashtable hData = new com.almevan.compatibility.java.Hashtable();

            internal Intent(UIViewControllerState state)
            {
                this.state = state;
            }

            /// <summary>
            /// The input the screen was entered with.
            /// </summary>
            public Object getResult()
            {
                return state.stateInput;
            }

            public void putIData(string key, Object value)
            {
                hData.put(key, value);
            }
        }

        /// <summary>
        /// Leaving the screen: its keyboard goes away.
        /// </summary>
        protected void OnBackPressed()
        {
            View.EndEditing(true);
        }

        /// <summary>
        /// The view that holds the screen's content.
        /// </summary>
        protected UIView getCurrentView()
        {
            return View.Subviews.Length > 0 ? View.Subviews[0] : View;
        }

        /// <summary>
        /// The screen the back button leads to.
        /// </summary>
        public Object getBackScreenName()
        {
            return backScreenName;
        }

        public void setBackScreenName(Object backScreen)
        {
            backScreenName = backScreen;
        }

        public bool isActive()
        {
            return bActive;
        }

        //
        // Some handy one-liners

        /// <summary>
        /// <c>UIUserInterfaceIdiom</c> of handheld device.
        /// </summary>
        public static bool UserInterfaceIdiomIsPhone
        {
            get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
        }

        /// <summary>
        /// Sound the warning.
        /// </summary>
        public override void DidReceiveMemoryWarning()
        {
            base.DidReceiveMemoryWarning();
        }

        /// <summary>
        /// Marks the state as active once the view is loaded.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            bActive = true;
        }


        //
        public override void ViewWillAppear(bool animated)
        {
            // Observers are added on every appearance and disposed on every disappearance, so
            // these calls must stay paired or the disposals will hit stale or null tokens.
            RegisterForKeyboardNotifications();

            base.ViewWillAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            UnregisterKeyboardNotifications();
        }

        public override void ViewDidDisappear(bool animated)
        {
            // Dismisses anything this controller presented once it is off screen.
            this.DismissViewController(false, null);
        }

        protected virtual void RegisterForKeyboardNotifications()
        {
            _keyboardObserverWillShow = UIKeyboard.Notifications.ObserveWillShow(KeyboardWillShowNotification);
            _keyboardObserverWillHide = UIKeyboard.Notifications.ObserveWillHide(KeyboardWillHideNotification);
            _keyboardObserverDidShow = UIKeyboard.Notifications.ObserveDidShow(KeyboardDidShowNotification);
            _keyboardObserverDidHide = UIKeyboard.Notifications.ObserveDidHide(KeyboardDidHideNotification);   
        }

        /// <summary>
        /// Throws if called before RegisterForKeyboardNotifications, as the tokens would still be
        /// null.
        /// </summary>
        protected virtual void UnregisterKeyboardNotifications()
        {
            _keyboardObserverWillShow.Dispose();
            _keyboardObserverWillHide.Dispose();
            _keyboardObserverDidShow.Dispose();
            _keyboardObserverDidHide.Dispose();
        }
        protected virtual void KeyboardWillShowNotification(NSNotification notification)
        {
        }
        protected virtual void KeyboardDidShowNotification(NSNotification notification)
        {
        }
        protected virtual void KeyboardWillHideNotification(NSNotification notification)
        {
        }
        protected virtual void KeyboardDidHideNotification(NSNotification notification)
        {
        }

        //
        // IState functions

        /// <summary>
        /// Initializes the state with the given id.
        /// </summary>
        /// <param name="stateID">state identifier.</param>
        public virtual void initState(IApplication app, int stateID, System.Object stateConfig)
        {
            this.stateID = stateID;
            this.stateConfig = stateConfig;
            this.app = app;

            LoadViewIfNeeded();
            createDataHandler();
            // The screen is set up once: the machine calls initState on each transition, and a
            // second initUI would hook the screen's buttons once more.
            if (!bUIInitialized)
                initUI();
            bUIInitialized = true;
        }

        private bool bUIInitialized;

        /// <summary>
        /// Called by UIManager before enter (UIManager) and before input is sent.
        /// </summary>
        public virtual void enterState(System.Object stateInput)
        {
            // Output from an earlier visit is cleared so an old result is not read again.
            stateOutput = null;
            this.stateInput = stateInput;
            // Some styles of transition makes View UP (iPhone) 100 pixel
            if (UserInterfaceIdiomIsPhone) View.Frame = new CoreGraphics.CGRect(0, 0, View.Frame.Width, View.Frame.Height);

            showUI(true);

            UINavigationBar navBar;
            // Assumes the first window's root controller is a PopOverRootUI; anything else makes
            // this cast throw.
            var root = (PopOverRootUI)UIApplication.SharedApplication.Windows[0].RootViewController;
            if (UserInterfaceIdiomIsPhone) // iPhone need special care
                navBar = root.iPhoneNavBar;
            else navBar = root.iPadNavBar;
            navBar.Hidden = false;

        }

        public virtual void deinitState()
        {

        }

        public virtual void setStateOutput(System.Object output)
        {
            stateOutput = output;
        }

        //
        // Sub class functions

        /// <summary>
        /// Creates the app data.
        /// </summary>
        protected virtual void createDataHandler()
        {

        }

        /// <summary>
        /// Initialize the UI.
        /// </summary>
        protected virtual void initUI()
        {

        }

        /// <summary>
        /// Expects the view's first subview to be a UIScrollView; otherwise scrollView is null and
        /// the completion block throws.
        /// </summary>
        protected virtual void resizeFrameIPad()
        {
            var scrollView = View.Subviews[0] as UIScrollView;
            View.Frame = new CoreGraphics.CGRect(0, 0, View.Frame.Width, View.Frame.Height);
            UIView.Animate(0.25, 0.0, UIViewAnimationOptions.CurveEaseInOut,
			   delegate { },
               delegate
               {
                   // Fixed 600 x 600 content size, the same size as the iPad popover.
                   scrollView.ContentSize = new CoreGraphics.CGSize(600, 600);
                   scrollView.ScrollEnabled = false; // don't want slider action
               }
            );

        }

        protected virtual void showUI(bool bSetVisible)
		{

		}

        /// <summary>
        /// Screens that show a status message override this.
        /// </summary>
        public virtual void setMessage(string message)
        {
        }

        /// <summary>
        /// The views this screen adds and removes by code.
        /// </summary>
        protected ViewControls Controls
        {
            get { return new ViewControls(View); }
        }

        /// <summary>
        /// The same, with rounded corners or not; this screen draws no corners.
        /// </summary>
        protected UIButton customizeButton(UIButton button, UIColor titleColor, UIColor backgroundColor, nfloat width, nfloat height, bool bRounded)
        {
            return customizeButton(button, titleColor, backgroundColor, width, height);
        }

        protected UIButton customizeButton(UIButton button, UIColor titleColor, UIColor backgroundColor, nfloat width, nfloat height)
        {
            button.SetTitleColor(titleColor, UIControlState.Normal);
            button.BackgroundColor = backgroundColor;
            button.Frame = new CoreGraphics.CGRect(0, 0, width, height);
            return button;
        }

        protected class ViewControls
        {
            private UIView view;

            internal ViewControls(UIView view)
            {
                this.view = view;
            }

            public void Add(UIView control)
            {
                view.AddSubview(control);
            }

            public void Remove(UIViewController controller)
            {
                controller.View.RemoveFromSuperview();
            }
        }
	}
}
