/*
 * A base for screens with a tab bar. initUI keeps the bar and content view, setTabs fills the bar
 * with titled items tagged by index and empties the content view, and a delegate reports each tap
 * as selectTab with the tapped index. Subclasses supply what selectTab and resizeTabContent do. On
 * rotation, the index of the selected tab is found and passed to resizeTabContent.
 */
using System;
using ZXing.Mobile;
using com.almevan.mobile;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;
using com.almevan.mobile.ios.ui;
using UIKit;
using Foundation;

namespace com.almevan.mobile.ios.ui
{
    public abstract class TabBarState : UIViewControllerState, ITabController
    {
        UITabBar tabBar;
        UIView contentArea;
        protected UIKit.UINavigationItem backNavigationItem;
        protected CoreGraphics.CGRect topRect;

        /// <summary>
        /// Must run before setTabs, setBadge or any rotation, since all of them use the stored bar;
        /// the nav bar argument is not kept.
        /// </summary>
        protected virtual void initUI(UITabBar _tabBar, UIView _contentArea, UINavigationBar _navBar)
        {
            tabBar = _tabBar;
            contentArea = _contentArea;
        }

        protected virtual void setTabs(string[] tabTitles, UIViewController[] tabContent)
        {
            int nCount = tabTitles.Length;
            UITabBarItem[] items = new UITabBarItem[tabTitles.Length];
            for (int i = 0; i < nCount; i++)
            {
                // Each item's tag is its index, and the items have no image.
                items[i] = new UITabBarItem(tabTitles[i], null, i);
            }
            tabBar.SetItems(items, true);
            tabBar.Delegate = new MyUITabBarDelegate(this);
            // The first tab starts selected, so setTabs needs at least one title.
            tabBar.SelectedItem = items[0];

			// The content area is emptied of all its subviews.
			if(contentArea.Subviews != null)
			for(int i = 0; i < contentArea.Subviews.Length; ++i)
				contentArea.Subviews [i].RemoveFromSuperview ();
        }

        public virtual void selectTab(int tabIndex)
        {
        }

        public virtual void selectTab(nint tabIndex)
        {
        }

        protected virtual void resizeTabContent(nint tabIndex)
        {
        }

        public void setBadge(int tabIndex, string badge)
        {
            // An index at or past the tab count is ignored; e.g. index 3 with three tabs does
            // nothing.
            if (tabBar.Items.Length <= tabIndex)
                return;

            tabBar.Items[tabIndex].BadgeValue = badge;
        }

        protected virtual void backButtonPressed()
        {
            // By default, back ends the screen with Cancel as its output; subclasses may override
            // it.
            setStateOutput(EcMessage.Cancel);
        }

        public override void WillAnimateRotation(UIInterfaceOrientation toInterfaceOrientation, double duration)
        {
            base.WillAnimateRotation(toInterfaceOrientation, duration);
            // If no item matches the selected one, tab 0 is resized.
            int curTab = 0;
            for(int i = 0; i < tabBar.Items.Length; ++i)
            {
                if(tabBar.Items[i] == tabBar.SelectedItem)
                {
                    curTab = i;
                    break;
                }
            }
            resizeTabContent(curTab);
        }

        internal class MyUINavigationBarDelegate : UINavigationBarDelegate
        {
            private TabBarState tabBarState;

            internal MyUINavigationBarDelegate(TabBarState _tabBarState)
            {
                tabBarState = _tabBarState;
            }

            /// <summary>
            /// The bar's own back button runs the state's back action; the bar keeps its items.
            /// </summary>
            public override bool ShouldPopItem(UINavigationBar navigationBar, UINavigationItem item)
            {
                tabBarState.backButtonPressed();
                return false;
            }
        }

        internal class MyUITabBarDelegate : UITabBarDelegate
        {
            private TabBarState tabBarState;

            internal MyUITabBarDelegate(TabBarState _tabBarState)
            {
                tabBarState = _tabBarState;
            }

            public override void ItemSelected(UITabBar tabbar, UITabBarItem item)
            {
                // The tapped item's index is found by its position in the bar; the nint overload
                // of selectTab is the one called.
                nint n = 0;
                foreach (UITabBarItem tbi in tabbar.Items)
                {
                    if (tbi == item)
                        break;
                    n++;
                }
                tabBarState.selectTab(n);
            }
        }
    }
}
