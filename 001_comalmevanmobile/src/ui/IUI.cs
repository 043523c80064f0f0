using System;

namespace com.almevan.mobile.ui
{
	/// <summary>
	/// A screen as its handler sees it. A screen that shows a message line overrides setMessage;
	/// others ignore the message.
	/// </summary>
	public interface IUI
	{
		void setMessage(String message)
		{
		}
	}
}
