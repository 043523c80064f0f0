namespace com.almevan.mobile.ui
{
	/// <summary>
	/// Callback for a button press; data is the object the button carries.
	/// </summary>
	public delegate void ButtonListener(object data);

	public static class ButtonListenerExtensions
	{
		extension(ButtonListener)
		{
			/// <summary>
			/// A press that leads to no other screen.
			/// </summary>
			public static int TRANSITION_NONE => -1;
		}

		/// <summary>
		/// The dialog's ID does not reach the listener; it gets the button's data.
		/// </summary>
		public static void onButtonPressed(this ButtonListener listener, int dialogID, object data)
		{
			listener(data);
		}

		/// <summary>
		/// A tapped button hands its data on; the sender and its tag do not reach the listener.
		/// </summary>
		public static void clicked(this ButtonListener listener, object sender, object data, int tag)
		{
			listener(data);
		}
	}
}
