using System.CodeDom.Compiler;
using System.Runtime;

using UIKit;
using Foundation;
using CoreGraphics;
using ObjCRuntime;

using com.almevan.mobile;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;
using com.almevan.mobile.Views;

namespace com.almevan.mobile.ios.ui {
	[Register("AboutUI")]
	public class AboutUI: NavBarState {

		protected override void initUI() {
			// Navigation bar logo
			UITitleView titleView = GuiToolkit.CreateLogoImageView(View, GuiToolkit.TNT_APP, navBar, Resource.id.navbar_proximio_logo, GuiToolkit.CUSTOMER_LOGO_WIDTH_NORMAL);
			navBar.TopItem.TitleView = titleView;
		}

		protected override void showUI(bool bSetVisible) {
			ApplicationData appData = ApplicationData.sharedApplicationData();
            
			lblDriverCode.Text = appData.driver.getDriverCode();
			lblDeviceID.Text = appData.driver.getDeviceID();
            lblUserGUID.Text = appData.driver.getUserGUID();
            lblBytesSent.Text = appData.driver.getBytesSent().ToString();
			lblBytesRcvd.Text = appData.driver.getBytesReceived().ToString();
			lblEvsanixID.Text = appData.evsanixId;
            lblEvsanixExpires.Text = appData.evsanixExpirationDate.ToLocalTime().ToString(GuiToolkit.getText(View, Resource.id.evsanix_date_format));

			double[] timeouts = appData.httpUtil.getTimeouts();
			lblHttpTimeouts.Text = timeouts[0] + "s / " + timeouts[1] + "s";
			lblVersion.Text = appData.version;
			lblUpdate.Text += " " + appData.lastUpdateDate;
		}

		protected override void backButtonPressed(){
			goBack();
		}

		[Outlet]
		UINavigationBar navBar { get; set; }

		[Outlet]
		UIScrollView scrollView { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblBytesRcvd { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblBytesSent { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblDeviceID { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblDriverCode { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblHttpTimeouts { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblEvsanixExpires { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblEvsanixID { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblUpdate { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblUserGUID { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UILabel lblVersion { get; set; }

		void ReleaseDesignerOutlets() {
		}
	}
}
