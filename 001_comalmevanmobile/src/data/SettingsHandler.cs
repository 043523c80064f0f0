using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
	public class SettingsHandler : DataHandler
	{
		/// <summary>
		/// The display strings double as the stored setting values, so renaming one changes what
		/// saved settings match.
		/// </summary>
		public const string NAV_APP_GOOGLE = "Google";
		public const string NAV_APP_WAZE = "Waze";
		public const string SCAN_APP_ZXING = "ZXing";
		public const string SCAN_APP_ZXING_AVCAPTUREENGINE = "ZXing for LiDAR devices";
		public const string SCAN_APP_EVSANIX = "Evsanix";
		public const string THEME_DEFAULT = "Default";
		public const string THEME_DARK = "Dark";
		public const string THEME_LIGHT = "Light";
		public const string MENU_DETAILS = "Show detail lines";
		public const string MENU_TERSE = "Terse format";

		public IChoiceBox cbNavApp;
		public IChoiceBox cbScanApp;
		/// <summary>
		/// The scan app chosen on entry, kept so a change can be detected.
		/// </summary>
		private string originalScanApp;
		public IChoiceBox cbTheme;
		public IChoiceBox cbMenuItemFormat;
	}
}
