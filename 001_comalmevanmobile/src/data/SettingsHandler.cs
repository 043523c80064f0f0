using System;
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

		protected IUI ui;

		public SettingsHandler(IUI ui)
		{
			this.ui = ui;
			this.appData = app.getData();
		}

		/// <summary>
		/// Fills the boxes with their choices, each showing the one saved, or the first.
		/// </summary>
		public void loadSettings()
		{
			fill(cbNavApp, new String[] { NAV_APP_GOOGLE, NAV_APP_WAZE }, appData.UserPrefNavigationApp);
			fill(cbScanApp, new String[] { SCAN_APP_ZXING, SCAN_APP_ZXING_AVCAPTUREENGINE, SCAN_APP_EVSANIX }, appData.UserPrefScannerApp);
			fill(cbTheme, new String[] { THEME_DEFAULT, THEME_DARK, THEME_LIGHT }, appData.UserPrefTheme);
			fill(cbMenuItemFormat, new String[] { MENU_DETAILS, MENU_TERSE }, appData.UserPrefMenuItemFormat);
			originalScanApp = cbScanApp.getSelectedString();
		}

		private void fill(IChoiceBox cb, String[] choices, String saved)
		{
			cb.deleteAll();
			foreach (String choice in choices)
				cb.append(choice, choice);
			cb.setSelectedIndex(Math.Max(0, Array.IndexOf(choices, saved)));
		}

		/// <summary>
		/// Keeps the choices in the user preferences. A change to the SDK scanner asks for its
		/// licence, which puts the box back to the scanner chosen before when it is refused.
		/// </summary>
		public void saveSettings(IState state)
		{
			appData.UserPrefNavigationApp = cbNavApp.getSelectedString();
			appData.UserPrefScannerApp = cbScanApp.getSelectedString();
			appData.UserPrefTheme = cbTheme.getSelectedString();
			appData.UserPrefMenuItemFormat = cbMenuItemFormat.getSelectedString();
			appData.saveUserPrefs();
			if (appData.UserPrefScannerApp != originalScanApp && appData.UserPrefScannerApp == SCAN_APP_EVSANIX)
			{
				int previous = 0;
				while (cbScanApp.getString(previous) != originalScanApp)
					++previous;
				appData.getEvsanixLicense(state, cbScanApp, previous);
			}
			originalScanApp = appData.UserPrefScannerApp;
		}
	}
}
