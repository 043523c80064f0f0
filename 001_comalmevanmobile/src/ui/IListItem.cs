using System;

namespace com.almevan.mobile.uicommon
{
	/// <summary>
	/// A row of a list screen: its text and whether it is checked.
	/// </summary>
	public interface IListItem
	{
		String getText();
		void setChecked(bool bChecked);
	}
}
