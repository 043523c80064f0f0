/*
 * Represents a supplemental form definition parsed from a line split on both '|' and '~': form ID,
 * status, name, then any number of element IDs. Parsed forms are kept in the static vAllForms
 * list, where addOrReplace keeps one entry per form ID.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{

	public class SupplementalForm : IPersistable
	{

		public string formID;
		public string formName;
		public string[] aElementIDs;
		public int status;

		public const int TRIGGER_UNKNOWN = -1;
		public const int TRIGGER_STOP_COMPLETE = 1;
		public const int TRIGGER_SIGNATURE = 2;
		public const int TRIGGER_ARRIVE_LOCATION = 3;
		public const int TRIGGER_CREATE_EVENT = 4;
		public const int TRIGGER_LOGIN = 5;

		public static Vector vAllForms;

		static SupplementalForm()
		{
			vAllForms = new Vector();
		}

		public SupplementalForm(string text)
		{
			string[] delimiter = new string[] { "|", "~" };
			Vector v = JavaHelpers.toVector(text.Split(delimiter, StringSplitOptions.None));

			var idField = v.ElementAt(0);
			// A field that toVector gives as an Integer is turned back into its text.
			formID = idField is Integer ? ((Integer) idField).intValue().ToString() : (string)idField;
			status = Convert.ToInt32((string)v.ElementAt(1));
			formName = (string)v.ElementAt(2);

			// Every field after the third is an element ID, so "12|1|Intake|5~6" gives two, 5 and
			// 6; fewer than three fields throws.
			aElementIDs = new string[v.Size() - 3];
			for (int i = 3, len = v.Size(); i < len; i++)
			{
				var elementIDField = v.ElementAt(i);
				aElementIDs[i - 3] = elementIDField is Integer ? ((Integer)elementIDField).intValue().ToString() : (string)elementIDField;
			}
		}

		/// <summary>
		/// A form with an ID already in the list replaces that entry in place and keeps its
		/// position; a new ID is appended.
		/// </summary>
		public static void addOrReplace(SupplementalForm form)
		{
			string formID = form.formID;
			int n = vAllForms.Size();
			SupplementalForm currForm;
			for (int i = 0; i < n; i++)
			{
				currForm = vAllForms.elementAt(i) as SupplementalForm;
				if (currForm.formID.Equals(formID))
				{
					vAllForms.set(i, form);
					return;
				}
			}
			vAllForms.addElement(form);
		}


		public string getPersistenceString()
		{
			return formID + "|" + status + "|" + formName + (aElementIDs.Length > 0 ? "|" + string.Join("|", aElementIDs) : "");
		}
	}

}
