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
