/*
 * Describes one queued photo upload: its type, the IDs it belongs to, its sequence, its file URI
 * and whether it goes with a signature. It is stored as one '|'-separated line of six fields,
 * which the text constructors read back in the same order.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	using lorraLor.utility;

	public partial class PhotoInfo : IPersistable
	{
		public static readonly System.Type type;

		public const string ID_DELIMITER = "!";

		public const int UNSPECIFIED = 0;
		public const int POD_PHOTO = 5;
		public const int EVENT_PHOTO = 6;
		public const int SUPFORM_PHOTO = 7;

		public bool bOKSendData;
		public int photoType;
		public string IDs;
		public int sequence;
		public System.Uri photoURI;
		public bool bHaveSignature;

		public PhotoInfo(int _photoType, string _IDs, int _sequence, System.Uri _photoURI, bool _bHaveSignature)
		{
			bOKSendData = true;
			photoType = _photoType;
			IDs = _IDs;
			sequence = _sequence;
			photoURI = _photoURI;
			bHaveSignature = _bHaveSignature;
		}

		public PhotoInfo(string data) : this(new StringReader(data))
		{

		}

		public PhotoInfo(StringReader reader)
		{
			var token = reader.ReadToEnd().Split('|');
			bOKSendData = bool.Parse(token[0]);
			photoType = int.Parse(token[1]);
			IDs = token[2];
			sequence = int.Parse(token[3]);
			photoURI = token[4].Length > 0 ? new System.Uri(token[4]) : null;
			bHaveSignature = bool.Parse(token[5]);
		}

		static PhotoInfo()
		{
		}


		public string getPersistenceString()
		{
			// A null photoURI is written as empty text and read back as null; the bools print as
			// True or False, which bool.Parse accepts.
			return bOKSendData + "|" + photoType + "|" + IDs + "|" + sequence + "|" + photoURI + "|" + bHaveSignature;
		}
	}

}
