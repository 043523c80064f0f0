using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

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

		public const int FILTER_PIECE_UNFILTERED = ALL_PIECES;

		/// <summary>
		/// The rows are grouped by job stop, or by whether the pieces are scanned.
		/// </summary>
		public const int GROUP_BY_JOB_STOP = 0;
		public const int GROUP_BY_SCANNED = 1;

		protected IUI ui;
		private int pieceListGroups = GROUP_BY_JOB_STOP;
		private Vector vPieceList = new Vector();

		public PieceListHandler(IUI ui, int pieceFilter)
		{
			this.ui = ui;
			this.appData = app.getData();
			getPieceList(pieceFilter);
		}

		public Vector getPieceList()
		{
			return vPieceList;
		}

		/// <summary>
		/// The pieces of the selected stop, else of every stop, that the filter's flags let
		/// through, under a header row for each group: by job stop, or the scanned and then the
		/// others.
		/// </summary>
		public void getPieceList(int pieceFilter)
		{
			this.pieceFilter = pieceFilter;
			vPieceList = new Vector();
			for (int group = 0; group < 2; ++group)
				for (int i = 0; i < appData.vStops.size(); ++i)
					if (appData.iStopIndex == ApplicationData.NO_STOP_SELECTED || appData.iStopIndex == i)
						foreach (JobStopItem jsitem in ((StopItem)appData.vStops.elementAt(i)).vJobStops)
							foreach (PieceItem piece in jsitem.vPieces)
							{
								bool bScanned = piece.sysGenAction == StopInputHandler.ACTION_SCANNED;
								if (!isShown(jsitem, bScanned) || (pieceListGroups == GROUP_BY_SCANNED ? bScanned != (group == 0) : group > 0))
									continue;
								String header = pieceListGroups == GROUP_BY_SCANNED ? (bScanned ? "Scanned" : "Not scanned")
									: jsitem.JobNumber + " " + (jsitem.StopType == JobStopItem.PICKUP ? "Pickup" : "Delivery") + " " + jsitem.name;
								if (vPieceList.size() == 0 || ((PieceListData.PieceListItem)vPieceList.elementAt(vPieceList.size() - 1)).getHeaderText() != header)
									vPieceList.addElement(new PieceListData.PieceListItem(header, null, i));
								vPieceList.addElement(new PieceListData.PieceListItem(header, piece, i));
							}
		}

		private bool isShown(JobStopItem jsitem, bool bScanned)
		{
			return ((pieceFilter & COMPLETED_PIECES) == 0 || bScanned) && ((pieceFilter & MISSING_PIECES) == 0 || !bScanned)
				&& ((pieceFilter & PU_PIECES) == 0 || jsitem.StopType == JobStopItem.PICKUP) && ((pieceFilter & DL_PIECES) == 0 || jsitem.StopType == JobStopItem.DELIVERY);
		}

		/// <summary>
		/// The other grouping.
		/// </summary>
		public void updateCurrentPieceListGroups()
		{
			pieceListGroups = pieceListGroups == GROUP_BY_JOB_STOP ? GROUP_BY_SCANNED : GROUP_BY_JOB_STOP;
			getPieceList(pieceFilter);
		}

		public String getPieceIDForPosition(int position)
		{
			return ((PieceListData.PieceListItem)vPieceList.elementAt(position)).piece.pieceRef;
		}

		public String getLocationIDForPosition(int position)
		{
			return ((PieceListData.PieceListItem)vPieceList.elementAt(position)).intData.ToString();
		}
	}

	public class PieceListData
	{
		/// <summary>
		/// A row of the piece list: a group's header, or a piece (its references and status) at
		/// the stop of the index.
		/// </summary>
		public class PieceListItem : EcListItem
		{
			public readonly PieceItem piece;
			private readonly String header;

			public PieceListItem(String header, PieceItem piece, int stopIndex)
				: base(piece == null ? header : piece.getMissingPiecesDisplayInfo() + " " + piece.sysGenActionStatus, stopIndex, piece)
			{
				this.header = header;
				this.piece = piece;
			}

			public bool isHeader()
			{
				return piece == null;
			}

			public String getHeaderText()
			{
				return header;
			}

			/// <summary>
			/// When the piece's job is picked up: its pickup job stop's scheduled date and time,
			/// if it has them.
			/// </summary>
			public System.DateTime? getPickupDateTimeText()
			{
				System.DateTime pickupTime;
				foreach (JobStopItem jsitem in ApplicationData.app.getData().vJobStops)
					if (jsitem.JobID == piece.stop.JobID && jsitem.StopType == JobStopItem.PICKUP
						&& System.DateTime.TryParse(jsitem.ScheduledDate + " " + jsitem.ScheduledTime, out pickupTime))
						return pickupTime;
				return null;
			}
		}
	}
}
