/*
 * Shared base of the Base64 encoder and decoder: bit flags that combine with '|', an output buffer
 * and the int op.
 */
namespace com.almevan.mobile.data
{
	public abstract partial class Base64Coder
	{
		/// <summary>
		/// Each flag is a distinct power of two, so NO_PADDING | NO_WRAP gives 3 and both bits can
		/// be tested separately.
		/// </summary>
		public const int DEFAULT = 0;
		public const int NO_PADDING = 1;
		public const int NO_WRAP = 2;
		public const int CRLF = 4;
		public const int URL_SAFE = 8;
		public const int NO_CLOSE = 16;

		public byte[] output;
		public int op;

		public abstract bool process(byte[] input, int offset, int len, bool finish);

		public abstract long maxOutputSize(long len);
	}
}
