using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;
using System.Drawing;
using System.IO;
using UIKit;
using lorraLor.utility;
using com.almevan.mobile.ios.ui;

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

		/// <summary>
		/// What the screen hands over: the form filled in, or Back.
		/// </summary>
		public const int READY_STORE_SUPPLEMENTAL_FORM = 1;
		public const int BACK_BUTTON = 2;

		/// <summary>
		/// What follows the last form, and the form's signature pad.
		/// </summary>
		public string nextUI;
		public ISignaturePad signaturePad;

		public SupplementalFormHandler(IUI ui)
		{
			appData = app.getData();
			state = (IState)ui;
			runtime = new SupplementalFormRuntime(ui);
		}

		/// <summary>
		/// The form and its elements, for the trigger; after the stop complete trigger's forms the
		/// stop's completion goes on.
		/// </summary>
		public void loadForm(string _formID, int _triggerType)
		{
			formID = _formID;
			triggerType = _triggerType;
			hFormElements = new Hashtable();
			foreach (SupplementalForm f in SupplementalForm.vAllForms)
				if (f.formID == formID)
					form = f;
			foreach (SupplementalFormElement element in SupplementalFormElement.vAllElements)
				if (Array.IndexOf(form.aElementIDs, element.formElementID) >= 0)
					hFormElements.put(element.formElementID, element);
			nextUI = triggerType == SupplementalForm.TRIGGER_STOP_COMPLETE ? SupplementalFormRuntime.NEXT_UI_STOP_COMPLETE : "MENU";
		}

		/// <summary>
		/// The form's first element of the edit type, or null.
		/// </summary>
		public SupplementalFormElement getElementOfType(int editType)
		{
			foreach (string elementID in form.aElementIDs)
			{
				SupplementalFormElement element = (SupplementalFormElement)hFormElements.get(elementID);
				if (element != null && element.formElementEditType == editType)
					return element;
			}
			return null;
		}

		/// <summary>
		/// The form filled in: each element's answer (the screen's value named as the element) is
		/// checked as the element says; a failed check is shown and the form stays. Otherwise the
		/// answers and the form's event wait for the stop's completion, and the next form comes.
		/// Back drops the forms filled in and goes back to the choice of job stops.
		/// </summary>
		public void handleData(int action, object data, object photoURI = null, object photoData = null, object bLast = null)
		{
			if (action == BACK_BUTTON)
			{
				appData.removeAllPendingSupplementalForms();
				app.transitionState(triggerType == SupplementalForm.TRIGGER_STOP_COMPLETE ? StateMachine.CHOOSE_STOP_COMPLETE_STATE : StateMachine.MENU_STATE);
				return;
			}
			Hashtable hAnswers = new Hashtable();
			if (data is Vector)
				for (int i = 0; i < ((Vector)data).size(); i++)
					hAnswers.put(i == 0 ? "pho" : "pho" + (i + 1), ((com.almevan.mobile.ios.utils.PhotoData)((Vector)data).elementAt(i)).getPhoto());
			else if (!((string)data).Contains(":"))
				hAnswers.put("sig", data);
			else
				foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches((string)data, "(\\w+):(?:'([^']*)'|([^,]*))"))
					hAnswers.put(m.Groups[1].Value, m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
			Vector vAnswers = new Vector();
			int numPhotos = 0;
			foreach (string elementID in form.aElementIDs)
			{
				SupplementalFormElement element = (SupplementalFormElement)hFormElements.get(elementID);
				string value = (string)hAnswers.get(element.formElementName) ?? "";
				CheckResult result = checkAnswer(element, value);
				if (result.status == CheckResult.FAIL)
				{
					displayCheckResultDialog(result, null);
					return;
				}
				if (element.formElementEditType == SupplementalFormElement.EDIT_TYPE_PHOTO && value.Length > 0)
					numPhotos++;
				vAnswers.addElement(new SupplementalFormElementAnswer(triggerType, formID, elementID, value, result.status));
			}
			SupplementalFormAnswers answers = new SupplementalFormAnswers(triggerType, formID);
			answers.vFormElementAnswers = vAnswers;
			answers.numPhotos = numPhotos;
			// The form comes once for each job stop that needs it, in their order: this one is for
			// the job stop after those it came for before.
			string jobStopID = null;
			int nBefore = 0;
			for (int i = 0; i < formIndex; i++)
				if (formID.Equals(aFormIDs[i]))
					nBefore++;
			foreach (JobStopItem jsitem in appData.vJobStopsToSetCompleted)
				if (jobStopID == null && Array.IndexOf(jsitem.supplementalForms.Split(','), formID) >= 0 && nBefore-- == 0)
					jobStopID = jsitem.JobStopID;
			appData.addSupFormAnswers(answers);
			appData.addSupFormEvent(new SupplementalFormEventItem(triggerType, formID, null, jobStopID, form.formName, null, numPhotos));
			formCompleted(null);
		}

		/// <summary>
		/// An answer against its element's check: a signature must be given; a check unit (YEAR,
		/// MONTH, DAY, INTEGER, DECIMAL or REG_EXP) needs an answer of that kind, which meets the
		/// check value ("&lt;", "&lt;=", "=", "&gt;=" or "&gt;" and a number, or the expression);
		/// the element's message says why one fails.
		/// </summary>
		protected CheckResult checkAnswer(SupplementalFormElement element, string value)
		{
			CheckResult fail = new CheckResult(element, value, CheckResult.FAIL, element.formElementMessage.Length > 0 ? element.formElementMessage : element.formElementLabel + ": answer needed", null);
			if (element.formElementEditType == SupplementalFormElement.EDIT_TYPE_SIGNATURE && value.Length == 0)
				return fail;
			if (element.formElementCheckUnit.Length == 0)
				return new CheckItem(element, value);
			if (element.formElementCheckUnit == "REG_EXP")
				return System.Text.RegularExpressions.Regex.IsMatch(value, "^(" + element.formElementCheckValue + ")$") ? new CheckItem(element, value) : fail;
			double number;
			if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)
				|| (element.formElementCheckUnit != "DECIMAL" && number != System.Math.Floor(number))
				|| (element.formElementCheckUnit == "YEAR" && value.Length != 4)
				|| (element.formElementCheckUnit == "MONTH" && (number < 1 || number > 12))
				|| (element.formElementCheckUnit == "DAY" && (number < 1 || number > 31)))
				return fail;
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(element.formElementCheckValue, "^(<=|>=|<|>|=)?\\s*(-?[0-9.]+)$");
			if (!m.Success)
				return new CheckItem(element, value);
			double limit = double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
			string op = m.Groups[1].Value;
			bool bPass = op == "<" ? number < limit : op == "<=" ? number <= limit : op == ">" ? number > limit : op == ">=" ? number >= limit : number == limit;
			return bPass ? new CheckItem(element, value) : fail;
		}

		/// <summary>
		/// The component a configuration element describes: a button of the screen.
		/// </summary>
		protected object loadComponent(Element element, bool bVisible)
		{
			return new ButtonWrapper(new UIButton());
		}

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
							PHTRuntime.poBen.addPhotoId (stop, photoInfo.IDs, 2);
						}
						else if (photoInfo.photoType == PhotoInfo.SUPFORM_PHOTO)
						{
							PHTRuntime.poBen.addPhotoId (stop, photoInfo.IDs, 3);
						}
					}
				}
				StopDetailScreen.clearJobFlags();
			}
			if (listener != null)
			{
				listener(data);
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

			/// <summary>
			/// An answer that passes its element's check.
			/// </summary>
			public CheckItem(SupplementalFormElement element, object inputValue) : base(element, inputValue)
			{
			}

			static CheckItem()
			{
			}
		}

	}

	/// <summary>
	/// The runtime of the forms: their screen, and what follows the last form; after the forms of
	/// a stop's completion the completion goes on.
	/// </summary>
	public class SupplementalFormRuntime : PHTRuntime
	{
		public const string NEXT_UI_STOP_COMPLETE = "STOP_COMPLETE";

		private IUI ui;

		public SupplementalFormRuntime(IUI ui)
		{
			this.ui = ui;
		}

		public override object getNextUI()
		{
			return ui;
		}

		public override void setCurrentScreen(string screenName)
		{
			if (screenName == NEXT_UI_STOP_COMPLETE)
				ApplicationData.app.getData().processStopComplete(ApplicationData.STOP_COMPLETE_STEP_SET_COMPLETE);
			else
				base.setCurrentScreen(screenName);
		}
	}

	/// <summary>
	/// A screen's configuration, by element: its children by name.
	/// </summary>
	public class Element
	{
		public string name;
		public Vector vChildren = new Vector();
	}

	public class ConfigElement : Element
	{
		public Element getChild(string childName)
		{
			foreach (Element child in vChildren)
				if (child.name == childName)
					return child;
			return null;
		}
	}


	/// <summary>
	/// The stop detail the forms clear the job flags of; it keeps none between screens.
	/// </summary>
	public static class StopDetailScreen
	{
		public static void clearJobFlags()
		{
		}
	}
}
