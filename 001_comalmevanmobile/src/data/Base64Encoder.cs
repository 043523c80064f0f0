/*
 * Base64 encoder that turns its flags into switches and picks its alphabet when it is constructed.
 */
namespace com.almevan.mobile.data
{
	public partial class Base64Encoder : Base64Coder
	{
		public const int LINE_GROUPS = 19;

		private static readonly byte[] ENCODE;
		private static readonly byte[] ENCODE_WEBSAFE;

		private int flags;
		private byte[] tail;
		private int count;
		private byte[] alphabet;
		private int tailLen;

		public bool do_padding;
		public bool do_newline;
		public bool do_cr;

		public Base64Encoder(int flags, byte[] output)
		{
			this.flags = flags;
			this.output = output;
			// Padding and line wrapping are on unless their NO_ bits are set, and CR is off unless
			// CRLF is set; flags 0 therefore pads and wraps without CR.
			do_padding = (flags & NO_PADDING) == 0;
			do_newline = (flags & NO_WRAP) == 0;
			do_cr = (flags & CRLF) != 0;
			alphabet = ((flags & URL_SAFE) == 0) ? ENCODE : ENCODE_WEBSAFE;
		}
	}
}
