/*
 * Holds one answer to a supplemental form element and turns it to and from a single pipe-separated
 * line in the order trigger, form ID, element ID, answer, status.
 */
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

        public SupplementalFormElementAnswer (int formTrigger, String formID, String formElementID, String formElementAnswer, int formElementAnswerStatus)
		{
            this.formTrigger = formTrigger;
			this.formID = formID;
			this.formElementID = formElementID;
			this.formElementAnswer = formElementAnswer;
			this.formElementAnswerStatus = formElementAnswerStatus;
		}

		public void SetPersistenceString (String data)
		{
			// Parts are read by position, so '2|F1|E7|Yes|1' gives trigger 2, form F1, element E7,
			// answer Yes and status 1; a non-integer first or fifth part makes int.Parse throw.
			var token = data.Split('|');
			formTrigger = int.Parse(token[0]);
			formID = token[1];
			formElementID = token[2];
			formElementAnswer = token[3];
			formElementAnswerStatus = int.Parse(token[4]);
		}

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
