/*
 * Base64 decoder that writes into the caller's buffer. It uses the DECODE_WEBSAFE table when the
 * URL_SAFE bit is set and the DECODE table otherwise.
 */
namespace com.almevan.mobile.data
{
	public partial class Base64Decoder : Base64Coder
	{
		public static readonly int[] DECODE;
		public static readonly int[] DECODE_WEBSAFE;

		private const int SKIP = -1;
		private const int EQUALS = -2;

		private int state;
		private int value;
		private int[] alphabet;

		public Base64Decoder(int flags, byte[] output)
		{
			this.output = output;
			alphabet = ((flags & URL_SAFE) == 0) ? DECODE : DECODE_WEBSAFE;
		}
	}
}
