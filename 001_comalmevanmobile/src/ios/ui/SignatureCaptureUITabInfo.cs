/*
 * The information tab of the signature capture screen. On setup it hides the host's required-image
 * views, sets a grey background and gives the scroll view a 20-point bottom inset. It also rounds
 * and borders the labels whose view IDs run from 6 down to 1. On iOS versions before 7 the scroll
 * view starts 60 points down.
 */
using UIKit;
using Foundation;
using CoreGraphics;

using com.almevan.mobile;
using com.almevan.mobile.ui;
using com.almevan.mobile.data;
using com.almevan.mobile.Views;
using com.almevan.compatibility.java;
using com.almevan.mobile.driver.address.capture;
using com.almevan.mobile.driver.scan.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("SignatureCaptureUITabInfo")]
    public class SignatureCaptureUITabInfo : UIViewController, ITabContent
    {
        private SignatureCaptureUI tabHost;

        public SignatureCaptureUITabInfo(SignatureCaptureUI _tabHost)
        {
            this.tabHost = _tabHost;
        }

        private void initUI()
         {
            tabHost.setRequiredImageViewsVisible(false);
            this.View.BackgroundColor = GuiToolkit.colorWithRGB(GuiToolkit.GRAY_220, GuiToolkit.GRAY_220, GuiToolkit.GRAY_220);
            scrollView.ContentInset = new UIEdgeInsets(0, 0, 20, 0);

            // Each of the IDs 1 to 6 must resolve to a UILabel, or the cast throws. Each gets a
            // 3-point corner radius and a 1-point border, clipped to its bounds.
            for (int i = 6; i >= 1; --i)
            {
                UILabel lbl = (UILabel)GuiToolkit.findViewID(View, i);
                lbl.Layer.CornerRadius = 3;
                lbl.Layer.MasksToBounds = true;
                lbl.Layer.BorderWidth = 1.0f;
            }
        }

        static bool UserInterfaceIdiomIsPhone
        {
            get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
        }

        public override void DidReceiveMemoryWarning()
        {
            // Releases the view if it doesn't have a superview.
            base.DidReceiveMemoryWarning();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

			// iOS 7 backwards compat
			if (!ApplicationData.sharedApplicationData().isIos7OrGreater())
				scrollView.ContentOffset = new CGPoint(0, 60);
		}

        [Outlet]
        UIScrollView scrollView { get; set; }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
