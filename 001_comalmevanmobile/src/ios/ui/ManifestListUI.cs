/*
 * Lists the driver's manifests in a table and lets the driver re-sort them or pick one.
 * ManifestListHandler owns the list; the table source reads it through getListItems, and the
 * handler's refresh listener redraws the table once a load ends. The sort control changes the
 * handler's sort order and redraws at once. A picked row's ID and the handler's view-only flag go
 * into ProvisionContext before the handler acts on the manifest.
 */
using Foundation;
using System;
using UIKit;

using com.almevan.mobile;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// Manifest list screen; selecting a row makes that manifest the current one, or opens the
	/// screen that creates one.
	/// </summary>
	[Register ("ManifestListUI")]
	public class ManifestListUI : ListState, ManifestListState
	{
		ManifestListHandler dataHandler = null;

		/// <summary>
		/// Builds the handler only on the first call and then reuses it. It also sets the base
		/// class's handler field, so base code and this screen share one instance.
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

			// The rows are the data handler's list, so its order is what the rows show.
			tableView.Source = new EcTableViewSource (tableView, this);

			createBackButton (ManifestListState.STATE_NAME);
		}

		public override void enterState (object stateInput)
		{
			base.enterState (stateInput);
			
			createDataHandler ();
			
			// The listener is registered before the load starts, so a load that ends at once still
			// reaches _loadData.
			dataHandler.registerStateRefreshListener (_loadData);
			dataHandler.loadListData ();
		}

		[Action ("setSortOrder:")]
		internal void setSortOrder(object sender, EventArgs args)
		{
			UISegmentedControl segCtrl = (UISegmentedControl)sender;
			// Segment 0 sorts by manifest ID, 1 by type, and any other index by stop ID. For
			// example, tapping segment 1 stores SORT_BY_MANIFEST_TYPE, sorts with the current
			// ascending flag, and redraws.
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

		public override com.almevan.compatibility.java.Vector getListItems()
		{
			return dataHandler.getListItems();
		}

		/// <summary>
		/// Shows the rows once the handler loaded them.
		/// </summary>
		private void _loadData()
		{
			reloadList (tableView);
		}

		public override void listItemSelected(int index, object item)
		{
			// Every row item is taken to be a DrvManifest, so the cast throws on any other type.
			BaseHandler.DrvManifest selectedManifest = (BaseHandler.DrvManifest)item;

			bool viewOnly = false;
			
			if (dataHandler.StateViewOnly == true) 
			{
				viewOnly = true;
			}
			
			// ProvisionContext keeps the chosen manifest and the view-only flag.
			ProvisionContext.LastViewManifest = selectedManifest.ManifestID;
			ProvisionContext.ViewManifestOnly = viewOnly;
			
			dataHandler.selectManifest (selectedManifest);
		}

		protected override void backButtonPressed()
		{
			// Back goes to this screen's own state name.
			setNextState (ManifestListState.STATE_NAME, false);
		}

		#region Outlets
		[Outlet]
		UITableView tableView { get; set; }

		[Outlet]
		UINavigationBar navBar { get; set; }

		/// <summary>
		/// Each outlet is disposed and then set to null, so a second call skips it.
		/// </summary>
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
