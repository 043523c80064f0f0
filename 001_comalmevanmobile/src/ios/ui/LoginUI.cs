/*
 * Hosts a login tab and a setup tab in a tab bar controller placed in the scroll view, or two
 * print buttons instead on a CPCL printer device. initUI creates the two tab objects. Both initUI
 * and enterState hand the handler to the tabs, build the tab bar controller once, add it as a
 * child, and init the tabs with the handler and scroll view. showUI then either builds the print
 * buttons and stops, or adds the controller's view, sets up both tab bars, selects the configured
 * starting tab and reports the device model and OS version through the handler's dataEvent.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;
using DAC.Core;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("LoginUI")]
    public class LoginUI : TabBarState, LoginState
    {
        // View controls.
        [Outlet]
        private UIScrollView scrollView { get; set; }

        [Outlet]
        private UITabBar tabBar { get; set; }

        /// <summary>
        /// Shared with the two tabs, which receive it in enterState and init; it is also published
        /// as BaseController.baseHandler.
        /// </summary>
        internal LoginHandler dataHandler;
        internal LoginUITabLogin loginTab;
        internal LoginUITabSetup setupTab;
        /// <summary>
        /// Built at most once, by whichever of initUI or enterState runs first, and reused
        /// afterwards.
        /// </summary>
        UITabBarController tabBarController;

        /**
        * Perform necessary logic when entering the state machine in this state
        *
        * @param stateInput is any input about the history being entered
        */
        public override void enterState(Object stateInput)
        {
            // loginTab and setupTab are used without a null check, so initUI must have created
            // them before the first enterState.
            loginTab.enterState(this.dataHandler);

            setupTab.enterState(this.dataHandler);
            if (tabBarController == null)
            {
                // The controller keeps its delegate: it is made outside the using blocks.
                var delg = new UITabBarControllerDelegate();
                // selection indicator
                using (var sel = new UITabBarItem("Login", null, 1))
                using (var item2 = new UITabBarItem("Setup", null, 2))
                {
                    // Each tab's view goes into a plain wrapper controller. Login is placed first
                    // and Setup second, so index 0 selects Login and index 1 selects Setup.
                    var ctrl1 = new UIViewController { Title = "Login", TabBarItem = sel };
                    var ctrl2 = new UIViewController { Title = "Setup", TabBarItem = item2 };
                    ctrl1.View.AddSubview(loginTab.View);
                    ctrl2.View.AddSubview(setupTab.View);
                    tabBarController = new UITabBarController();
                    tabBarController.SetViewControllers(new UIViewController[2]
                    {
                    ctrl1,
                    ctrl2
                    }, false);
                    tabBarController.Delegate = delg;
                }
            }
            // The controller is added as a child on every entry, whether or not it was just built.
            this.AddChildViewController(tabBarController);
            loginTab.init(dataHandler, scrollView);
            setupTab.init(dataHandler, scrollView);
            // The base entry step runs last, after the tabs have the handler and the scroll view.
            base.enterState(stateInput);
        }

        /**
        * Access to cached data fields belonging to controller class.
        */
        protected override void createDataHandler()
        {
            this.dataHandler = new LoginHandler();
            BaseController.baseHandler = this.dataHandler;
        }

        protected override void initUI()
        {
            // The tab objects are created here, before enterState uses them.
            loginTab = new LoginUITabLogin(this);
            setupTab = new LoginUITabSetup(this);
            // The scroll view starts at its top.
            this.scrollView.ContentOffset = new CGPoint(0, 0);
            loginTab.enterState(this.dataHandler);
            setupTab.enterState(this.dataHandler);
            if (tabBarController == null)
            {
                // The controller keeps its delegate: it is made outside the using blocks.
                var delg = new UITabBarControllerDelegate();
                // selection indicator
                using (var sel = new UITabBarItem("Login", null, 1))
                using (var item2 = new UITabBarItem("Setup", null, 2))
                {
                    var ctrl1 = new UIViewController { Title = "Login", TabBarItem = sel };
                    var ctrl2 = new UIViewController { Title = "Setup", TabBarItem = item2 };
                    ctrl1.View.AddSubview(loginTab.View);
                    ctrl2.View.AddSubview(setupTab.View);
                    tabBarController = new UITabBarController();
                    tabBarController.SetViewControllers(new UIViewController[2]
                    {
                    ctrl1,
                    ctrl2
                    }, false);
                    tabBarController.Delegate = delg;
                }
            }
            this.AddChildViewController(tabBarController);
            loginTab.init(dataHandler, scrollView);
            setupTab.init(dataHandler, scrollView);
        }

        /**
         * Update UI in this state based on changes to data fields or proceed
         * to next state
         *
         * @param bSetVisible should the view for this activity be visible
         */
        protected override void showUI(bool bSetVisible)
        {
            System.Diagnostics.Debug.WriteLine(this.GetType().Name + " showUI");
            if (bSetVisible == true)
            {
                // A CPCL printer device gets two print buttons in place of the tabs; each visible
                // show in this branch builds new buttons and then returns.
                if (this.dataHandler.deviceType == Constants.CPCL_PRINTER_TYPE)
                {
                    Controls.Remove(loginTab);
                    Controls.Remove(setupTab);
                    UIButton btnPrint = UIButton.FromType(UIButtonType.RoundedRect);
                    btnPrint = this.customizeButton(btnPrint,
                        UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_GREY), this.scrollView.Bounds.Width,
                        ViewUIConstants.STANDARD_HEIGHT_72);
                    btnPrint.TitleLabel.Font = UIFont.FromName(
                        Constants.BOLD_FONT_NAME, Utility.getButtonFontSizeByDeviceType());
                    btnPrint.LineBreakMode = UILineBreakMode.WordWrap;
                    btnPrint.SetTitle(Strings.label, UIControlState.Normal);
                    EventHandler handlePrintLabel = delegate (Object sender, EventArgs e)
                    {
                        dataHandler.cpclPrintLabel();
                    };
                    btnPrint.TouchUpInside += handlePrintLabel;
                    // The print-label button sits at Y X_POSITION_32 and the commands button at Y
                    // STANDARD_HEIGHT_96, both at standard width.
                    btnPrint.Frame = new CGRect(ViewUIConstants.X_POSITION_EIGHTH, ViewUIConstants.X_POSITION_32, ViewUIConstants.STANDARD_WIDTH, btnPrint.Bounds.Height);
                    Controls.Add(btnPrint);
                    UIButton btnCommands = UIButton.FromType(UIButtonType.RoundedRect);
                    btnCommands = this.customizeButton(btnCommands,
                        UIColor.White, Utility.getColorFromHexString(Constants.COLOR_BUTTON_GREY), this.scrollView.Bounds.Width,
                        ViewUIConstants.STANDARD_HEIGHT_72);
                    btnCommands.TitleLabel.Font = UIFont.FromName(
                        Constants.BOLD_FONT_NAME, Utility.getButtonFontSizeByDeviceType());
                    btnCommands.LineBreakMode = UILineBreakMode.WordWrap;
                    btnCommands.SetTitle("Print Commands", UIControlState.Normal);
                    EventHandler handlePrintCommands = delegate (Object sender, EventArgs e)
                    {
                        dataHandler.cpclPrintCommands();
                    };
                    btnCommands.TouchUpInside += handlePrintCommands;
                    btnCommands.Frame = new CGRect(ViewUIConstants.X_POSITION_EIGHTH, ViewUIConstants.STANDARD_HEIGHT_96, ViewUIConstants.STANDARD_WIDTH, btnCommands.Bounds.Height);
                    Controls.Add(btnCommands);
                    // Returning here skips the tab bar setup, the tab selection and the device
                    // status message.
                    return;
                }
                this.scrollView.Hidden = false;
                this.scrollView.Add(this.tabBarController.View);
            }

            System.Diagnostics.Debug.WriteLine(this.GetType().Name + " login tab");
            // These run on every show that reaches this point, visible or not.
            loginTab.initTabBar();
            setupTab.initTabBar();
            int index = this.dataHandler.systemsConfig.startingTabIndex;
            System.Diagnostics.Debug.WriteLine(this.GetType().Name + " setting selected tab to " + index);
            // For example, a startingTabIndex of 1 opens on the Setup tab.
            this.tabBarController.SelectedIndex = index;

            // The status text is the model line, a line break, then the OS line.
            this.dataHandler.dataEvent(DAC.Core.Constants.IO_STATUS, 
                Strings.model_num_is + 
                this.dataHandler.deviceName + "\n" +
                Strings.os_is +
                this.dataHandler.deviceOSVersionNumber);
        }

        /**
        * Call to navigate to next state on LOGIN
        */
        public void login()
        {
            // The transition itself is left to the handler's loginTransition.
            this.dataHandler.loginTransition();
        }

        /**
        * Callback for website selected
        *
        * @param comboBox The combo box click on
        * @param selectedIndex Selected index from the combo box list
        * @param buttonIndex The button clicked
        */
        public void webSiteSelected(EcComboBox comboBox,
            int selectedIndex, int buttonIndex)
        {
        }

        private void ReleaseDesignerOutlets()
        {

            // Each outlet is disposed and set to null, so a second call finds null and does
            // nothing.
            if (scrollView != null)
            {
                scrollView.Dispose();
                scrollView = null;
            }

            if (tabBar != null)
            {
                tabBar.Dispose();
                tabBar = null;
            }
        }
    }
}
