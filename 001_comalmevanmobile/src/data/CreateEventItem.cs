/*
 * Holds one event created on the device and turns it into, and back from, a pipe-delimited record
 * of eighteen fields. The constructors fill it from an event type item or from a type name.
 * getPersistenceString writes the record that the string constructor reads back, and getUpdateData
 * returns the same record.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.db;
	using com.almevan.mobile.util;

	public class CreateEventItem : IEventItem, IPersistable
	{
		public static readonly Type type = new RuntimeHandleClass(typeof(CreateEventItem));

		public const string FIELD_DELIMITER = "|";

		/// <summary>
		/// Field initializers run before the constructor bodies, so each item starts with the
		/// current manifest and a creation timestamp; the string constructor overwrites both, the
		/// manifest constructor only the manifest.
		/// </summary>
		private String manifestID = ec.getApplicationData().ManifestID;
		protected String eventType;
		protected String location;
		protected String note;
		protected String eventRef;
		protected String eventRefSource;
		protected String occurredDateTime = DateHelper.getSapTimestamp();
		protected String containerRef;
		protected String tempID;
		private String jobStopID;
		protected String eventTypeID;
		protected String pieceRef;
		protected String newPiece;
		protected bool bStopSelected;
		protected int numPhotos;
		public object photoURIs;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CreateEventItem(String _jobStopID, String _pieceRef, String _containerRef, EventTypeItem _eventType, String _location, String _note, String _eventRef, String _newPiece, bool _bStopSelected, String _eventRefSource, int _numPhotos)
			: this(_jobStopID, _pieceRef, _eventType, _location, _note, _eventRef, _newPiece, _bStopSelected, _eventRefSource)
		{
			containerRef = _containerRef;
			numPhotos = _numPhotos;
		}

		/// <summary>
		/// Used for a single photo: the count is fixed at one and the photo object is kept in
		/// photoURIs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CreateEventItem(String _jobStopID, String _pieceRef, EventTypeItem _eventType, String _location, String _note, String _eventRef, String _newPiece, bool _bStopSelected, String _eventRefSource, Object _photo)
			: this(_jobStopID, _pieceRef, _eventType, _location, _note, _eventRef, _newPiece, _bStopSelected, _eventRefSource)
		{
			numPhotos = 1;
			photoURIs = _photo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected CreateEventItem(String _jobStopID, String _pieceRef, EventTypeItem _eventType, String _location, String _note, String _eventRef, String _newPiece, bool _bStopSelected, String _eventRefSource)
		{
			jobStopID = _jobStopID;
			// event type
			eventType = _eventType.eventType;
			eventTypeID = _eventType.eventTypeID;
			// location
			location = _location;
			// note for event
			note = _note;
			// tracking number
			eventRef = _eventRef;
			pieceRef = _pieceRef;
			newPiece = _newPiece;
			bStopSelected = _bStopSelected;
			if (_eventRefSource != null)
				eventRefSource = _eventRefSource;
		}

		/// <summary>
		/// Takes the type as a name, so eventTypeID stays null and is written as an empty field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CreateEventItem(String _jobStopID, String _pieceRef, String _eventType, String _location, String _note, String _eventRef, String _newPiece, bool _bStopSelected, String _eventRefSource)
		{
			jobStopID = _jobStopID;
			// event type
			eventType = _eventType;
			// location
			location = _location;
			// note for event
			note = _note;
			// tracking number
			eventRef = _eventRef;
			pieceRef = _pieceRef;
			newPiece = _newPiece;
			bStopSelected = _bStopSelected;
			if (_eventRefSource != null)
				eventRefSource = _eventRefSource;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected CreateEventItem(String _manifestID, String _eventType, String _location, String _note, String _eventRef, String _eventRefSource)
		{
			manifestID = _manifestID;
			eventType = _eventType;
			location = _location;
			note = _note;
			eventRef = _eventRef;
			eventRefSource = _eventRefSource;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CreateEventItem(String data)
		{
			// Null data leaves the initializer defaults. Fields 13 to 15 are skipped because
			// getPersistenceString writes them empty; a delimiter inside any value would shift
			// every later field.
			if (data != null)
			{
				var token = data.split("\\"+FIELD_DELIMITER);
				manifestID = token[0];
				jobStopID = token[1];
				eventType = token[2];
				location = token[3];
				// Line breaks in notes are stored as Config.MOBILE_NEW_LINE_SYMBOL and turned back
				// into line breaks here.
				note = token[4].Replace(Config.MOBILE_NEW_LINE_SYMBOL, "\r\n");
				eventRef = token[5];
				containerRef = token[6];
				pieceRef = token[7];
				eventRefSource = token[8];
				tempID = token[9];
				occurredDateTime = token[10];
				newPiece = token[11];
				// String concatenation writes the boolean as True or False, so only True reads
				// back as set.
				bStopSelected = token[12] == "True";
				eventTypeID = token[16];
				numPhotos = Convert.ToInt32(token[17]);
			}
		}

		public string getPersistenceString()
		{
			// Null fields concatenate as empty text, so a round trip turns null into an empty
			// string; numPhotos comes last and must parse as an integer when read.
			return manifestID + "|" + jobStopID + "|" + eventType + "|" + location + "|" + (note == null ? null : note.Replace("\r\n", Config.MOBILE_NEW_LINE_SYMBOL)) + "|" + eventRef + "|" + containerRef + "|" + pieceRef + "|" + eventRefSource + "|" + tempID + "|" + occurredDateTime + "|" + newPiece + "|" + bStopSelected + "|" + "" + "|" + "" + "|" + "" + "|" + eventTypeID + "|" + numPhotos;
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
