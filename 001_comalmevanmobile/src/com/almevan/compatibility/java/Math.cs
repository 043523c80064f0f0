/*
 * Java-style math helpers: a PI constant and a float minimum.
 */
namespace com.almevan.compatibility.java
{
	public static class Math
	{
		public const double PI = 3.141592653589793;

		public static float min(float a, float b)
		{
			return System.Math.Min(a, b);
		}
	}
}
