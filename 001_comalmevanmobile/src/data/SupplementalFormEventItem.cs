/*
 * Records the event raised for a supplemental form, or a login event for the login trigger. It
 * stores the event as one '|'-separated line of thirteen fields, which the text constructors read
 * back in the same order. The first constructor stamps the local time, poBen's current location
 * and a temp ID.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	using lorraLor.utility;

	public partial class SupplementalFormEventItem : IEventItem, IPersistable
	{
		public static readonly System.Type type;

		public const string FIELD_DELIMITER = "|";

		private string manifestID;
		protected string eventType;
		protected string location;
		protected string note;
		protected string eventRef;
		protected string eventRefSource;
		protected string occurredDateTime;
		protected string tempID;
		public int numPhotos;

		protected int triggerType;
		protected string formID;
		protected string elementID;
		protected string jobStopID;

		public SupplementalFormEventItem(int _triggerType, string _formID, string _elementID, string _jobStopID, string _note, string _eventRef, int _numPhotos)
		{
			// Only TRIGGER_LOGIN gives a login event; every other trigger gives a supplemental
			// form event.
			if (_triggerType == SupplementalForm.TRIGGER_LOGIN)
			{
				eventType = JavaHelpers.TRIP_LOGIN;
			}
			else
			{
				eventType = JavaHelpers.TRIP_SUPP_FORM;
			}

			triggerType = _triggerType;
			formID = _formID;
			elementID = _elementID;
			jobStopID = _jobStopID;
			note = _note;
			eventRef = _eventRef;
			numPhotos = _numPhotos;

			DateTime cal = DateTime.Now;
			var sdf = StringHelpers.getParseLocalSdf(StringHelpers.SDF_NEW_MESSAGE);
			occurredDateTime = sdf.Format(cal);
			location = PHTRuntime.poBen.getLocation();
			// The temp ID is the formatted time, lower-cased with spaces removed, followed by a
			// random non-negative int; time text "Ab Cd" and 77 give "abcd77".
			tempID = occurredDateTime.ToLower().Replace(" ", "") + new Random().Next().ToString();
		}

		public SupplementalFormEventItem(string data) : this(new StringReader(data))
		{

		}

		public SupplementalFormEventItem(StringReader reader)
		{
			var token = reader.ReadToEnd().Split('|');
			// manifestID and eventRefSource are set only here; from the first constructor they
			// stay null and are written as empty text.
			manifestID = token[0];
			eventType = token[1];
			location = token[2];
			note = token[3];
			eventRef = token[4];
			eventRefSource = token[5];
			occurredDateTime = token[6];
			tempID = token[7];
			numPhotos = int.Parse(token[8]);
			triggerType = int.Parse(token[9]);
			formID = token[10];
			elementID = token[11];
			jobStopID = token[12];
		}

		static SupplementalFormEventItem()
		{
		}


		public string getPersistenceString()
		{
			return manifestID + "|" + eventType + "|" + location + "|" + note + "|" + eventRef + "|" + eventRefSource + "|" + occurredDateTime + "|" + tempID + "|" + numPhotos + "|" + triggerType + "|" + formID + "|" + elementID + "|" + jobStopID;
		}

		public string getFormID()
		{
			return formID;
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
