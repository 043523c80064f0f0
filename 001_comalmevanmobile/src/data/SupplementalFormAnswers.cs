/*
 * Holds one filled-in supplemental form's answers for a trigger and form ID, and stores them as
 * one '|'-separated line. The line holds trigger, form ID, event type, occurrence time, temp ID
 * and photo count, then three fields per answer: element ID, answer and status. getUpdateData
 * hands on the same line.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	using com.almevan.mobile.ui;
	using lorraLor.utility;

	public partial class SupplementalFormAnswers : IEventItem, IPersistable
	{
		public static readonly System.Type type;

		public const string FIELD_DELIMITER = "|";

		public int formTrigger;
		public string formID;
		public Vector vFormElementAnswers;

		protected string eventType;
		/// <summary>
		/// Defaults to the SAP timestamp taken at construction; the text constructor overwrites it.
		/// </summary>
		protected string occurredDateTime = com.almevan.mobile.util.DateHelper.getSapTimestamp();
		protected string tempID;
		public int numPhotos;

		public SupplementalFormAnswers(int formTrigger, string formID)
		{
			this.formTrigger = formTrigger;
			this.formID = formID;
		}

		public SupplementalFormAnswers(string data) : this(new StringReader(data))
		{
		}

		public SupplementalFormAnswers(StringReader reader)
		{
			var token = reader.ReadToEnd().Split('|');
			formTrigger = int.Parse(token[0]);
			formID = token[1];
			eventType = token[2];
			occurredDateTime = token[3];
			tempID = token[4];
			numPhotos = int.Parse(token[5]);
			vFormElementAnswers = new Vector();
			// Answers are read in groups of three from the seventh field on; a trailing group of
			// fewer than three fields is skipped.
			for (int i = 6; i + 2 < token.Length; i += 3)
				vFormElementAnswers.addElement(new SupplementalFormElementAnswer(formTrigger, formID, token[i], token[i + 1], int.Parse(token[i + 2])));
		}

		static SupplementalFormAnswers()
		{
		}

		public string getPersistenceString()
		{
			string answers = "";
			foreach (SupplementalFormElementAnswer answer in vFormElementAnswers)
				answers += "|" + answer.formElementID + "|" + answer.formElementAnswer + "|" + answer.formElementAnswerStatus;
			return formTrigger + "|" + formID + "|" + eventType + "|" + occurredDateTime + "|" + tempID + "|" + numPhotos + answers;
		}

		public string getDisplayString()
		{
			return eventType + " " + occurredDateTime;
		}

		public string getDisplayString(int mode)
		{
			return getDisplayString();
		}

		public object getUpdateData()
		{
			return getPersistenceString();
		}
	}
}
