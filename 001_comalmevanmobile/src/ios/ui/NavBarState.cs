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
            navBar.Delegate = new MyUINavigationBarDelegate(this);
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
