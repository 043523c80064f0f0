using System;
using System.Linq;

using UIKit;

namespace com.almevan.mobile.Views
{
    /// <summary>
    /// The view helpers of the screens written for a resource-based toolkit: a view is found by
    /// the tag its XIB gives it, and a text resource hands back its name.
    /// </summary>
    public static class GuiToolkit
    {
        public const int TNT_APP = 0;
        public const int CUSTOMER_LOGO_WIDTH_NORMAL = 120;

        public static UIView findViewID(UIView view, int id)
        {
            return view.ViewWithTag(id);
        }

        public static String getText(UIView view, int id)
        {
            return typeof(Resource.id).GetFields().First(f => (int)f.GetValue(null) == id).Name;
        }

        /// <summary>
        /// The navigation bar's logo; this app draws no images.
        /// </summary>
        public static UITitleView CreateLogoImageView(UIView view, int app, UINavigationBar navBar, int logoID, int width)
        {
            return new UITitleView();
        }

        /// <summary>
        /// A photo's delete button (its tag), its size, and the grey of the signature tabs.
        /// </summary>
        public const int PHOTO_BTN_DELETE = 5001;
        public const int VIEW_CLOSE_SIZE = 30;
        public const int GRAY_220 = 220;

        public static UIColor colorWithRGB(int red, int green, int blue)
        {
            return UIColor.FromRGB(red, green, blue);
        }

        /// <summary>
        /// A square button of the size given at the point given, showing the image.
        /// </summary>
        public static UIButton CreateImageButton(System.Drawing.PointF at, String image, int size)
        {
            UIButton button = new UIButton(new CoreGraphics.CGRect(at.X, at.Y, size, size));
            button.SetImage(UIImage.FromFile(image), UIControlState.Normal);
            button.Tag = PHOTO_BTN_DELETE;
            return button;
        }

        /// <summary>
        /// A document's file name from its type's name format: {0} stands for the driver code,
        /// {1} for the device ID.
        /// </summary>
        public static String getStringForNameFormat(String format, String driverCode, String deviceID)
        {
            return String.Format(format, driverCode, deviceID);
        }
    }

    /// <summary>
    /// The view a navigation bar shows in place of its title.
    /// </summary>
    public class UITitleView : UIImageView
    {
    }

    /// <summary>
    /// The app's resources: a size is its value in points.
    /// </summary>
    public class Resources
    {
        public float getDimension(int id)
        {
            return id;
        }
    }

    public static class Resource
    {
        /// <summary>
        /// The tags of the views the screens find, and the texts they read.
        /// </summary>
        public static class id
        {
            public const int navbar_proximio_logo = 4001;
            public const int evsanix_date_format = 4002;
            public const int btn_save = 4003;
            public const int btn_cancel = 4004;
            public const int btn_ok = 4005;
            public const int lbl_language_setting_val = 4006;
            public const int lbl_server_setting_val = 4007;
            public const int dlg_select_language_setting = 4008;
            public const int dlg_select_server_setting = 4009;
            public const int lbl_navigation_app_setting_val = 4010;
            public const int lbl_scanner_app_setting_val = 4011;
            public const int lbl_theme_setting_val = 4012;
            public const int lbl_menu_item_format_setting_val = 4013;
            public const int alert_conform_msg = 4101;
            public const int dlg_select_document = 4102;
            public const int dlg_missing_document = 4103;
            public const int dlg_add_document = 4104;
            public const int btn_doc_not_required = 4105;
            public const int dlg_scan_already_owned_warning = 4106;
            public const int dlg_scan_already_owned_message = 4107;
        }

        /// <summary>
        /// The sizes the scan dialogs are laid out with, in points.
        /// </summary>
        public static class dimen
        {
            public const int signature_capture_scan_list_max_height = 300;
            public const int normal_information_margin = 10;
            public const int scan_dialog_margin = 320;
        }
    }
}

namespace DAC.Location
{
    using com.almevan.mobile;

    /// <summary>
    /// The device's location source as the GPS screen reads it.
    /// </summary>
    public class GPSSourceDelegate
    {
        private static GPSSourceDelegate instance = new GPSSourceDelegate();

        public static GPSSourceDelegate getInstance()
        {
            return instance;
        }

        public GPSFix lastGPSFix
        {
            get { return com.almevan.mobile.ios.LandeVo.app.getDevice().getGPS().getLastFix(); }
        }

        public String lastGPSState
        {
            get { return com.almevan.mobile.ios.LandeVo.app.getDevice().getGPS().isEnabled() ? "Enabled" : "Disabled"; }
        }
    }
}
