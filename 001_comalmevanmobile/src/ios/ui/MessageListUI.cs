/*
 * Lists the driver's messages from MessageListHandler. On each entry it loads the handler's list,
 * then starts a poll for new messages. The poll callback reloads the handler and the table on the
 * main thread. Picking a row records it as ProvisionContext.LastMessage. The new-message row goes
 * to the handler, and every other row opens the detail screen.
 */
using Foundation;
using System;
using UIKit;

using com.almevan.mobile;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	[Register ("MessageListUI")]
	public class MessageListUI : ListState, MessageListState
	{
		MessageListHandler dataHandler = null;

		/// <summary>
		/// Builds the handler only once and shares it with the base class through the handler
		/// field.
		/// </summary>
		protected override void createDataHandler()
		{
			if (dataHandler == null)
			{
				dataHandler = new MessageListHandler(this);
			}

			handler = dataHandler;
		}

		protected override void initUI()
		{
			base.initUI();

			createDataHandler ();
			
			navBar.Items[0].Title = AppConstants.TITLE_MESSAGE_LIST;

			tableView.ReloadData ();
			tableView.Source = new EcTableViewSource (tableView, this);

			createBackButton (MessageListState.STATE_NAME);
		}

		public override void enterState (object stateInput)
		{
			base.enterState (stateInput);
			
			createDataHandler ();
			
			// The listener is registered before the load, so the first load also redraws the
			// table.
			dataHandler.registerStateRefreshListener (_loadData);
			dataHandler.loadListData ();
			// The list shows the texts of the last poll, then those of a poll made now.
			pollMessages (this, EventArgs.Empty);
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

		/// <summary>
		/// The list already opens on the newest texts.
		/// </summary>
		public void setJumpToNewMessage()
		{
		}
		
		protected override void showUI(bool bSetVisible)
		{
		}

		public override void listItemSelected(int index, object item)
		{
			MessageHandler.DrvMessage selectedMessage = (MessageHandler.DrvMessage)item;

			ProvisionContext.LastMessage = selectedMessage;
			// The new-message row stops here, after LastMessage is set, so it never opens the
			// detail screen.
			if (selectedMessage.index == MessageListHandler.MESSAGE_INDEX_NEW)
			{
				dataHandler.selectMessage (selectedMessage.index);
				return;
			}
			
			setNextState (MessageDetailState.STATE_NAME, true);
		}

		internal void onMessagePollFinished(object sender, MessageHandler.MessagePollFinishedEventArgs e)
		{
			// The callback may arrive off the main thread. BeginInvokeOnMainThread queues the
			// reload without waiting: the handler reloads, then the table redraws.
			BeginInvokeOnMainThread (() => {
				dataHandler.LoadData();
				tableView.ReloadData();
			});
		}

		internal void pollMessages(object sender, EventArgs args)
		{
			// Passes onMessagePollFinished as the callback for when the poll ends.
			ProvisionContext.Handlers.PollForNewMessages(onMessagePollFinished);
		}
		
		protected override void backButtonPressed()
		{
			// Back goes to this screen's own state name.
			setNextState (MessageListState.STATE_NAME, false);
		}

		#region Outlets
		[Outlet]
		UINavigationBar navBar { get; set; }

		[Outlet]
		UITableView tableView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (navBar != null) {
				navBar.Dispose ();
				navBar = null;
			}

			if (tableView != null) {
				tableView.Dispose ();
				tableView = null;
			}
		}
		#endregion
	}
}
