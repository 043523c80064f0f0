/*
 * Holds one ad hoc scan action with its proof-of-delivery details and converts it to and from one
 * '|'-separated line. The line has eight fields in a fixed order: action, action time, scan value,
 * manifest ID, POD name, POD time, POD signature and photo URI. The text constructor reads them in
 * the same order that getPersistenceString writes them.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	public class AdHocItem : IPersistable
	{
		public static readonly System.Type type;

		public string action;
		public string actionDateTime;
		public string scanValue;
		public string manifestID;
		public string podName;
		public string podDateTime;
		public string podSign;
		public System.Uri podPhoto;

		/// <summary>
		/// An item's persistence string read back; empty fields stay empty.
		/// </summary>
		public AdHocItem(string text)
		{
			// Text with fewer than eight '|'-separated fields makes one of the token indexes throw
			// IndexOutOfRangeException.
			string[] token = text.Split('|');
			action = token[0];
			actionDateTime = token[1];
			scanValue = token[2];
			manifestID = token[3];
			podName = token[4];
			podDateTime = token[5];
			podSign = token[6];
			podPhoto = token[7].Length > 0 ? new System.Uri(token[7]) : null;
		}

		/// <summary>
		/// actionDateTime and manifestID stay null here, and a null field is written by
		/// getPersistenceString as empty text.
		/// </summary>
		public AdHocItem(string _action, string _scanValue, string _podName, string _podDateTime, string _podSign, System.Uri _podPhoto)
		{
			action = _action;
			scanValue = _scanValue;
			podName = _podName;
			podDateTime = _podDateTime;
			podSign = _podSign;
			podPhoto = _podPhoto;
		}

		public string getPersistenceString()
		{
			return action + "|" + actionDateTime + "|" + scanValue + "|" + manifestID + "|" + podName + "|" + podDateTime + "|" + podSign + "|" + (podPhoto == null ? "" : podPhoto.ToString());
		}
	}
}
