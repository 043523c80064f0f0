using Foundation;
using System;
using UIKit;

using com.almevan.mobile;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// Manifest list screen; selecting a row opens the manifest detail state, in view-only mode
	/// when the handler says so.
	/// </summary>
	[Register ("ManifestListUI")]
	public class ManifestListUI : ListState
	{
		ManifestListHandler dataHandler = null;

		/// <summary>
		/// Creates the handler once and reuses it on later calls, so initUI and enterState share
		/// one instance; the base class sees it through handler.
		/// </summary>
		protected override void createDataHandler()
		{
			if (dataHandler == null)
			{
				dataHandler = new ManifestListHandler(this);
			}

			handler = dataHandler;
		}

		protected override void initUI()
		{
			base.initUI();

			createDataHandler ();

			navBar.Items[0].Title = AppConstants.TITLE_MANIFEST_LIST;

			// The data handler doubles as the table source, so its list order is what the rows
			// show.
			tableView.Source = dataHandler;

			createBackButton (ManifestListState.STATE_NAME);
		}

		/// <summary>
		/// createDataHandler runs again here because enterState may be reached before initUI has
		/// built the handler.
		/// </summary>
		public override void enterState (object stateInput)
		{
			base.enterState (stateInput);
			
			createDataHandler ();
			
			dataHandler.registerStateRefreshListener (_loadData);
			dataHandler.loadListData ();
		}

		/// <summary>
		/// Segment 0 sorts by manifest ID, 1 by manifest type, and any other index by stop ID. The
		/// current ascending flag is kept.
		/// </summary>
		internal void setSortOrder(object sender, EventArgs args)
		{
			UISegmentedControl segCtrl = (UISegmentedControl)sender;
			int selectedSegment = (int)segCtrl.SelectedSegment;

			switch (selectedSegment)
			{
			case 0:
				dataHandler.dataSortOrder = ManifestListHandler.SORT_BY_MANIFEST_ID;
				dataHandler.sortBy (dataHandler.dataSortOrder, dataHandler.sortOrderAscending);
				tableView.ReloadData ();
				break;
			case 1:
				dataHandler.dataSortOrder = ManifestListHandler.SORT_BY_MANIFEST_TYPE;
				dataHandler.sortBy (dataHandler.dataSortOrder, dataHandler.sortOrderAscending);
				tableView.ReloadData ();
				break;
			default:
				dataHandler.dataSortOrder = ManifestListHandler.SORT_BY_STOP_ID;
				dataHandler.sortBy (dataHandler.dataSortOrder, dataHandler.sortOrderAscending);
				tableView.ReloadData ();
				break;
			}
		}
	
		protected override void showUI(bool bSetVisible)
		{
		}

		public override void listItemSelected(int index, object item)
		{
			BaseHandler.DrvManifest selectedManifest = (BaseHandler.DrvManifest)item;

			bool viewOnly = false;
			
			if (dataHandler.StateViewOnly == true) 
			{
				viewOnly = true;
			}
			
			// The detail state reads the chosen manifest and view-only flag from ProvisionContext,
			// so both must be set before the state change.
			ProvisionContext.LastViewManifest = selectedManifest.ManifestID;
			ProvisionContext.ViewManifestOnly = viewOnly;
			
			setNextState (ManifestDetailState.STATE_NAME, true);
		}

		protected override void backButtonPressed()
		{
			setNextState (ManifestListState.STATE_NAME, false);
		}

		#region Outlets
		[Outlet]
		UITableView tableView { get; set; }

		[Outlet]
		UINavigationBar navBar { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (tableView != null) {
				tableView.Dispose ();
				tableView = null;
			}

			if (navBar != null) {
				navBar.Dispose ();
				navBar = null;
			}
		}
		#endregion
	}
}
