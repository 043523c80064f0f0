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
}
