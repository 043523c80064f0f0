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
		/// This constructor sets no fields, so every field stays null.
		/// </summary>
		public AdHocItem(string text)
		{
		}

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
