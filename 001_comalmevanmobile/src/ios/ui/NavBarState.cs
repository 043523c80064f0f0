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
        /// A tap on the navigation bar's back item is the state's back button; the state changes
        /// the screen, so the item stays.
        /// </summary>
        internal class MyUINavigationBarDelegate : UINavigationBarDelegate
        {
            private NavBarState navBarState;

            internal MyUINavigationBarDelegate(NavBarState _navBarState)
            {
                this.navBarState = _navBarState;
            }

            public override bool ShouldPopItem(UINavigationBar navigationBar, UINavigationItem item)
            {
                navBarState.backButtonPressed();
                return false;
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            foreach (UIView view in View.Subviews)
                if (view is UINavigationBar)
                    ((UINavigationBar)view).Delegate = new MyUINavigationBarDelegate(this);
        }

        protected UINavigationItem backNavigationItem;

        /// <summary>
        /// Each state with a navigation bar must define what the back button does.
        /// </summary>
        protected abstract void backButtonPressed();

        /**
         * If the nav bar requires non-standard behavior, tehn override this method in a derived class
         */
        protected virtual void initUI(UINavigationBar navBar)
        {
            // The back button runs the state's own back action.
            backNavigationItem = navBar.TopItem;
            backNavigationItem.LeftBarButtonItem = new UIBarButtonItem("Back", UIBarButtonItemStyle.Plain, (sender, e) => backButtonPressed());
        }
    }
}
