using Foundation;
using UIKit;

using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
	[Register ("AdHocMenuUI")]
	public class AdHocMenuUI : ListState
	{
		UINavigationBar _navBar;
		UITableView _tableView;

		protected override void initUI ()
		{
			base.initUI();
			initUI(_tableView, _navBar);
		}

		/// <summary>
		/// An ad hoc pickup and an ad hoc delivery.
		/// </summary>
		public override com.almevan.compatibility.java.Vector getListItems()
		{
			com.almevan.compatibility.java.Vector vItems = new com.almevan.compatibility.java.Vector();
			vItems.addElement(new EcAddHocMenu(com.almevan.mobile.data.MenuHandler.MENUITEM_AD_HOC_PICKUP, () => transitionToState(StateMachine.AD_HOC_PICKUP_STATE)));
			vItems.addElement(new EcAddHocMenu(com.almevan.mobile.data.MenuHandler.MENUITEM_AD_HOC_DELIVERY, () => transitionToState(StateMachine.AD_HOC_DELIVERY_STATE)));
			return vItems;
		}

		/// <summary>
		/// The screen's result is handed on at once: Cancel goes back to the menu.
		/// </summary>
		public override void setStateOutput(object output)
		{
			if (output == EcMessage.Cancel)
				transitionToState(StateMachine.MENU_STATE);
		}

		/// <summary>
		/// Left empty on purpose so the list is not shown.
		/// </summary>
		protected override void showUI(bool bSetVisible)
		{
			// Don't show list
		}

		/// <summary>
		/// Items must be EcAddHocMenu, or the cast throws.
		/// </summary>
		public override void listItemSelected(int index, object item)
		{
			((EcAddHocMenu)item).Handler();
		}

		protected override void backButtonPressed()
		{
			setStateOutput(EcMessage.Cancel);
		}

		[Outlet]
		UINavigationBar navBar
		{
			set { _navBar = value; }
		}

        [Outlet]
        UITableView tableView
        {
            set { _tableView = value; }
        }

		private void ReleaseDesignerOutlets ()
		{
			if (_navBar != null) {
				_navBar.Dispose ();
				_navBar = null;
			}
            if (_tableView != null)
            {
                _tableView.Dispose();
                _tableView = null;
            }
        }
    }

	/// <summary>
	/// A row of the ad hoc menu: its text and what choosing it does.
	/// </summary>
	public class EcAddHocMenu : com.almevan.mobile.data.EcListItem
	{
		public readonly System.Action Handler;

		public EcAddHocMenu(string text, System.Action handler) : base(text, 0, null)
		{
			Handler = handler;
		}
	}
}
