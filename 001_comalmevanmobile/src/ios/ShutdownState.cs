using System;

namespace com.almevan.mobile.ios
{
    /// <summary>
    /// Adds removal of the dynamic and navigation buttons to the shared shutdown state.
    /// </summary>
    public class ShutdownState : mobile.ShutdownState
    {
        public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);

            Console.WriteLine("ShutdownState - "+ LandeVo.getScreenBackTask());
            // Buttons are removed after the base state entry has run.
            removeDynamicButtons();
            removeNavButtons();
        }
    }
}
