using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;
using System.Drawing;
using System.IO;
using UIKit;
using lorraLor.utility;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// Runs a sequence of supplemental forms, checks their values, and passes their photos on to
	/// the shared upload queue.
	/// </summary>
	public class SupplementalFormHandler : PhotoDataHandler
	{

		public int triggerType;
		public string formID;
		public SupplementalForm form;
		public int formIndex;
		public object[] aFormIDs;
		public Hashtable hFormElements;
		public IButton btnPhoto;
		protected IState state;

		protected static string savedUserGUID;

		protected IRegularExpression checkValueRegEx;
		protected IRegularExpression checkUnitRegEx;
		protected Vector vCheckResults;

		public virtual void readConfig(object stateConfig)
		{
			Element element = ((ConfigElement) stateConfig).getChild("button_photo");
			if (element != null)
			{
				btnPhoto = (IButton) loadComponent(element, false);
				btnPhoto.setTransitionTo(ButtonListener.TRANSITION_NONE);
			}
		}

		public virtual void loadChoiceBox(SupplementalFormElement element, IChoiceBox cb)
		{
			cb.removeAllItems();
			string[] aTmp = element.aFormElementValues;
			ChoiceBoxItem cbItem;
			for (int i = 0; i < aTmp.Length; i++)
			{
				cbItem = new ChoiceBoxItem(aTmp[i]);
				cb.addItem(cbItem);
			}
			// Saved answers are keyed "elementID|elementName". When there is no saved answer, the
			// placeholder text is selected.
			string savedValue = (string) SupplementalFormElement.hFormElementValues.get(element.formElementID + "|" + element.formElementName);
			if (savedValue != null)
			{
				cb.setSelectedValue(savedValue);
			}
			else
			{
				cb.setSelectedValue(SupplementalFormElement.INITIAL_CHOICE_TEXT);
			}
		}

		protected void displayCheckResultDialog(CheckResult result, ButtonListener listener)
		{
			if (result != null && result.message != null)
			{
				string title = string.Empty;
				if (result.status == CheckResult.FAIL)
				{
					title = "Error";
				}
				else if (result.status == CheckResult.WARN)
				{
					title = "Warning";
				}
				// A silent result is still shown in the dialog. Only the spoken alert is skipped.
				if (result.bSilent == false)
				{
					AppUtility.playBlockToSpeech("checkResult", title + ". " + result.message);
				}
				runtime.showOKDialog(title, result.message, listener);
			}
		}

		public override void removePhoto(System.Uri photoURI, bool bDeleteFile)
		{
			base.removePhoto(photoURI, bDeleteFile);
		}

		public virtual void nextForm()
		{
			// After the last form ID, it moves to the next screen. Otherwise formIndex advances
			// and the next form loads.
			if ((formIndex >= aFormIDs.Length - 1))
			{
				runtime.setCurrentScreen(nextUI);
			}
			else
			{
				((SupplementalFormUI) runtime.getNextUI()).loadForm((string) aFormIDs[++formIndex], triggerType);
			}
		}

		private void formCompleted(object data)
		{
			ButtonListener listener = null;
			// This compares formID with the signature trigger value. Only when they do not match
			// is the listener set to advance.
			if (StringHelpers.cEquals(formID, SupplementalForm.TRIGGER_SIGNATURE) == false)
			{
				listener = delegate { nextForm(); };
			}
			else
			{
				// The signature file is named after the current stop's job stop ID. The stop's
				// photos are cleared first, and then only queued photos that carry a signature are
				// re-attached: event photos with 2, form photos with 3.
				signaturePad.saveDataToFile(UIRuntime.ROOT + Path.DirectorySeparatorChar + "signature" + Path.DirectorySeparatorChar + PHTRuntime.poBen.CurrentStop.jobStopID);
				var stop = PHTRuntime.poBen.CurrentStop;
				runtime.clearPhotos(stop);
				for (int i = 0, n = vPhotosToSend.Size(); i < n; i++)
				{
					PhotoInfo photoInfo = vPhotosToSend.elementAt(i) as PhotoInfo;
					if (photoInfo.bHaveSignature)
					{
						if (photoInfo.photoType == PhotoInfo.EVENT_PHOTO)
						{
							runtime.poBen.addPhotoId (stop, photoInfo.IDs, 2);
						}
						else if (photoInfo.photoType == PhotoInfo.SUPFORM_PHOTO)
						{
							runtime.poBen.addPhotoId (stop, photoInfo.IDs, 3);
						}
					}
				}
				StopDetailScreen.clearJobFlags();
			}
		}
	/// <summary>
	/// Results can be chained through next. status defaults to PASS (0) when it is not set.
	/// </summary>
	public class CheckResult
		{
			public static readonly System.Type type;
			public const int PASS = 0;
			public const int WARN = 1;
			public const int FAIL = 2;

			public SupplementalFormElement element;
			public object inputValue;
			public int status;
			public bool bSilent;
			public string message;
			public CheckResult next;

			public CheckResult(SupplementalFormElement element, object inputValue)
			{
				this.element = element;
				this.inputValue = inputValue;
			}

			public CheckResult(SupplementalFormElement element, int status, string message)
			{
				this.element = element;
				this.status = status;
				this.message = message;
			}

			public CheckResult(SupplementalFormElement element, object inputValue, int status, string message, CheckResult next)
			{
				this.element = element;
				this.inputValue = inputValue;
				this.status = status;
				this.message = message;
				this.next = next;
			}

			static CheckResult()
			{
			}
		}
	protected class CheckItem : CheckResult
		{
			public static readonly System.Type type;
			/// <summary>
			/// The comparison constraints are bit flags that can be combined, for example
			/// LESS_THAN|EQUALS = 3.
			/// </summary>
			public const int LESS_THAN = 0x0001;
			public const int EQUALS = 0x0002;
			public const int GREATER_THAN = 0x0004;
			public const int UNDEFINED = 0x0000;

			public const int YEAR = 1;
			public const int MONTH = 2;
			public const int DAY = 3;
			public const int INTEGER = 4;
			public const int DECIMAL = 5;
			public const int REG_EXP = 6;

			private double checkValue;
			private int constraints;
			private int checkUnit;
			private IRegularExpression regExp;

			static CheckItem()
			{
			}
		}

	}
}
