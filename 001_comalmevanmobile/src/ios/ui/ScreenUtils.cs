using System;

using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// The app as the portal design's screens name it.
	/// </summary>
	public interface PortalApp
	{
	}

	/// <summary>
	/// Screen helpers of the portal design.
	/// </summary>
	public static class ScreenUtils
	{
		/// <summary>
		/// Asks Yes or No; Yes runs the action.
		/// </summary>
		public static void confirmAction (PortalApp context, PortalApp listener, string title, string message, EventHandler action)
		{
			ApplicationData.app.showDialog (ApplicationData.DIALOG_SAVE_CHANGES, title, message,
			                                new ButtonSpec (ButtonSpec.YES, data => action (listener, EventArgs.Empty)), new ButtonSpec (ButtonSpec.NO));
		}
	}

	/// <summary>
	/// The texts of the stop resequence screen.
	/// </summary>
	public static class S
	{
		public const string Save = "Save";
		public const string Cancel = "Cancel";
		public const string Ask1 = "Send the new order of the stops?";
		public const string Ask2 = "Leave the stops in their old order?";
	}
}
