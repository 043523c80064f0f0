/*
 * Runs the shared shutdown step and then clears the iOS screen: buttons placed directly on the
 * state's view are removed, and the root controller's navigation bar loses its items.
 */
using System;

namespace com.almevan.mobile.ios
{
    public class ShutdownState : mobile.ShutdownState
    {
        public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);

            Console.WriteLine("ShutdownState - "+ LandeVo.getScreenBackTask());
            removeDynamicButtons();
            removeNavButtons();
        }

        /// <summary>
        /// Removes the buttons a dialog added to the state's view.
        /// </summary>
        private void removeDynamicButtons()
        {
            // Only direct subviews are checked, so buttons nested inside other views stay.
            foreach (UIKit.UIView view in viewController.View.Subviews)
                if (view is UIKit.UIButton)
                    view.RemoveFromSuperview();
        }

        private void removeNavButtons()
        {
            ((ui.PopOverRootUI)LandeVo.window.RootViewController).iPhoneNavBar.Items = new UIKit.UINavigationItem[0];
        }
    }
}
