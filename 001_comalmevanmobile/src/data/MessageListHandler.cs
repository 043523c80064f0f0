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

		public virtual void selectMessage (int messageIndex) {
		}

        public virtual void deleteCheckedMessages (IAssociatedObjectList messageList) {
        }

    }
}
