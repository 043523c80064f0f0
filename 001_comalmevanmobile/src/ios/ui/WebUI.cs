namespace com.almevan.mobile.ios.ui
{
	using System;
	using System.Linq;
	using com.almevan.mobile.data;
	using Foundation;
	using UIKit;
	using CoreGraphics;
	using System.Diagnostics;

	/// <summary>
	/// Title: WebUI
	/// *
	/// *
	/// Description:
	/// * This is a simple UI that is designed to display HTML on the screen.  To use it, the caller should
	/// * call it with an argument containing the file name, and it will load the file.
	/// * 
	/// * States involved: ValidateSignature
	/// * 
	/// * Handled events:
	/// * None; performs local action.
	/// </summary>
	[Foundation.Register("WebUI")]
	public class WebUI : NavBarState
	{
	    #region Protected member variables
		/// <summary>
		/// protected member variables
		/// </summary>
		protected string sURL; // address of the page to load
		protected int transitionToState;
		private UINavigationBar pageNavBar;
		private UIWebView pageWebView;
		protected static WaitSession session = new WaitSession();
		protected class WebViewDelegate : UIWebViewDelegate
        {
	        #region Constructors
			internal WebViewDelegate(WebUI _webUI)
			{
				webUI = _webUI;
			}
			#endregion
    
			#region Public methods
			/// <summary>
			/// Methods for the web view events
			/// </summary>
	        public override void LoadStarted(UIWebView view) 
	        {
				// Each started load begins a named wait that LoadingFinished or LoadFailed ends.
				session.beginWait("web_loadstart");
	        }

	        public override void LoadingFinished(UIWebView view) 
	        {
				session.endWait("web_loadstart");
	        }
	        
	        public override void LoadFailed(UIWebView view, NSError error)
	        {
				// The wait started in LoadStarted is ended here too, so a failed load does not
				// leave the indicator running.
				session.endWait("web_loadstart");

	            if (error.Domain.Equals("NSURLErrorDomain")) {
                    // A load cancelled by a new request or by StopLoading is expected, so no error
                    // page is shown for it.
                    if (error.Code == (int)NSUrlError.Cancelled)
	                    return;
	            }

	            // Any other load failure replaces the page with a short plain message so the view
	            // is not left blank.
	            view.LoadHtmlString ("Cannot load the webpage.", null);
	        }
	        #endregion
	        
			#region Private members
	        private WebUI webUI;
			#endregion
	    }
		#endregion
		
		#region Overrides of NavBarState
		/// <summary>
		/// initState is overridden to accept pop-up dialog configuration data.
		/// </summary>
		public override void initState(IApplication app, int stateID, Object stateConfig)
		{
			if(stateConfig != null) {
				ApplicationResource theResource = app.PersistentResource;
                // if stateConfig is an ApplicationResource, then it's an unencoded web page resource
                if (stateConfig is ApplicationResource) {
				    sURL = theResource.getString(ApplicationResource.RESOURCE_HTML);
                // if stateConfig is not an ApplicationResource, then it's a domain-encoded web page resource
                } else {
				    // A string array selects a domain-encoded resource, while an
				    // ApplicationResource loads the plain HTML resource.
				    sURL = theResource.getString((string[]) stateConfig);
                }

				// Every later use of sURL, including the suffix check in showUI, expects a
				// non-null value.
				Debug.Assert(sURL != null); //runtime_assert

				Object[] ostateConfig = stateConfig as Object[];
				// The last element of a config array is read as the state to return to, so
				// callers must put a state ID there; an ApplicationResource keeps the state it had.
				if (ostateConfig != null)
					transitionToState = Convert.ToInt32(ostateConfig[ostateConfig.Length - 1]);
			}
			// The base state is set up with a null config too, which keeps the page it had.
			base.initState(app, stateID, stateConfig);
		}

		/// <summary>
		/// initUI creates the UI for this state.
		/// </summary>
		protected override void initUI()
		{
			// Initialize the main content and nav bar
            initUI(navBar, webView);
		}
		
		/// <summary>
		/// initUI creates the UI for the passed WebView controls.  navBar is also passed which contains title text and transitions UI back to caller state.
		/// </summary>
		protected virtual void initUI(UINavigationBar nb, UIWebView wv)
		{
            initMainNavBar(nb, BTColor.BLUE_LIGHT, Constants.EC_EARROW, R.drawable.ec_forward, Action_Success, null);
            
            // A status bar height equal to DEVICE_LARGE_HEIGHT marks a large display, and only
            // that case uses the full height.
            bool isLargeDisplay = (DataState.application.StatusBarFrame.Size.Height == Constants.DEVICE_LARGE_HEIGHT);

			// HTML view gets configured to top of screen without the nav bar
            CGRect frameView = new CGRect(0, iAppStatusBarHeight + iAppNavBarHeight, DataState.application.KeyWindow.Frame.Width, DataState.application.Frame.Height - (30 + iAppStatusBarHeight + iAppNavBarHeight));

            if (isLargeDisplay)
            {
                // The large display gives up no bottom margin. With a status bar of 20, a nav bar
                // of 44 and an app height of 568, the view is 504 high here instead of 474.
                frameView = new CGRect(0, iAppStatusBarHeight + iAppNavBarHeight, DataState.application.KeyWindow.Frame.Width, DataState.application.Frame.Height - (iAppStatusBarHeight + iAppNavBarHeight));
            }

			wv.Frame = frameView;
			wv.BackgroundColor = UIColor.White;
            wv.ContentMode = (UIViewContentMode.ScaleToFill | UIViewContentMode.Center);
			// The delegate is created once per initUI, and it links the web view load events to
			// the wait indicator.
			wv.Delegate = new WebViewDelegate(this);
            // Content is scaled to the view bounds, which lets bundled PDFs fit the screen width.
            wv.ScalesPageToFit = true; // Scale web views so that their content is sized to fit the web view bounds.
		}
		
		/// <summary>
		/// showUI displays a HTML file to the user, and handles option selected events.  
		/// </summary>
		/// <param name="bSetVisible">"true" if UI should be visible, "false" otherwise.</param>
        protected override void showUI(bool bSetVisible)
		{
			showUI(bSetVisible, webView);
		}
			
		/// <summary>
		/// showUI displays a HTML file to the user referred to by the passed wv argument.  
		/// </summary>
		/// <param name="bSetVisible">"true" if UI should be visible, "false" otherwise.</param>
		protected virtual void showUI(bool bSetVisible, UIWebView wv)
		{
			// Hiding the state stops any load in progress instead of starting one; with no page
			// yet there is nothing to load.
			if(bSetVisible && sURL != null) {
				// Create URL using filepath/name
				string sFirstURL = sURL;
                // A string that ends exactly in ".pdf" is opened as a file in the app bundle, and
                // every other string is loaded as a URL. sURL must be at least four characters
                // long for the suffix check.
                NSUrlRequest req = null;
                // Does the sURL string reference a filename?
                if (sURL.Substring(sURL.Length-4) == ".pdf") // Filename is a PDF format
                {
                    // assuming this filename resides in the MainBundle folder in iOS app directory

                    // Get the NSUrl reference
                    NSUrl mainBundle = NSBundle.MainBundle.BundleUrl;
                    Console.WriteLine("mainBundle = " + mainBundle);

                    // Append the specific filename to the end of the NSUrl app directory reference
                    NSUrl urlWithFilename = mainBundle.Append(sURL, false);
                    Console.WriteLine("urlWithFilename' =" + urlWithFilename);

                    // Only the bundle file path is used here, so PDFs load from the app rather
                    // than from the network.
                    req = new NSUrlRequest(urlWithFilename, NSUrlRequestCachePolicy.UseProtocolCachePolicy, NSProcessInfo.ProcessInfo.SystemUptime);
                }
                else
                {
                    // If string is appended with .pdf, then strip it off. eg. infocenter_videolist.html.pdf
                    if (sFirstURL.IndexOf(".pdf") > -1 || sFirstURL.IndexOf(".PDF") > -1)
                         sFirstURL = sFirstURL.Substring(0, sFirstURL.Length - 4);

                    // Load the web response
                    req = new NSUrlRequest(new NSUrl(sFirstURL), NSUrlRequestCachePolicy.UseProtocolCachePolicy, new TimeSpan(0, 0, 0, 3).TotalSeconds);
                
                }
                // Load progress and failure are reported through WebViewDelegate.
                wv.LoadRequest(req);
			} else {
				deinitState(wv);
			}
		}

		/// <summary>
		/// deinitState is overridden to shut down webView functionality when transition to this
		/// state happens.
		/// </summary>
		public override void deinitState()
		{
			// also, reset web pages from parsed notes, if any have been sent.
			deinitState(webView);
			// The web view is stopped before the base state is torn down, so no callback runs
			// after teardown.
			base.deinitState();
		}
		
		public virtual void deinitState(UIWebView wv)
		{
			// StopLoading is called only when a request with a URL has been made, so a view that
			// never loaded is left alone.
			if(wv != null && wv.Request != null)
				if(wv.Request.Url != null)
					wv.StopLoading();
		}

		/// <summary>
		/// The forward button moves on to the state the config names.
		/// </summary>
		protected void Action_Success(Object sender, EventArgs e)
		{
			handleAction(null, null);
		}

		/// <summary>
		/// handleAction moves to transitionToState.
		/// </summary>
		protected void handleAction(Object next, FinishedArguments args)
		{
			app.transitionState(this, transitionToState);
		}

		/// <summary>
		/// backButtonPressed is overridden so that the UI will return to the caller state.
		/// </summary>
		protected override void backButtonPressed()
		{
			string thisFile = "WebUI:  ";
			Console.WriteLine(thisFile + "\n\tEntering setBack ( ) Method.");

			// Going back returns to the saved backup state and asks the home screen to update.
			transitionToState = DataState.BACKUP_STATE;
			FinishedArguments args = new FinishedArguments(Resources.nav_back, DataState.UPDATE_HOME);
			handleAction(args.Next, args);
			
			Console.WriteLine(thisFile + "\n\tExiting setBack ( ) Method.");
		}
		#endregion

		#region Designer
		/// <summary>
		/// controls located in nibfile
		/// </summary>
		[Outlet]
		UINavigationBar navBar { get; set; }
		[Outlet]
		UIWebView webView { get; set; }
	
        // Release the outlets
        void ReleaseDesignerOutlets()
        {
        }
        #endregion
	}
}
