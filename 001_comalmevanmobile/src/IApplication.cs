using System;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile
{
	/// <summary>
	/// App shell: owns device access, record stores, screen states and dialogs.
	/// </summary>
	public interface IApplication
	{
        int getPlatform();
        ApplicationData getData();
        IDevice getDevice();
        bool upgradeVersion();

        bool persistenceStoreExists(String name);
        /// <summary>
        /// Opens a named record store; bUseKeys picks keyed records over a plain list.
        /// </summary>
        IPersistenceStore openPersistenceStore(String name, int mode, bool bUseKeys);
        bool deletePersistenceStore(String name);
        /// <summary>
        /// Lists the stores whose names begin with prefix.
        /// </summary>
        String[] listPersistenceStoreNames(String prefix);

        void initSounds();

        /// <summary>
        /// Switches screens; the overloads add the state leaving and a config object for the new
        /// state.
        /// </summary>
        void transitionState(int newStateID);
        void transitionState(int newStateID, Object stateConfig);
        void transitionState(IState callingState, int newStateID);
        void transitionState(IState callingState, int newStateID, Object stateConfig);
        IState getCurrentState();
        /// <summary>
        /// The state object the state machine holds for the ID.
        /// </summary>
        IState getState(int stateID);
        /// <summary>
        /// The handler of the given type the app holds; made on first use.
        /// </summary>
        DataHandler getHandler(Type handlerType);

        void resumeApp();
        void exit();

        void showToast(Object context, String message);
        void showOkDialog(int dialogID, String title, String message);
        void showOkDialog(int dialogID, String title, String message, ButtonListener listener);
        /// <summary>
        /// soundKey and fallback pick the sound to play; timeout is how long the dialog stays.
        /// </summary>
        void showOkDialog(int dialogID, String title, String message, String soundKey, int fallback, int timeout);
        void showDialog(int dialogID, String title, String message, ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec);
        void showDialog(int dialogID, String title, String message, ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec, Object data);
        /// <summary>
        /// The fullest overload, with up to three buttons and a data object passed on to the
        /// handler.
        /// </summary>
        void showDialog(int dialogID, String title, String message, ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec, ButtonSpec buttonThreeSpec, Object data, String soundKey, int fallback, int timeout);
        /// <summary>
        /// currentlySelectedIndex marks the row shown as selected when the list opens.
        /// </summary>
        void showListDialog(String title, com.almevan.compatibility.java.Vector vListItems, int currentlySelectedIndex, ListSelectionListener listener);

        void log(int facility, String message);
        void setWaitCursor(bool bWait);
        void setBadgeValue(int value);

        /// <summary>
        /// The answer to the last yes or no question (showNoYesMessage).
        /// </summary>
        bool alertYesNoValue { get; }
        /// <summary>
        /// The external keyboard scanner paired with the device, or null.
        /// </summary>
        ASIScanner MyASIScanner { get; }
        /// <summary>
        /// The requests by process code that the app sends now, and their answers.
        /// </summary>
        com.evderio.logistics.mobile.model.HandlerData PassedData { get; }
        /// <summary>
        /// The app's web pages.
        /// </summary>
        ApplicationResource PersistentResource { get; }
        /// <summary>
        /// The connection the app's requests go over, and the parameters of the next request.
        /// </summary>
        ConnType ConnectionType { get; }
        RequestContext Context { get; }
        /// <summary>
        /// Posts work to the main thread; dialogs are presented from the view controller; the
        /// HTTP state's handler.
        /// </summary>
        System.Threading.SynchronizationContext UISynchronizationContext { get; }
        UIKit.UIViewController UIViewController { get; }
        DataHandler dataHandler { get; }
        void runOnMainUIThread(com.almevan.compatibility.slf4j.Runnable runnable);
	}
}
