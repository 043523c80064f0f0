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

			/// <summary>
			/// A row whose state takes data as its input.
			/// </summary>
			public DrvMenuItem (String itemText, int menuID, Object data) : base (itemText, menuID, data) {
			}

			public String ItemText {
				get { return text[0]; }
				set { text[0] = value; }
			}

			public int MenuID {
				get { return intData; }
			}
		}

		/// <summary>
		/// A manifest row: the manifest record (ID, date, type, route and first stop ID,
		/// tab-separated), shown on one line.
		/// </summary>
		public class DrvManifest : EcListItem
		{
			public DrvManifest (String record) : base (record.Split ('\t'), 0, null) {
			}

			public String ManifestID {
				get { return text[0]; }
			}
		}
	}
}
