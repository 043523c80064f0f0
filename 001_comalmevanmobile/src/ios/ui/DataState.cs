using System;
using System.Collections.Generic;

using CoreGraphics;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// The screens' shared state, as the screens written for the DataState design read it, joined
    /// onto the state machine and the window.
    /// </summary>
    public static class DataState
    {
        /// <summary>
        /// Going back: the main menu, which the state machine turns into the state the leaving
        /// screen's output names, if it names one.
        /// </summary>
        public const int BACKUP_STATE = Constants.MAIN_MENU_STATE;
        /// <summary>
        /// Asks the home screen to update when it shows again.
        /// </summary>
        public const int UPDATE_HOME = 1;

        public static readonly ApplicationFrame application = new ApplicationFrame();

        /// <summary>
        /// The stop screens' handler: the selected stop and its job stops.
        /// </summary>
        public static com.almevan.mobile.data.StopDetailHandler dataHandler
        {
            get { return stopHandler ?? (stopHandler = new com.almevan.mobile.data.StopDetailHandler()); }
        }
        private static com.almevan.mobile.data.StopDetailHandler stopHandler;

        /// <summary>
        /// The stop list's rows, in the order chosen.
        /// </summary>
        public static List<Object> data
        {
            get { return new List<Object>(dataHandler.stopListHandler.getListItems()); }
        }

        /// <summary>
        /// Leaving the stop list goes to the manifest's screen, the menu.
        /// </summary>
        public const int VISIT_DETAIL_STATE = Constants.MAIN_MENU_STATE;

        /// <summary>
        /// Where a screen goes once its data is loaded: a state ID above TO_STATE_TRANSITION_0,
        /// back at BACK_FROM_STATE_TRANSITION and above (past every state ID), else nowhere.
        /// </summary>
        public static int iCurrentStateTransition;
        public const int TO_STATE_TRANSITION_0 = 0;
        public const int BACK_FROM_STATE_TRANSITION = 1000;

        public static readonly ResourceContext CONTEXT = new ResourceContext();

        /// <summary>
        /// The screens' texts, by resource: a resource is its text.
        /// </summary>
        public class ResourceContext
        {
            public String GetString(String resource)
            {
                return resource;
            }
        }

        /// <summary>
        /// The app's window and the frames of the screen and its status bar.
        /// </summary>
        public class ApplicationFrame
        {
            public CGRect StatusBarFrame { get { return UIApplication.SharedApplication.StatusBarFrame; } }
            public UIWindow KeyWindow { get { return UIApplication.SharedApplication.KeyWindow; } }
            public CGRect Frame { get { return UIScreen.MainScreen.Bounds; } }
            public com.almevan.mobile.data.ApplicationData appData { get { return LandeVo.app.getData(); } }
        }
    }

    /// <summary>
    /// What a finished screen asks for: the next action and an update code.
    /// </summary>
    public class FinishedArguments : EventArgs
    {
        public readonly Object Next;
        public readonly int Update;

        public FinishedArguments(Object next, int update)
        {
            Next = next;
            Update = update;
        }
    }

    /// <summary>
    /// Named waits: the wait cursor shows while one is open.
    /// </summary>
    public class WaitSession
    {
        private HashSet<String> waits = new HashSet<String>();

        public void beginWait(String name)
        {
            waits.Add(name);
            LandeVo.app.setWaitCursor(true);
        }

        public void endWait(String name)
        {
            waits.Remove(name);
            LandeVo.app.setWaitCursor(waits.Count > 0);
        }
    }

    /// <summary>
    /// The names of the screens' actions and images.
    /// </summary>
    public static class Resources
    {
        public const String nav_back = "nav_back";
        public const String stop_list_progress = "Loading the stop...";
    }

    public static class R
    {
        public static class drawable
        {
            public const String ec_forward = "Icons40x40/forward.png";
        }
    }

    public static class BTColor
    {
        public static readonly UIColor BLUE_LIGHT = UIColor.FromRGB(0x87, 0xCE, 0xFA);
    }
}
