using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	public class OrderDocItem : IPersistable
	{
		public static readonly System.Type type;

		public const string ORDER_ID_DELIMITER = "!";

		public string _text;
		public string orderFileID;
		public string filename;
		public string md5sum;
		public string description;
		public string orderNumber;
		public string orderID;

		/// <summary>
		/// The document's reference is its order file ID.
		/// </summary>
		public string @ref { get { return orderFileID; } }

		/// <summary>
		/// Used for a new document. The parsed fields such as md5sum stay null.
		/// </summary>
		public OrderDocItem(string filename, string orderID, string desc)
		{
			this.filename = filename;
			this.orderID = orderID;
			this.description = desc;
		}

		/// <summary>
		/// Keeps the raw text only. The other fields stay unset here.
		/// </summary>
		public OrderDocItem(string text)
		{
			_text = text;
		}

		public string getPersistenceString()
		{
			return _text;
		}
	}
}
