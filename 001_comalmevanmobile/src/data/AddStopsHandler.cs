using System;
using com.almevan.mobile.http;
using System.Runtime.CompilerServices;
using com.almevan.mobile.ui;

#if __UNIFIED__
using Foundation;
#endif

namespace com.almevan.mobile.data
{
	public partial class AddStopsHandler : DataHandler
	{
		protected string jobStopID;
		protected string shipToCodes;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void init(IChoiceBox cbScanned)
		{
			cbScanned.deleteAll();

			this.addItemNone(cbScanned);
			cbScanned.setSelectedIndex(0);

			this.resetAddStops();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void addStop(IChoiceBox cbScanned, string shipToCode)
		{
			Client.Application.setRequestParameter("shipToCode", shipToCode);
			// we used to clear scanned, however if there is a problem offline at the server, the prompt/messages were lost.
			// By keeping scanned which provides the delete option, users should be more capable of recovering 
			if (this.singleShipToCodeStartsBatch() == false)
				this.addToScanned(cbScanned, shipToCode);
			else {
				// otherwise we may add a single ship to code an unlimited number of times in this mode
				this.removeAllFromScanned(cbScanned, shipToCode);
				this.addItemNone(cbScanned);
				this.addToScanned(cbScanned, shipToCode);
			}

			this.processAddStops();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void processAddStops()
		{
			bool 
			dirty = this.getPortalMessage().isDirty();
			dirty = dirty || this.getWarnings().isDirty() == true;
			dirty = dirty || this.getPrompts().isDirty() == true;
			dirty = dirty || this.getErrors().isDirty() == true;
			if (dirty == true)
				createAlert("Clear Server Messages first.");
			else {
				Client.Application.ecRequest(ProcessCodes.ADD_STOPS, null);

				if (this.PassedData.FocusControl != null)
					this.PassedData.FocusControl.PropertyContext.tfFocus.setFocus();

				// once the server added them, the stops come again
				if (this.PassedData.handleErrors() == false)
					app.getData().replyJobStopsFromManifest(app.getData().ManifestID);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void loadScanned(IChoiceBox cbScanned)
		{
			this.Responses.loadAddedStops(cbScanned);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void addToScanned(IChoiceBox cbScanned, string sShipToCode)
		{
			this.Responses.loadAddedStops(cbScanned); // this removes default choice "(Select)"

			for (int i = cbScanned.size() - 1; i >= 0; i--)
			{
				NVPair choice = (NVPair)cbScanned.getObject(i);
				string sValue = choice.NameF;
				if (sValue.EndsWith(" - " + sShipToCode) == true)
				{
					this.addItemNone(cbScanned);
					cbScanned.setSelectedIndex(0);
					return; // max of one duplicate is allowed in the list
				}
			}

			cbScanned.append(new NVPair(this.jobStopID + " - " + sShipToCode, null));
			cbScanned.setSelectedIndex(cbScanned.size() - 1);
		}
	}
}
