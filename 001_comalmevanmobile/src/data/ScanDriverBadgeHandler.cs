/*
 * Handles a driver's badge scan. A scanned barcode sets the shared PHTRuntime.poBen.UserGUID,
 * which must parse as a GUID before a GET_ME session request is sent. enterState records the
 * current user in savedUserGUID and asks whether the virtual or QA account is intended.
 * onBackPressed puts the recorded user back. After a scan's session succeeds, a user different
 * from the recorded one is reported as a badge change.
 */
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;
using UIKit;

namespace com.almevan.mobile.data
{
	public class ScanDriverBadgeHandler : DataHandler
	{
		protected string savedUserGUID;

		public virtual void enterState()
		{
			savedUserGUID = com.almevan.mobile.data.PHTRuntime.poBen.UserGUID;
			showOverrideDialog();
		}

		public virtual void showOverrideDialog()
		{
			Action<object> listener = delegate(object data)
			{
				if (Equals(data, StatedDialog.YES))
				{
					// Yes keeps the current account, but a UserGUID that new Guid cannot parse
					// (null or malformed) is first replaced with the override GUID.
					try
					{
						Guid userGUID = new Guid(com.almevan.mobile.data.PHTRuntime.poBen.UserGUID);
					}
					catch (Exception)
					{
						com.almevan.mobile.data.PHTRuntime.poBen.UserGUID = PropertyHandler.getOverrideUserGUID();
					}
					badgeOK();
				}
				else if (Equals(data, StatedDialog.NO))
				{
					// No requests a session for the current UserGUID; the wait dialog stays up
					// until badgeOK hides it.
					runtime.showWaitDialog("Getting session...");
					new RESTTimer(runtime, new RESTRequest(RESTRequest.GET_ME, RESTRequest.TYPE_TEXT, new BaseCallback(runtime, delegate(string response) {
						badgeOK();
					}, new ActionInvoker(this.badgeOK))), 0);
				}
			};
            runtime.showYesNoDialog("Reroute", "You are currently scanned into a virtual or QA account.\nIs this intentional?", listener);
		}

		private void badgeOK()
		{
			runtime.hideWaitDialog();
			runtime.showCustomScreen("MENU");
		}

		public virtual void onReadBarcode(string barcodeData)
		{
			if (barcodeData != null)
			{
				var v = JavaHelpers.toVector(barcodeData.Split(new[] { '|' }));
				// Only a scan with exactly six '|'-separated parts sets the user. The driver
				// field's first character is removed (an empty field stays empty).
				if (v.Size() == 6)
				{
					com.almevan.mobile.data.PHTRuntime.poBen.UserGUID = ((string) v.ElementAt(PHTRuntime.DRIVER_ID_INDEX)).PadRight(1).Substring(1);
				}
				// A scan without exactly six parts leaves UserGUID unchanged, so this check then
				// tests the user who is already set.
				try
				{
					Guid userGUID = new Guid(com.almevan.mobile.data.PHTRuntime.poBen.UserGUID);
				}
				catch (Exception)
				{
					runtime.showOKDialog("ERROR", "Misscanned or unrecognized barcode!\nTry again or call support.", delegate(object data) {
						runtime.showCustomScreen("MENU");
						}, UIRuntime.TYPE_SLIDE_RIGHT);
					return;
				}
				runtime.showWaitDialog("Getting session...");
				new RESTTimer(runtime, new RESTRequest(RESTRequest.GET_ME, RESTRequest.TYPE_TEXT, new BaseCallback(runtime, delegate(string response) {
					runtime.showCustomScreen("HOT_DASHBOARD");
					runtime.hideWaitDialog();
					// Compares against the user recorded by enterState or save, so rescanning the
					// same badge shows no dialog.
					if (com.almevan.mobile.data.PHTRuntime.poBen.UserGUID.Equals(savedUserGUID) == false)
					{
						runtime.showOKDialog("Badge Changed", "Inline assignment modification was detected.\nSession updated.", null);
					}
					runtime.featureManager.hashUserGUID();
				}, new ActionInvoker(this.badgeOK))),0);
			}
		}

		public virtual void onBackPressed()
		{
			// Restores the user recorded by enterState or save, which undoes any UserGUID a scan
			// set.
			com.almevan.mobile.data.PHTRuntime.poBen.UserGUID = savedUserGUID;
		}

		protected IUI ui;

		public ScanDriverBadgeHandler(IApplication app, IUI ui, object config) : base(app)
		{
			this.ui = ui;
			this.runtime = new PHTRuntime();
		}

		/// <summary>
		/// The user before a badge is scanned, for the badge-changed check.
		/// </summary>
		public void save()
		{
			savedUserGUID = com.almevan.mobile.data.PHTRuntime.poBen.UserGUID;
		}

		/// <summary>
		/// The driver works in a live account, not in the override (virtual or QA) one.
		/// </summary>
		public bool isLiveInternal()
		{
			return com.almevan.mobile.data.PHTRuntime.poBen.UserGUID != PropertyHandler.getOverrideUserGUID();
		}
	}

}
