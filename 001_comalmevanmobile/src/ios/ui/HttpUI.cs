/*
 * A status screen for server requests: on entry it reads a mode from its input and asks the app's
 * data handler to send a request, and it shows status text through setMessage. The text may come
 * from any thread, since setMessage moves the change onto the main thread.
 */
using System;

using Foundation;
using UIKit;

using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
    [Register("HttpUI")]
	public class HttpUI : UIViewControllerState, SplashState
	{
		HttpHandler dataHandler;
		int mode;
		UILabel _lblStatus;

		protected override void createDataHandler()
		{
			// The handler is the app's own data handler cast to HttpHandler; if it is of another
			// type, the cast throws during initState.
			dataHandler = (HttpHandler)app.dataHandler;
		}

		public override void initState(IApplication app, int stateID, Object stateConfig)
		{
			base.initState(app, stateID, stateConfig);
		}

		public override void enterState(Object stateInput)
		{
			base.enterState(stateInput);

			// The state input must be a boxed int; a null or non-int input throws on this
			// unboxing.
			mode = (int)stateInput;
            switch (mode)
			{
				// All three known modes send the same GETMANIFEST request; any other mode sends
				// nothing and is only logged.
				case StateIDs.INCOMING_PACKAGE:
					{
						dataHandler.HttpRequest(ServerCommands.GETMANIFEST);
					}
					break;
				case StateIDs.PICKUP:
					{
						dataHandler.HttpRequest(ServerCommands.GETMANIFEST);
					}
					break;
				case StateIDs.AD_HOC_MANIFEST:
					{
						dataHandler.HttpRequest(ServerCommands.GETMANIFEST);
					}
					break;
				default:
					{
						System.Diagnostics.Debug.WriteLine("Warning: invalid mode " + mode);
						return;
					}
			}
		}

		public override void setMessage(string message)
		{
			// UIKit views may only be changed on the main thread, so the label text is set there.
			InvokeOnMainThread(() => _lblStatus.Text = message);
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
		}

		protected override void initUI()
		{
			base.initUI();
			// The label is found by tag 1000 in the first subview and replaces whatever the outlet
			// set; if no view has that tag, the lookup gives null and the next line throws.
			_lblStatus = (UILabel)View.Subviews[0].ViewWithTag(1000);
			_lblStatus.Text = "";
		}

		[Outlet]
		UILabel lblStatus
		{
			set { _lblStatus = value; }
		}

		private void ReleaseDesignerOutlets()
		{
			if (_lblStatus != null)
			{
				_lblStatus.Dispose();
				_lblStatus = null;
			}
		}
	}
}
