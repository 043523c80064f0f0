using System;

namespace com.almevan.mobile.data
{
	public partial class SupplementalFormElementAnswer : IPersistable
	{
        public int formTrigger;
		public String formID;
		public String formElementID;
		public String formElementAnswer;
		public int formElementAnswerStatus;

        /// <summary>
        /// Copies every field as given, with no null or range check, so callers must pass the
        /// values they want persisted.
        /// </summary>
        public SupplementalFormElementAnswer (int formTrigger, String formID, String formElementID, String formElementAnswer, int formElementAnswerStatus)
		{
            this.formTrigger = formTrigger;
			this.formID = formID;
			this.formElementID = formElementID;
			this.formElementAnswer = formElementAnswer;
			this.formElementAnswerStatus = formElementAnswerStatus;
		}

		/// <summary>
		/// Rebuilds the answer from a persisted string; the format is whatever SetPersistenceString
		/// parses.
		/// </summary>
		public SupplementalFormElementAnswer (String data) 
		{
            SetPersistenceString(data);			
        }

		public string getPersistenceString()
		{
			return formTrigger + "|" + formID + "|" + formElementID + "|" + formElementAnswer + "|" + formElementAnswerStatus;
		}
	}
}
