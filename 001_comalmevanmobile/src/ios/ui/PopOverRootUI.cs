using Foundation;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// The window's root view controller: it holds the current state's view and the navigation bar
    /// the screens show.
    /// </summary>
    [Register("PopOverRootUI")]
    public class PopOverRootUI : UIViewController
    {
        public UINavigationBar iPhoneNavBar = new UINavigationBar();
        public UINavigationBar iPadNavBar = new UINavigationBar();
    }
}
