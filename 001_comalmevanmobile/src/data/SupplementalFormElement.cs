/*
 * Describes one supplemental form element, parsed from a line split on '|' and '~'. The line holds
 * ID, name, label and edit type, then up to fifteen choice values, then check unit, check value
 * and message at fixed positions 19 to 21. All parsed elements live in the static vAllElements
 * list, where addOrReplace keeps one entry per element ID. Negative edit types mark signature,
 * photo, date and text inputs.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	using com.almevan.mobile.ui;

	public class SupplementalFormElement : IPersistable
	{

		public string formElementID;
		public string formElementName;
		public string formElementLabel;
		public int formElementEditType;
		public string[] aFormElementValues;
		public string formElementCheckUnit;
		public string formElementCheckValue;
		public string formElementMessage;

		public const int EDIT_TYPE_SIGNATURE = -4;
		public const int EDIT_TYPE_PHOTO = -3;
		public const int EDIT_TYPE_DATE = -2;
		public const int EDIT_TYPE_TEXT = -1;

		public const string INITIAL_DATE_TEXT = "-- Set Date --";
		public const string INITIAL_CHOICE_TEXT = "    -- Please Select --";
		public const string DEFAULT_LABEL_SIGNATURE = "By signing below, I hereby affirm that the information I have provided here is true, accurate, and complete, to the best of my knowledge and belief";

		public static Vector vAllElements;
		public static Hashtable hFormElementValues;

		protected static IRegularExpression labelRegExp;
		static SupplementalFormElement()
		{
			vAllElements = new Vector(5);
			hFormElementValues = new Hashtable();
		}

		public SupplementalFormElement(string text)
		{
			string[] delimiter = new string[] { "|", "~" };
			Vector v = JavaHelpers.toVector(text.Split(delimiter, StringSplitOptions.None));
			var idField = v.ElementAt(0);
			formElementID = idField is Integer ? ((Integer)idField).intValue().ToString() : (string)idField;
			var nameField = v.ElementAt(1);
			formElementName = nameField is Integer ? ((Integer)nameField).intValue().ToString() : (string)nameField;
			var labelField = v.ElementAt(2);
			formElementLabel = labelField is Integer ? ((Integer)labelField).intValue().ToString() : (string)labelField;
			var editTypeField = v.ElementAt(3);
			// The edit type is parsed with Convert.ToInt32, so non-numeric text throws
			// FormatException.
			formElementEditType = Convert.ToInt32(editTypeField is Integer ? ((Integer)editTypeField).intValue().ToString() : (string)editTypeField);
			Vector vValues = new Vector(5);
			int i;
			// Choices start at the fifth field, with at most fifteen; the first unset value ends
			// them. A first value that trims to "-- Please Select --" means no choices. For
			// example, "Red", "Blue", "" give two choices.
			for (i = 0; i < 15; i++)
			{
				var choiceField = v.ElementAt(4 + i);
				string value = choiceField is Integer ? ((Integer)choiceField).intValue().ToString() : (string)choiceField;
				if (JavaHelpers.isStringSet(value))
				{
					if (i == 0 && INITIAL_CHOICE_TEXT.Equals(value.Trim()))
					{
						break;
					}
					vValues.addElement(value);
				}
				else
				{
					break;
				}
			}
			aFormElementValues = new string[vValues.Size()];
			for (int j = 0, len = vValues.Size(); j < len; j++)
			{
				aFormElementValues[j] = (string)vValues.ElementAt(j);
			}

			// These positions are fixed whatever the number of choices, so a line needs at least
			// 22 fields.
			var checkUnitField = v.ElementAt(19);
			formElementCheckUnit = checkUnitField is Integer ? ((Integer)checkUnitField).intValue().ToString() : (string)checkUnitField;
			var checkValueField = v.ElementAt(20);
			formElementCheckValue = checkValueField is Integer ? ((Integer)checkValueField).intValue().ToString() : (string)checkValueField;
			var messageField = v.ElementAt(21);
			formElementMessage = messageField is Integer ? ((Integer)messageField).intValue().ToString() : (string)messageField;
		}

		public static void addOrReplace(string s)
		{
			addOrReplace(new SupplementalFormElement(s));
		}

		/// <summary>
		/// An element with an ID already in the list replaces that entry in place; a new ID is
		/// appended.
		/// </summary>
		public static void addOrReplace(SupplementalFormElement element)
		{
			string elementID = element.formElementID;
			int n = vAllElements.Size();
			SupplementalFormElement currElement = null;
			for (int i = 0; i < n; i++)
			{
				currElement = vAllElements.elementAt(i) as SupplementalFormElement;
				if (currElement.formElementID.Equals(elementID))
				{
					vAllElements.set(i, element);
					return;
				}
			}
			vAllElements.addElement(element);
		}


		public string getPersistenceString()
		{
			// The line holds ID, name, label, edit type and the choices; the check unit, check
			// value and message are not written.
			return formElementID + "|" + formElementName + "|" + formElementLabel + "|" + formElementEditType + "|" + string.Join("|", aFormElementValues ?? new string[0]);
		}
	}

}
