using System.Collections.Generic;
using System.Drawing;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// Stores pen strokes as lists of points, one list per line.
	/// </summary>
	public class SignatureData
	{
		public const int MAX_ENCODED_SIG_WIDTH = 240;

		private bool bPenDown;
		private bool bCollectPoints;
		private List<PointF> points;
		private List<List<PointF>> lines;
		/// <summary>
		/// What was drawn on the pad, in order: a LinePathPoint per segment, a LinePathClear per clear.
		/// </summary>
		public com.almevan.compatibility.java.Vector paths = new com.almevan.compatibility.java.Vector();

		public SignatureData()
		{
			points = new List<PointF>();
			lines = new List<List<PointF>>();
		}
	}

	/// <summary>
	/// One step of a drawing on the signature pad.
	/// </summary>
	public class LinePath
	{
		public float x1, y1, x2, y2;
	}

	/// <summary>
	/// A segment from (x1, y1) to (x2, y2).
	/// </summary>
	public class LinePathPoint : LinePath
	{
		public LinePathPoint(double _x1, double _y1, double _x2, double _y2)
		{
			x1 = (float)_x1;
			y1 = (float)_y1;
			x2 = (float)_x2;
			y2 = (float)_y2;
		}
	}

	/// <summary>
	/// The pad was cleared.
	/// </summary>
	public class LinePathClear : LinePath
	{
	}
}
