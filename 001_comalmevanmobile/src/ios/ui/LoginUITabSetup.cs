using CoreGraphics;
using Foundation;
using System;
using System.CodeDom.Compiler;
using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	[Register ("LoginUITabSetup")]
	public class LoginUITabSetup : UIViewController
	{
		LoginUI loginUI = null;

		public LoginUITabSetup (LoginUI _loginUI)
		{
			loginUI = _loginUI;
		}

		protected void initUI ()
		{
			// Get the web site name and store it as the server nane
			tfServer.Text = AppHandler.ServerWebSite; 
			cbWebSite.Text = LandeVo.app.getData().WebSite;
			bProvision = LandeVo.app.getData().bProvisionDevice;
		}

		/// <summary>
		/// Each change is kept in the user preferences at once.
		/// </summary>
		private void saveSetup ()
		{
			ApplicationData appData = LandeVo.app.getData ();
			appData.Server = tfServer.Text;
			appData.WebSite = cbWebSite.Text;
			appData.bProvisionDevice = chkProvision.On;
			appData.saveUserPrefs ();
		}

		internal void initTabBar ()
		{
			Title = "Setup";
		}

		internal void focusWebSite ()
		{
			// Pulls up the dropdown menu for the web site name

			cbWebSite.Open ();
		}

		internal void focusServer ()
		{
			// Brings up the soft keyboard for entering the server IP
			tfServer.BecomeFirstResponder ();
		}
		
		public override void DidReceiveMemoryWarning ()
		{
			base.DidReceiveMemoryWarning ();
		}

		#region View lifecycle
		
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			cbWebSite.TouchUpInside += this.OnCbWebsite_Clicked;
			tfServer.EditingChanged += (sender, e) => saveSetup ();
			cbWebSite.EditingChanged += (sender, e) => saveSetup ();
			chkProvision.ValueChanged += (sender, e) => saveSetup ();

			initUI ();
		}
		#endregion

		private void OnCbWebsite_Clicked(object sender, EventArgs e)
		{
			tfServer.Text = cbWebSite.Text;
		}

		// =================================================================
		// Properties - References to controls on the interface
		// =================================================================
		#region Properties
		static bool UserInterfaceIdiomIsPhone {
			get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
		}

		internal EcComboBox webSite {
			get{ return cbWebSite; }
		}
		internal UITextField server {
			get{ return tfServer; }
		}
		internal Boolean bProvision {
			set{ chkProvision.SetState (value, false); }
		}
		#endregion

		#region Outlets
		[Outlet]
		UITextField tfServer { get; set; }

		[Outlet]
		UISwitch chkProvision { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		EcComboBox cbWebSite { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (tfServer != null) {
				tfServer.Dispose ();
				tfServer = null;
			}

			if (chkProvision != null) {
				chkProvision.Dispose ();
				chkProvision = null;
			}

			if (cbWebSite != null) {
				cbWebSite.Dispose ();
				cbWebSite = null;
			}
		}
		#endregion
	}
}
