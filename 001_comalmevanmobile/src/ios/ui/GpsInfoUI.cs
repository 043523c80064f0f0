using CoreGraphics;
using Foundation;
using UIKit;
using com.almevan.mobile.data;
using DAC.Location;

namespace com.almevan.mobile.ios.ui
{
    [Register("GpsInfoUI")]
    public class GpsInfoUI : NavBarState
    {
        // View controls.
        [Outlet]
        private UINavigationBar navBar { get; set; }

        [Outlet]
        private UIScrollView scrollView { get; set; }

        [Outlet]
        private UILabel lblStatus { get; set; }

        [Outlet]
        private UILabel lblTime { get; set; }

        [Outlet]
        private UILabel lblLatitude { get; set; }

        [Outlet]
        private UILabel lblLongitude { get; set; }

        [Outlet]
        private UILabel lblCourse { get; set; }

        [Outlet]
        private UILabel lblAltitude { get; set; }

        [Outlet]
        private UILabel lblSpeed { get; set; }

        [Outlet]
        [System.CodeDom.Compiler.GeneratedCode("iOS Designer", "1.0")]
        private UILabel lblFixesQueued { get; set; }

        [Outlet]
        [System.CodeDom.Compiler.GeneratedCode("iOS Designer", "1.0")]
        private UILabel lblFixesReceived { get; set; }

        [Outlet]
        [System.CodeDom.Compiler.GeneratedCode("iOS Designer", "1.0")]
        private UILabel lblLastSent { get; set; }

        protected override void initUI()
        {
            if (!this.navBar.IsDescendantOfView(this.View))
            {
                this.Add(this.navBar);
            }
        }

        /**
         * Update UI in this activity based on changes to data fields or proceed
         * to next activity
         *
         * @param bSetVisible should the view for this activity be visible
         */
        protected override void showUI(bool bSetVisible)
        {
            if (bSetVisible == true)
            {
                if (this.navBar.Hidden == false)
                {
                    this.View.AddSubview(navBar);
                    navBar.PushNavigationItem(new UINavigationItem("Gps Info"), true);
                }

            }

            GPSFix fix = GPSSourceDelegate.getInstance().lastGPSFix;
            if (fix != null)
            {
                this.lblStatus.Text = GPSSourceDelegate.getInstance().lastGPSState;
                this.lblTime.Text = fix.time + "";
                this.lblLatitude.Text = fix.latitude + "";
                this.lblLongitude.Text = fix.longitude + "";
                this.lblCourse.Text = Utility.formatFloat(fix.course);
                this.lblAltitude.Text = fix.altitude + "";
                this.lblSpeed.Text = fix.speed + "";
            }
            // The counts of the fixes kept to send, received, and the last send.
            ApplicationData appData = this.app.getData();
            this.lblFixesQueued.Text = (appData.vGPS == null ? 0 : appData.vGPS.size()) + "";
            this.lblFixesReceived.Text = appData.GPSCount + "";
            this.lblLastSent.Text = appData.LastDateTimeGPS;
        }

        protected override void backButtonPressed()
        {
            transitionToState(Constants.MENU);
        }

        private void ReleaseDesignerOutlets()
        {

            if (navBar != null)
            {
                navBar.Dispose();
                navBar = null;
            }

            if (scrollView != null)
            {
                scrollView.Dispose();
                scrollView = null;
            }

            if (lblStatus != null)
            {
                lblStatus.Dispose();
                lblStatus = null;
            }

            if (lblTime != null)
            {
                lblTime.Dispose();
                lblTime = null;
            }

            if (lblLatitude != null)
            {
                lblLatitude.Dispose();
                lblLatitude = null;
            }

            if (lblLongitude != null)
            {
                lblLongitude.Dispose();
                lblLongitude = null;
            }

            if (lblCourse != null)
            {
                lblCourse.Dispose();
                lblCourse = null;
            }

            if (lblAltitude != null)
            {
                lblAltitude.Dispose();
                lblAltitude = null;
            }

            if (lblSpeed != null)
            {
                lblSpeed.Dispose();
                lblSpeed = null;
            }

            if (lblFixesQueued != null)
            {
                lblFixesQueued.Dispose();
                lblFixesQueued = null;
            }

            if (lblFixesReceived != null)
            {
                lblFixesReceived.Dispose();
                lblFixesReceived = null;
            }

            if (lblLastSent != null)
            {
                lblLastSent.Dispose();
                lblLastSent = null;
            }
        }
    }
}
