using Foundation;
using UIKit;

using com.almevan.mobile.dotNet;

namespace com.almevan.mobile.ios.ui
{
    /**
     * Abstract base class of <code>NavBarBarcodeState</code> and <code>ListState</code> for states with a navigation bar
     */
    public abstract class NavBarState : UIViewControllerState
    {
        /// <summary>
        /// The delegate only keeps a reference to its state; it overrides no navigation bar
        /// callbacks.
        /// </summary>
        internal class MyUINavigationBarDelegate : UINavigationBarDelegate
        {
            private NavBarState navBarState;

            internal MyUINavigationBarDelegate(NavBarState _navBarState)
            {
                this.navBarState = _navBarState;
            }

            /// <summary>
            /// The bar's own back button runs the state's back action; the bar keeps its items.
            /// </summary>
            public override bool ShouldPopItem(UINavigationBar navigationBar, UINavigationItem item)
            {
                navBarState.backButtonPressed();
                return false;
            }
        }

        protected UINavigationItem backNavigationItem;

        /// <summary>
        /// The status bar's and the nav bar's heights, in points.
        /// </summary>
        protected const int iAppStatusBarHeight = 20;
        protected const int iAppNavBarHeight = 44;

        /// <summary>
        /// Each state with a navigation bar must define what the back button does.
        /// </summary>
        protected virtual void backButtonPressed() { }

        /**
         * If the nav bar requires non-standard behavior, tehn override this method in a derived class
         */
        protected virtual void initUI(UINavigationBar navBar)
        {
            // The back button runs the state's own back action.
            backNavigationItem = navBar.TopItem;
            backNavigationItem.LeftBarButtonItem = new UIBarButtonItem("Back", UIBarButtonItemStyle.Plain, (sender, e) => backButtonPressed());
            navBar.Delegate = new MyUINavigationBarDelegate(this);
        }

        /// <summary>
        /// Lays the screen's controls out one under the other, below the status and nav bars.
        /// </summary>
        protected void PositionControls()
        {
            nfloat y = iAppStatusBarHeight + iAppNavBarHeight;
            foreach (UIView view in View.Subviews)
                if (!(view is UINavigationBar) && !view.Hidden)
                {
                    view.Frame = new CoreGraphics.CGRect(view.Frame.X, y, view.Frame.Width, view.Frame.Height);
                    y += view.Frame.Height;
                }
        }

        /// <summary>
        /// The Back button on the navigation bar of the screen named.
        /// </summary>
        protected void createBackButton(string screenName)
        {
            foreach (UIView view in View.Subviews)
                if (view is UINavigationBar)
                    initUI((UINavigationBar)view);
        }

        /// <summary>
        /// The nav bar in the colour given, with a back button (backAction, else the state's own
        /// back action) and a forward button running forwardAction; the images are their icons.
        /// </summary>
        protected void initMainNavBar(UINavigationBar navBar, UIColor color, string backImage, string forwardImage, System.EventHandler forwardAction, System.EventHandler backAction)
        {
            navBar.TintColor = color;
            initUI(navBar);
            if (backAction != null)
                backNavigationItem.LeftBarButtonItem = new UIBarButtonItem("Back", UIBarButtonItemStyle.Plain, backAction);
            backNavigationItem.LeftBarButtonItem.Image = UIImage.FromBundle(backImage);
            backNavigationItem.RightBarButtonItem = new UIBarButtonItem("Forward", UIBarButtonItemStyle.Plain, forwardAction);
            backNavigationItem.RightBarButtonItem.Image = UIImage.FromBundle(forwardImage);
        }

        /// <summary>
        /// A nav bar button showing the image, imageOn while pressed and imageOff while disabled;
        /// a tap runs the handler.
        /// </summary>
        protected UIButton createNavButton(UIImage image, string imageOn, string imageOff, System.EventHandler handler = null, bool bSelected = false)
        {
            UIButton button = new UIButton(new CoreGraphics.CGRect(0, 0, 40, 40));
            button.SetImage(image, UIControlState.Normal);
            button.SetImage(UIImage.FromBundle(imageOn), UIControlState.Highlighted);
            button.SetImage(UIImage.FromBundle(imageOff), UIControlState.Disabled);
            button.Selected = bSelected;
            if (handler != null)
                button.TouchUpInside += handler;
            return button;
        }

        /// <summary>
        /// A screen whose bar has no Back button of its own (About, Settings, GPS info) goes back
        /// through the bar's back item.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            foreach (UIView view in View.Subviews)
                if (view is UINavigationBar)
                    ((UINavigationBar)view).Delegate = new MyUINavigationBarDelegate(this);
        }
    }
}
