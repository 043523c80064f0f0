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

		public SignatureData()
		{
			points = new List<PointF>();
			lines = new List<List<PointF>>();
		}
	}
}
