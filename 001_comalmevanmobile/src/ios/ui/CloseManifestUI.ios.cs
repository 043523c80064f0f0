/*
 * Collects the time the truck went out and its end mileage, then closes the manifest through the
 * server. Tapping the out-time field opens an action sheet with a date picker limited to the next
 * day. The picker's ValueChanged handler, the sheet's buttons and the opening code keep
 * outDateTime and the field's text in step. Enter checks the mileage and packs the times and
 * mileage into a request map. It then stores two of the map's values on the shared application
 * data and starts the close-manifest request, whose reply goes to the manifest list state.
 */
using com.almevan.mobile.data;
using com.almevan.mobile.dataHandler;
using com.evderio.logistics.mobile.model;
using Foundation;
using System;
using System.Collections.Generic;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
	[Register ("CloseManifestUI")]
	public class CloseManifestUI : NavBarState
	{
		[Outlet]
		private UINavigationBar navBar { get; set; }

		[Outlet]
		private UIScrollView scrollView { get; set; }

		[Outlet]
		private UITextField tfOutDateTime { get; set; }

		[Outlet]
		private UITextField tfMileage { get; set; }

		[Outlet]
		private UIButton btnEnter { get; set; }

		/// <summary>
		/// This is the chosen out time. It is null until the field is first tapped; after that, the
		/// tap code, the picker and Clear each set it.
		/// </summary>
		com.almevan.compatibility.java.Date outDateTime;

		UIDatePicker outDatePicker;

        protected override void initUI ()
		{
			initUI (navBar);
			btnEnter.TouchUpInside += (sender, e) => {
				processCloseManifest ();
			};

            tfOutDateTime.EditingDidBegin += (sender, e) => 
			{
				UIAlertController actionSheetAlert = UIAlertController.Create ("Select Out Date Time", "", UIAlertControllerStyle.ActionSheet);

				// A new picker is built on each tap, so an earlier choice is not kept. The picker
				// starts at the current moment.
				outDatePicker = new UIDatePicker ();
				outDatePicker.MinimumDate = new NSDate ();
				// The allowed range runs from the moment of tapping to the same moment one day
				// later.
				outDatePicker.MaximumDate = (NSDate)((DateTime)outDatePicker.MinimumDate).AddDays (1);
				outDatePicker.ValueChanged += OnDateChanged;
				actionSheetAlert.Add (outDatePicker);

				UIAlertAction nowAction = UIAlertAction.Create ("Set", UIAlertActionStyle.Default, new Action<UIAlertAction>
				(x => {
					// Set only copies the picker value into the text; outDateTime was already
					// updated by OnDateChanged or by the lines that follow the presentation.
					DateTime outLocalTime = outDatePicker.Date.ToDateTime ();
					tfOutDateTime.Text =
							outLocalTime.ToString (System.Globalization.CultureInfo.InstalledUICulture.DateTimeFormat.ShortDatePattern)+ " " +
							outLocalTime.ToString (System.Globalization.CultureInfo.InstalledUICulture.DateTimeFormat.ShortTimePattern);
					actionSheetAlert.DismissViewController (true, null);
					tfMileage.BecomeFirstResponder ();
				}));
				actionSheetAlert.AddAction (nowAction);

				UIAlertAction cancelAction = UIAlertAction.Create ("Clear", UIAlertActionStyle.Cancel, new Action<UIAlertAction>
				(x => {
						// Clear empties the field but still sets outDateTime to the moment of
						// clearing, and that value is what gets sent.
						outDateTime = new com.almevan.compatibility.java.Date ();
						tfOutDateTime.Text = "";
						tfOutDateTime.BecomeFirstResponder ();
						actionSheetAlert.DismissViewController (true, null);
				}));
				actionSheetAlert.AddAction (cancelAction);

				this.PresentViewController (actionSheetAlert, true, null);

				// These lines run right after the sheet is presented, so the field and outDateTime
				// hold the picker's starting value even if the driver never moves it.
				NSDate outModeTime = outDatePicker.Date;
				// Seconds since 1970 times 1000 gives the milliseconds the Date takes; for
				// example, 1.5 seconds becomes 1500.
				outDateTime = new com.almevan.compatibility.java.Date ((long)(outModeTime.SecondsSince1970 * 1000));
				DateTime outModeDateTime = outModeTime.ToDateTime ();
				tfOutDateTime.Text = 
					 outModeDateTime.ToString (System.Globalization.CultureInfo.InstalledUICulture.DateTimeFormat.ShortDatePattern)+ " " +
					 outModeDateTime.ToString (System.Globalization.CultureInfo.InstalledUICulture.DateTimeFormat.ShortTimePattern);
			};
		}

        protected override void showUI (bool bSetVisible)
		{
            tfOutDateTime.Hidden = !bSetVisible;
            tfMileage.Hidden = !bSetVisible;
            btnEnter.Hidden = !bSetVisible;
		}

        protected override void backButtonPressed ()
		{
			// Back returns to the stop detail screen with the state object that ChooseStopDetail
			// builds.
			NSDictionary stateObject = ChooseStopDetail.GetEnterStateObject (1, 3);
			transitionToNewState (ZENRIVEXActionController.FD_VIEW_CHOOSE_STOP_DETAIL, stateObject);
		}

		private void ReleaseDesignerOutlets ()
		{
			if (navBar != null) {
				navBar.Dispose ();
				navBar = null;
			}

			if (scrollView != null) {
				scrollView.Dispose ();
				scrollView = null;
			}

			if (tfOutDateTime != null) {
				tfOutDateTime.Dispose ();
				tfOutDateTime = null;
			}

			if (tfMileage != null) {
				tfMileage.Dispose ();
				tfMileage = null;
			}

			if (btnEnter != null) {
				btnEnter.Dispose ();
				btnEnter = null;
			}
		}

		void OnDateChanged (object sender, EventArgs e)
		{
			NSDate outModeTime = ((UIDatePicker)sender).Date;
			// Every picker change refreshes both outDateTime and the shown text, using the
			// installed UI culture's short date and short time patterns.
			outDateTime = new com.almevan.compatibility.java.Date ((long)(outModeTime.SecondsSince1970 * 1000));
			DateTime outModeDateTime = outModeTime.ToDateTime ();
			tfOutDateTime.Text = 
				 outModeDateTime.ToString (System.Globalization.CultureInfo.InstalledUICulture.DateTimeFormat.ShortDatePattern)+ " " +
				 outModeDateTime.ToString (System.Globalization.CultureInfo.InstalledUICulture.DateTimeFormat.ShortTimePattern);
		}

		public void processCloseManifest ()
		{

			if (string.IsNullOrEmpty (tfMileage.Text)) {
				systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", "Mileage number not entered.", "");
				return;
			}
			int result = 0;
			// Only whole numbers pass; "120.5" or "1,200" brings up the format error.
			bool success = int.TryParse (tfMileage.Text, out result);
			if (success == false) {
				systemMessageBox.showOkDialog (this, SystemMessageTypes.ERROR, "Operations Error", "Mileage number not entered in correct format.", "");
				return;
			}

            CloseTruckData ctd = new CloseTruckData ();
            ctd.checkInTime = new com.almevan.compatibility.java.Date ();
            // The value is formatted to one decimal and parsed back: "120" becomes "120.0", which
            // is 120 as a double and is sent as "120".
            ctd.mileageFactor = Convert.ToDouble (string.Format ("{0:0.0}", Convert.ToDouble (tfMileage.Text)));
            ctd.signature = "";
            // Lineup time is the picker value. checkInTime is the moment of submitting.
            // No out time given means now, as Clear takes it.
            ctd.lineupTime = outDateTime ?? new com.almevan.compatibility.java.Date ();

            Dictionary<String, String> requestMap = new Dictionary<String, string> ();
            requestMap.Add (CloseManifestHandler.CHECK_IN_TIME, DateConverter.convertDateToMsecs (ctd.checkInTime).ToString ());
            requestMap.Add (CloseManifestHandler.MILEAGE_FACT, ctd.mileageFactor.ToString ());
            requestMap.Add (CloseManifestHandler.LINEUP_TIME, DateConverter.convertDateToMsecs (ctd.lineupTime).ToString ());
            requestMap.Add (CloseManifestHandler.SIGNATURE, ctd.signature.ToString ());

            processCloseManifest (requestMap);
        }

		/// <summary>
		/// The out date and time and the end mileage go to the server; once it closed the
		/// manifest, the manifest list shows the driver's remaining manifests.
		/// </summary>
		void processCloseManifest (Dictionary<String, String> requestMap)
		{
			ApplicationData appData = app.getData ();
			appData.ManifestOutServiceDateTime = requestMap [CloseManifestHandler.LINEUP_TIME];
			appData.ManifestEndMileage = requestMap [CloseManifestHandler.MILEAGE_FACT];
			// The server's reply is routed to the manifest list state, with no extra data passed.
			app.startHttp (HttpHandler.MODE_CLOSE_MANIFEST, (com.almevan.mobile.ui.IUI)app.getState (StateMachine.LIST_MANIFESTS_STATE), null);
		}
    }
}
