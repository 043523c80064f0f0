/*
 * Collects a new manifest's start zone, ZIP and mileage into the shared
 * PHTRuntime.poCreateManifest and asks it to create and download the manifests. loadStateInput
 * fills that shared object from the text fields. createManifest turns a bad mileage into an error
 * dialog before it requests creation. When the screen moves forward, transition requests creation
 * and shows the manifest tab. The constructor reads the current state's ID before it builds this
 * handler's HOTRuntime with that ID.
 */
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;
using lorraLor.utility;

namespace com.almevan.mobile.data
{
	class CreateManifestHandler : DataHandler
	{
		private int manifestsFor;
		private string driverOrRoute;

		public ITextField tfStartZone;
		public ITextField tfStartZip;
		public ITextField tfStartMileage;

		/// <summary>
		/// The state the driver came from, which was current while this screen was set up.
		/// </summary>
		public int previousState;

		public CreateManifestHandler()
		{
			previousState = app.getCurrentState().getStateID();
			appData = app.getData();
			runtime = new HOTRuntime(previousState);
		}

		/// <summary>
		/// Reads the fields as the screen's input: a mileage that is not a number (or no
		/// mileage, or one too large) is refused; otherwise the server creates the manifest.
		/// </summary>
		public virtual void createManifest(string startMileage, string startZip, string startZone)
		{
			try
			{
				// manifestsFor is passed as text because loadStateInput parses its first element
				// back with Convert.ToInt32.
				loadStateInput(new object[] { manifestsFor.ToString(), driverOrRoute });
			}
			catch (Exception e) when (e is FormatException || e is OverflowException)
			{
				app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, "Operations Error", "Mileage number not entered in correct format.");
				return;
			}
			PHTRuntime.poCreateManifest.createAndDownloadManifests(manifestsFor, driverOrRoute);
		}
		
		public virtual void initUI()
		{
			runtime.sjTextField.setFocussed(tfStartZone);
		}
	
		public virtual void loadStateInput(object stateInput)
		{
			// The fields are read unless a manifest object already exists and the previous screen
			// was MENU; in that case the stored values are kept.
			if (PHTRuntime.poCreateManifest == null || ((HOTRuntime) runtime).getPreviousScreenName().Equals("MENU") == false)
			{
         		object[] aTmp = AppUtility.toStringArray(stateInput);
				manifestsFor = Convert.ToInt32((string) aTmp[0]);
				// driverOrRoute is taken only when manifestsFor is 1; otherwise it keeps its
				// earlier value.
				if (manifestsFor == 1)
				{
					driverOrRoute = (string) aTmp[1];
				}
				if (PHTRuntime.poCreateManifest == null)
				{
					PHTRuntime.poCreateManifest = new NewManifestData();
				}
				PHTRuntime.poCreateManifest.beginningZone = tfStartZone.getText();
				PHTRuntime.poCreateManifest.beginningZipCode = tfStartZip.getText();
				// The zone and ZIP are already stored when this throws: empty or "12a" gives
				// FormatException, and "99999999999" gives OverflowException.
				PHTRuntime.poCreateManifest.odometerStart = Convert.ToInt32(tfStartMileage.getText());
			}
		}
	
		public virtual void transition(int stateID, IUI ui)
		{
			if (stateID == RuntimeConstants.UI_TRANSITION_PREVIOUS_TO_NEXT)
			{
                PHTRuntime.poCreateManifest.createAndDownloadManifests(manifestsFor, driverOrRoute);
				runtime.hideWaitDialog();
				debugMessage("After createAndDownload");
				runtime.setCurrentScreen("MANIFEST_TAB");
			}
		}

		public virtual void setInitialFocus()
		{
			runtime.sjTextField.setFocussed(tfStartZone);
		}
	}

}
