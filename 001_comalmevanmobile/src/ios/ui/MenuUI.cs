using Foundation;
using System;
using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// Main menu state; it also takes scanned barcodes through a hidden text field that holds
	/// keyboard focus.
	/// </summary>
	[Register ("MenuUI")]
	public class MenuUI : ListState, MenuState, StopListState
	{
		MenuHandler dataHandler = null;
		UITextField scanField = null;

		public override void enterState(object stateInput)
		{
			base.enterState (stateInput);
			
			// Menu setup runs only when this instance is acting as the main menu state.
			if (StateName == MenuState.STATE_NAME)
			{
				createDataHandler();
				
				// Refresh stays disabled while the menu list loads.
				navBar.Items[0].RightBarButtonItem.Enabled = false;
				dataHandler.useTabs = false;
				
				dataHandler.setMenu(MenuState.iMainMenu);
				// The menu entered with a stop's index selects that stop.
				if (stateInput is int)
					app.getData().setSelectedStop((int)stateInput);
				
				dataHandler.registerStateRefreshListener(_loadData);
				dataHandler.loadListData(); 
			}
		}

		protected override void createDataHandler()
		{
			if (dataHandler == null)
			{
				dataHandler = new MenuHandler(this);
			}

			this.handler = dataHandler;
		}

		protected override void initUI()
		{
			createDataHandler();
			initUI(navBar);

			ViewWrapper.ApplyStyle(navBar, StyleHandler.STYLE_UI_TITLE);
			navBar.Items[0].Title = AppConstants.TITLE_MAIN_MENU;

			tableView.AllowsSelection = true;
			tableView.UserInteractionEnabled = true;
			tableView.Source = new EcTableViewSource(tableView, this);
			tableView.AccessibilityIdentifier = "menu.tableview";

			navBar.Items[0].RightBarButtonItem = new UIBarButtonItem(
				UIBarButtonSystemItem.Refresh, (sender, args) =>
				{
					// Zeroing LastSyncTime makes the next load treat the data as never synced,
					// forcing a full refresh.
					dataHandler.LastSyncTime = 0L;
					navBar.Items[0].RightBarButtonItem.Enabled = false;
					dataHandler.LoadData();
				});
			// Set the accessibility identifier for the refresh button
			if (navBar.Items[0].RightBarButtonItem != null)
			{
				navBar.Items[0].RightBarButtonItem.AccessibilityIdentifier = "menu.refresh.button";
			}

			// The hidden field keeps first-responder status so keyboard-style scanner input
			// arrives here instead of being lost.
			scanField = new UITextField();
			scanField.KeyboardType = UIKeyboardType.Default;
			scanField.Hidden = true;
			Add(scanField);
			
			// Set the accessibility identifier for the scan field
			scanField.AccessibilityIdentifier = "menu.scan.field";
			
			// Set the accessibility label and traits in a way that won't render visible text
			// We'll use a subtle hack - by setting it to a label but making it invisible
			scanField.BackgroundColor = UIColor.Clear;
			// A single space keeps the field non-empty so voice navigation can find it; clear
			// colour and a 1-point font hide it.
			scanField.Text = " "; // Add a space as visible text to enable voice navigation
			scanField.TextColor = UIColor.Clear; // Make the text invisible
			scanField.Font = UIFont.FromName(PlatformConstants.FONT_FAMILY_REGULAR, 1); // Minimal font size
			
			// This hack makes the text field accessible to voice navigation while remaining invisible
			scanField.AccessibilityTraits = UIAccessibilityTrait.StaticText;
			scanField.AccessibilityLabel = "Menu Scan Field";
			
			scanField.Started += new EventHandler(BarcodeStarted);
			scanField.Ended += new EventHandler(BarcodeEnded);
			scanField.Enabled = true;
			scanField.BecomeFirstResponder ();
		}

		/// <summary>
		/// Barcode text goes straight to the menu handler for decoding.
		/// </summary>
		public override void onReadBarcode(string barcodeData) {
			dataHandler.onDecodeBarcode(barcodeData);
		}

		protected override void showUI(bool bSetVisible)
		{
		}

		public override com.almevan.compatibility.java.Vector getListItems()
		{
			return dataHandler.getMenuItems();
		}

		public override UITableViewCellAccessory getCellAccessory(int row, object item)
		{
			return UITableViewCellAccessory.DisclosureIndicator;
		}

		/// <summary>
		/// Shows the menu's rows again once the handler loaded them.
		/// </summary>
		private void _loadData()
		{
			reloadList(tableView);
			navBar.Items[0].RightBarButtonItem.Enabled = true;
		}

		public void setDestinationScreenName(string screenName)
		{
			setBackScreenName(screenName);
		}

		/// <summary>
		/// Goes to the state of the row's menu ID; the state names below tell whether the row
		/// leaves the menu. ItemText is only a starting value and is always overwritten.
		/// </summary>
		public override void listItemSelected(int index, object item)
		{
			BaseHandler.DrvMenuItem selectedItem = (BaseHandler.DrvMenuItem)item;

			// Acknowledging the stop queues its acknowledgement; the menu stays, showing what the
			// stop allows now.
			if (selectedItem.MenuID == MenuHandler.MENU_ACK_STOP)
			{
				app.getData ().processAckStop ();
				dataHandler.loadListData ();
				return;
			}

			string uiState = selectedItem.ItemText;

			switch (selectedItem.MenuID)
			{
				case MenuHandler.MENU_MANIFESTS: 
					uiState = ManifestListState.STATE_NAME;
					break;
				case MenuHandler.MENU_MESSAGES:
					uiState = MessageListState.STATE_NAME;
					break;
				case MenuHandler.MENU_RUNMAP:
					uiState = RunMapState.STATE_NAME;
					break;
				case MenuHandler.MENU_HISTORY:
					uiState = HistoryListState.STATE_NAME;
					break;
				case MenuHandler.MENU_PENDING:
					uiState = PendingListState.STATE_NAME;
					break;
				case MenuHandler.MENU_SETTINGS:
					uiState = SettingsState.STATE_NAME;
					break;
				case MenuHandler.MENU_EXIT:
					uiState = MenuHandler.MENU_EXIT_STATE;
					break;
				default:
					uiState = MenuState.STATE_NAME;
					break;
			}

			// Leaving the menu first goes back before moving to the new state; choosing the menu
			// itself skips that step.
			if (uiState != StateName)
				this.OnBackPressed ();

			// A row's menu ID is the state it leads to and its data that state's input; a request
			// row starts its request here. A state whose screen has not joined the state table yet
			// leaves the menu as it is.
			if (selectedItem.MenuID == StateMachine.HTTP_STATE)
				app.startHttp ((int)selectedItem.objData, this, null);
			else if (app.getState (selectedItem.MenuID) != null)
				app.transitionState (this, selectedItem.MenuID, selectedItem.objData);
		}

		/// <summary>
		/// A request's answer shows above the menu's title.
		/// </summary>
		public override void setMessage(string message)
		{
			InvokeOnMainThread (() => navBar.Items[0].Prompt = message);
		}

		/// <summary>
		/// Alerting dispatch from the menu tells it all the manifest's jobs are ready to leave.
		/// </summary>
		public com.almevan.compatibility.java.Vector getReadyToLeaveList()
		{
			com.almevan.compatibility.java.Vector vJobIDs = new com.almevan.compatibility.java.Vector ();
			foreach (JobInfo job in app.getData ().vJobInfo)
				vJobIDs.addElement (job.JobID);
			return vJobIDs;
		}

		protected override void backButtonPressed()
		{
			dataHandler.onBackKeyPressed();
		}

		/// <summary>
		/// Left empty on purpose so a hidden keyboard does not send the menu back to the login tab.
		/// </summary>
		protected override void KeyboardDidHideNotification (NSNotification notification)
		{
			//do nothing... we don't want to switch back to the login tab when keyboard hides on menu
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
