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
		public string sysGenAction = StopInputHandler.ACTION_NO_ACTION;
		public string sysGenActionStatus = StopInputHandler.ACTION_STATUS_NONE;
		/// <summary>
		/// When the piece was scanned, and its package type.
		/// </summary>
		public string scanDateTime = "";
		public string packageType = "";

		public PieceItem()
		{
		}

		/// <summary>
		/// A piece record: piece and container reference, tab-separated, then the action, its
		/// status, the scan time and the package type the app recorded, where it has.
		/// </summary>
		public PieceItem(string text)
		{
			string[] aInfo = text.Split('\t');
			pieceRef = aInfo[0];
			containerRef = aInfo[1].Length > 0 ? aInfo[1] : null;
			if (aInfo.Length > 5)
			{
				sysGenAction = aInfo[2];
				sysGenActionStatus = aInfo[3];
				scanDateTime = aInfo[4];
				packageType = aInfo[5];
			}
		}

		public string getPersistenceString()
		{
			return pieceRef + "\t" + containerRef + "\t" + sysGenAction + "\t" + sysGenActionStatus + "\t" + scanDateTime + "\t" + packageType;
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
