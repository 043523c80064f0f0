namespace com.almevan.mobile.data
{
	using System;

	/// <summary>
	/// The list rows of the menu and manifest screens.
	/// </summary>
	public class BaseHandler
	{
		/// <summary>
		/// A menu row: its text and the menu ID the menu screen switches on.
		/// </summary>
		public class DrvMenuItem : EcListItem
		{
			public DrvMenuItem (String itemText, int menuID) : base (itemText, menuID, null) {
			}

			public String ItemText {
				get { return text[0]; }
				set { text[0] = value; }
			}

			public int MenuID {
				get { return intData; }
			}
		}
	}
}
