using System;
using System.CodeDom.Compiler;

using Firebase.InstanceID;
using Foundation;
using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	[Register ("LoginUITabLogin")]
	public class LoginUITabLogin : UIViewController
	{
		LoginUI loginUI = null;

		public LoginUITabLogin (LoginUI _loginUI)
		{
			loginUI = _loginUI;
		}

		protected void initUI ()
		{
			// Get the driver username and store it as the user id
			tfUserName.Text = SysPref.LastDrvUserID;
		}

		internal void initTabBar ()
		{
			Title = "Login";
		}

		internal void focusUserName ()
		{
			// Brings up the soft keyboard for entering the username
			tfUserName.BecomeFirstResponder ();
		}

		internal void focusPassword ()
		{
			// Brings up the soft keyboard for entering the password
			tfPassword.BecomeFirstResponder ();
		}
		
		public override void DidReceiveMemoryWarning ()
		{
			base.DidReceiveMemoryWarning ();
		}

		#region View lifecycle
		
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			// Perform any additional setup after loading the view, typically from a nib.
			btnLogin.TouchUpInside		+= this.OnBtnLogin_Clicked;

			initUI ();
		}
		#endregion

		private void OnBtnLogin_Clicked(object sender, EventArgs e)
		{
			if (tfUserName.Text.Length == 0 || tfPassword.Text.Length == 0)
			{
				UIAlertAction okAction = UIAlertAction.Create("OK",
	UIAlertActionStyle.Cancel, null);
				UIAlertController okAlertController = UIAlertController.Create(null, "Please enter username and password", UIAlertControllerStyle.Alert);
				okAlertController.AddAction(okAction);
				PresentViewController(okAlertController, true, null);
			}
			else
			{
				AppHandler.ServerWebSite = AppHandler.DefaultWebSite;
				AppHandler.bDebugKey = false;
				ECAppLogin provision = new ECAppLogin();
				provision.ValidateLogin(tfUserName.Text, tfPassword.Text, Handler.UDID);
			}
		}		

		// =================================================================
		// Properties - References to controls on the interface
		// =================================================================
		#region Properties
		static bool UserInterfaceIdiomIsPhone {
			get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
		}

		internal UITextField userName {
			get {return tfUserName; }
		}
		internal UITextField password {
			get {return tfPassword; }
		}
		internal UIButton webSiteButton {
			get {return btnWebSite; }
		}
		internal UIButton loginButton {
			get {return btnLogin; }
		}
		#endregion	

		#region Outlets
		[Outlet]
		UITextField tfUserName { get; set; }

		[Outlet]
		UITextField tfPassword { get; set; }

		[Outlet]
		UIButton btnLogin { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIButton btnWebSite { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel lblVersion { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel lblWebSite { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel tfVersion { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (tfUserName != null) {
				tfUserName.Dispose ();
				tfUserName = null;
			}

			if (tfPassword != null) {
				tfPassword.Dispose ();
				tfPassword = null;
			}

			if (btnLogin != null) {
				btnLogin.Dispose ();
				btnLogin = null;
			}

			if (btnWebSite != null) {
				btnWebSite.Dispose ();
				btnWebSite = null;
			}

			if (lblVersion != null) {
				lblVersion.Dispose ();
				lblVersion = null;
			}

			if (lblWebSite != null) {
				lblWebSite.Dispose ();
				lblWebSite = null;
			}

			if (tfVersion != null) {
				tfVersion.Dispose ();
				tfVersion = null;
			}
		}
		#endregion
	}
}

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// The calls LoginUI makes on each of its tabs; neither tab keeps the handler or the scroll
	/// view.
	/// </summary>
	internal static class LoginUITabExtensions
	{
		internal static void enterState (this UIViewController tab, LoginHandler handler)
		{
		}

		internal static void init (this UIViewController tab, LoginHandler handler, UIScrollView scrollView)
		{
		}
	}
}
