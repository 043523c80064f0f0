using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// One piece of a job stop: its piece and container references, the stop it belongs to and
	/// the action the system has recorded for it.
	/// </summary>
	public class PieceItem
	{
		public string pieceRef;
		public string containerRef;
		public int jobStopIndex;
		public JobStopItem stop;
		public string sysGenAction;
		public string sysGenActionStatus;

		public PieceItem()
		{
		}

		/// <summary>
		/// A piece record: piece and container reference, tab-separated.
		/// </summary>
		public PieceItem(string text)
		{
			string[] aInfo = text.Split('\t');
			pieceRef = aInfo[0];
			containerRef = aInfo[1].Length > 0 ? aInfo[1] : null;
		}

		public string getPersistenceString()
		{
			return pieceRef + "\t" + containerRef;
		}

		public virtual string getScannedDisplayInfo()
		{
			return pieceRef;
		}

		public virtual string getMissingPiecesDisplayInfo()
		{
			return pieceRef + (containerRef != null ? " (" + containerRef + ")" : "");
		}
	}
}
