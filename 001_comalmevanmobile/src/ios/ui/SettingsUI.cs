/*
 * A settings screen. initUI wires Save and Cancel, fills the language box with two entries and the
 * server box with three URLs, and selects the saved choices. showUI hands four more choice boxes
 * to a SettingsHandler, which loads their values. Every box reports its OK/Cancel result through
 * cbItemSelected. Save stores the server and language indexes in ApplicationData, lets the handler
 * save the rest, and then switches to SettingsState. Cancel switches state without saving.
 */
using System;

using UIKit;
using Foundation;
using CoreGraphics;

using com.almevan.mobile.ui;
using com.almevan.mobile.data;
using com.almevan.mobile.Views;

namespace com.almevan.mobile.ios.ui {
	[Register("SettingsUI")]
	public class SettingsUI: NavBarState {

		private SettingsHandler dataHandler;
		private UIButton btnCancel;
		private UIButton btnSave;

		protected override void createDataHandler() {
			// showUI and btnSaveClicked use this handler, so it has to exist before they run.
			dataHandler = new SettingsHandler(this);
		}

		protected override void initUI() {
			ApplicationData appData = ApplicationData.sharedApplicationData();


			// Navigation bar logo
			UITitleView titleView = GuiToolkit.CreateLogoImageView(View, GuiToolkit.TNT_APP, navBar, Resource.id.navbar_proximio_logo, GuiToolkit.CUSTOMER_LOGO_WIDTH_NORMAL);
			navBar.TopItem.TitleView = titleView;

			// save button
			btnSave = (UIButton)GuiToolkit.findViewID(View, Resource.id.btn_save);
			btnSave.TouchUpInside += btnSaveClicked;

			// cancel button
			btnCancel = (UIButton)GuiToolkit.findViewID(View, Resource.id.btn_cancel);
			btnCancel.TouchUpInside += btnCancelClicked;


			EcChoiceBox cbSettingLanguage = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_language_setting_val);
			EcChoiceBox cbSettingServer = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_server_setting_val);

			// The saved languageChoice is used as an index into this order, and Save writes the
			// index back. Reordering these entries would change what a saved choice means.
			cbSettingLanguage.insert(0, appData.LANGUAGE_ENG, appData.LANGUAGE_ENG);
			cbSettingLanguage.insert(1, appData.LANGUAGE_SPA, appData.LANGUAGE_SPA);
			cbSettingLanguage.popupTitle = GuiToolkit.getText(View, Resource.id.dlg_select_language_setting);
			cbSettingLanguage.btnOneText = GuiToolkit.getText(View, Resource.id.btn_ok);
			cbSettingLanguage.btnTwoText = GuiToolkit.getText(View, Resource.id.btn_cancel);
			cbSettingLanguage.setSelectedIndex(appData.languageChoice);
			cbSettingLanguage.itemSelectedDelegate = cbItemSelected;

            // Indexes 0, 1 and 2 stand for the main, alternative and testing server, matching the
            // index that setServerChoice stores.
            cbSettingServer.insert(0, appData.getRealTimeServerURL(), appData.getRealTimeServerURL());
            cbSettingServer.insert(1, appData.getRealTimeAlternativeServerURL(), appData.getRealTimeAlternativeServerURL());
            cbSettingServer.insert(2, appData.getRealTimeTestingServerURL(), appData.getRealTimeTestingServerURL());
			cbSettingServer.popupTitle = GuiToolkit.getText(View, Resource.id.dlg_select_server_setting);
			cbSettingServer.btnOneText = GuiToolkit.getText(View, Resource.id.btn_ok);
			cbSettingServer.btnTwoText = GuiToolkit.getText(View, Resource.id.btn_cancel);
            cbSettingServer.setSelectedIndex(appData.getServerChoice());
			cbSettingServer.itemSelectedDelegate = cbItemSelected;
		}

		/// <summary>
		/// On each entry the screen's handler gets the boxes of the navigation app, scanner app,
		/// theme and menu format, and fills them with the saved choices.
		/// </summary>
		protected override void showUI(bool bSetVisible) {
			dataHandler.cbNavApp = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_navigation_app_setting_val);
			dataHandler.cbScanApp = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_scanner_app_setting_val);
			dataHandler.cbTheme = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_theme_setting_val);
			dataHandler.cbMenuItemFormat = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_menu_item_format_setting_val);
			// Each of the four handler boxes is cast back to EcChoiceBox so it gets the same
			// button titles and delegate as the two boxes set in initUI.
			foreach (EcChoiceBox cb in new EcChoiceBox[] { (EcChoiceBox)dataHandler.cbNavApp, (EcChoiceBox)dataHandler.cbScanApp, (EcChoiceBox)dataHandler.cbTheme, (EcChoiceBox)dataHandler.cbMenuItemFormat })
			{
				cb.btnOneText = GuiToolkit.getText(View, Resource.id.btn_ok);
				cb.btnTwoText = GuiToolkit.getText(View, Resource.id.btn_cancel);
				cb.itemSelectedDelegate = cbItemSelected;
			}
			dataHandler.loadSettings();
		}

		protected override void backButtonPressed() {
			goBack();
		}

		[Outlet]
		UINavigationBar navBar { get; set; }

		[Outlet]
		UIScrollView scrollView { get; set; }

		void ReleaseDesignerOutlets() {
		}

		void cbItemSelected(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
		{
			// On OK with row 2, the highlight and then the committed index both become 2. On
			// Cancel, selectedIndex arrives as NONE and the highlight is left alone.
			if(selectedIndex != ComboBox.NONE)
				ecChoiceBox.highlightedIndex = selectedIndex;
			
			if(buttonIndex == ComboBox.OK)
				ecChoiceBox.selectedIndex = ecChoiceBox.highlightedIndex;

			// Re-applying the committed index puts back the text of the row that was chosen before
			// the cancelled scroll.
			if(buttonIndex == ComboBox.CANCEL)
				ecChoiceBox.setSelectedIndex(ecChoiceBox.selectedIndex);
		}

		void btnSaveClicked(Object sender, EventArgs e)
		{
			ApplicationData appData = ApplicationData.sharedApplicationData();
			try
			{
				EcChoiceBox cbSettingServer = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_server_setting_val);
				// The committed selectedIndex is saved, not a row that was only highlighted.
				ApplicationData.setServerChoice(cbSettingServer.selectedIndex);
				EcChoiceBox cbSettingLanguage = (EcChoiceBox)GuiToolkit.findViewID(View, Resource.id.lbl_language_setting_val);
				ApplicationData.setLanguageChoice(cbSettingLanguage.selectedIndex);
				dataHandler.saveSettings(this);
				// The state changes only if every save step succeeded. On an exception the screen
				// stays open, the error is logged and the error list is dumped.
				changeState(new SettingsState(this));
			}
			catch (Exception err)
			{
				appData.appLogFile.logError("SettingsUI:btnSaveClicked", err);
				ErrorReportingState.dumpErrorListToFile();
			}
		}

		void btnCancelClicked(Object sender, EventArgs e)
		{
			// Leaves without saving; the choice boxes' values are not written anywhere.
			changeState(new SettingsState(this));
		}
	}
}
