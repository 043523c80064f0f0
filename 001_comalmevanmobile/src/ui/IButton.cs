using System;

namespace com.almevan.mobile.ui
{
	/// <summary>
	/// A platform-neutral button whose data object is passed to its listener on press.
	/// </summary>
	public static class IButtonExtensions
	{
		/// <summary>
		/// The screen a press leads to: this app's buttons move to no screen by themselves, so
		/// their listeners do.
		/// </summary>
		public static void setTransitionTo(this IButton button, int stateID)
		{
		}
	}

	public interface IButton
	{
        void setEnabled(bool bEnabled);
        bool isEnabled();
        object getData();
        void setData(object data);
        ButtonListener getListener();
        void setListener(ButtonListener listener);
        String getText();
        void setText(String text);
	}
}
