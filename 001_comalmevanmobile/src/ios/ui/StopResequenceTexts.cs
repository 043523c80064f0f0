namespace com.almevan.mobile.ios.ui
{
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
