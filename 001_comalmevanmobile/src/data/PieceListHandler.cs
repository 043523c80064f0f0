using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	public class PieceListHandler : DataHandler
	{
		/// <summary>
		/// ALL_PIECES is zero, so it sets no bit; the others are single-bit flags.
		/// </summary>
		public const int ALL_PIECES = 0;
		public const int COMPLETED_PIECES = 1;
		public const int MISSING_PIECES = 2;
		/// <summary>
		/// PU and DL skip 3 so every filter value stays a distinct power of two.
		/// </summary>
		public const int PU_PIECES = 4; // added to go along with the stop buttons.
		public const int DL_PIECES = 8; // added to go along with the stop buttons.


		private int pieceFilter = ALL_PIECES;
	}
	
}
