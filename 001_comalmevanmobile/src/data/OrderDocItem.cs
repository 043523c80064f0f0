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
		/// A document record: its file ID, file name (a web page's address), MD5 sum,
		/// description, order number and order ID, tab-separated.
		/// </summary>
		public OrderDocItem(string text)
		{
			_text = text;
			string[] aInfo = text.Split('\t');
			orderFileID = aInfo[0];
			filename = aInfo[1];
			md5sum = aInfo[2];
			description = aInfo[3];
			orderNumber = aInfo[4];
			orderID = aInfo[5];
		}

		/// <summary>
		/// A web page is shown from its address; any other document is a file of the server's.
		/// </summary>
		public bool isWebPage()
		{
			return filename.StartsWith("http:") || filename.StartsWith("https:");
		}

		public string getPersistenceString()
		{
			return _text ?? orderFileID + "\t" + filename + "\t" + md5sum + "\t" + description + "\t" + orderNumber + "\t" + orderID;
		}
	}
}
