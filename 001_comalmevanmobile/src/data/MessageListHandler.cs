namespace com.almevan.mobile.data
{
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	/// <summary>
	/// Summary description for MessageListHandler.
	/// </summary>
	public class MessageListHandler : DataHandler
	{
		/// <summary>
		/// Negative indexes are sentinels that never clash with a real message position.
		/// </summary>
		public const int MESSAGE_INDEX_POLL = -2;
		public const int MESSAGE_INDEX_NEW = -1;

		protected IUI ui;

		public MessageListHandler (IUI ui) {
			this.ui = ui;
			this.appData = app.getData();
		}

		/// <summary>
		/// The rows: one to write a new text, then the texts of the last poll.
		/// </summary>
		public void loadListData () {
			vListItems.removeAllElements();
			vListItems.addElement(new MessageHandler.DrvMessage(ApplicationData.SELECTION_NEW));
			string[] aMessages = appData.messageHandler.getMessages();
			for (int i = 0; aMessages != null && i < aMessages.Length; ++i)
				vListItems.addElement(new MessageHandler.DrvMessage(aMessages[i], i));
			if (stateRefreshListener != null)
				stateRefreshListener();
		}

		public void LoadData () {
			loadListData();
		}

		/// <summary>
		/// The row to write a new text opens the send screen.
		/// </summary>
		public virtual void selectMessage (int messageIndex) {
			if (messageIndex == MESSAGE_INDEX_NEW)
				app.transitionState(app.getCurrentState(), StateMachine.MESSAGE_SEND_STATE);
		}

        public virtual void deleteCheckedMessages (IAssociatedObjectList messageList) {
        }

    }
}
