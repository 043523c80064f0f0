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
		protected string occurredDateTime;
		protected string tempID;
		public int numPhotos;

		/// <summary>
		/// Only the trigger and form ID are set here. The answer list starts null.
		/// </summary>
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
		}

		static SupplementalFormAnswers()
		{
		}

		public string getPersistenceString()
		{
			return formTrigger + "|" + formID + "|" + eventType + "|" + occurredDateTime + "|" + tempID + "|" + numPhotos;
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
