using System;

namespace com.almevan.mobile.ui
{
	/// <summary>
	/// A platform-neutral button whose data object is passed to its listener on press.
	/// </summary>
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
