/*
 * Encodes and decodes Base64 in chunks. A caller calls Process with finish false for each chunk
 * and with finish true at the end, and after every call reads Output up to OutputSize. Between
 * calls the encoder keeps up to two leftover bytes in tail, and the decoder keeps a partial group
 * in state and value. Each call resets op to zero, so a caller must read one call's output before
 * making the next.
 */
using System;
using System.IO;

namespace com.almevan.mobile.data
{
	/// <summary>
	/// Flag names the streams use, mapped onto Base64Coder's flag bits.
	/// </summary>
	public class Base64
	{
		public const int DEFAULT = Base64Coder.DEFAULT;
		public const int NO_FLAGS = Base64Coder.DEFAULT;
		public const int NOPADDING = Base64Coder.NO_PADDING;
		public const int NOWRAP = Base64Coder.NO_WRAP;
	}

	public abstract partial class Base64Coder
	{
		public byte[] Output { get { return output; } set { output = value; } }
		public int OutputSize { get { return op; } }
		public int Count { get { return op; } }

		public bool Process(byte[] input, int offset, int len, bool finish)
		{
			return process(input, offset, len, finish);
		}
	}

	public partial class Base64Encoder
	{
		public Base64Encoder(int flags) : this(flags, null)
		{
		}

		static Base64Encoder()
		{
			ENCODE = System.Text.Encoding.ASCII.GetBytes("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/");
			ENCODE_WEBSAFE = System.Text.Encoding.ASCII.GetBytes("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_");
		}

		public override long maxOutputSize(long len)
		{
			// For example, len 4 with tailLen 0 gives (4 + 0 + 2) / 3 = 2 groups, times 4 is 8,
			// times 2 is 16, plus 4 makes 20 bytes.
			return (len + tailLen + 2) / 3 * 4 * 2 + 4;
		}

		public override bool process(byte[] input, int offset, int len, bool finish)
		{
			if (tail == null) tail = new byte[2];
			if (output == null || output.Length < maxOutputSize(len)) output = new byte[maxOutputSize(len)];
			op = 0;
			int end = offset + len;
			int p = offset;
			// Builds whole groups of three bytes, taking bytes left in tail before new input; with
			// two tail bytes and one new byte, one group is written.
			while (tailLen + (end - p) >= 3)
			{
				byte[] group = new byte[3];
				int g = 0;
				for (int i = 0; i < tailLen; i++) group[g++] = tail[i];
				tailLen = 0;
				while (g < 3) group[g++] = input[p++];
				writeGroup(group, 3);
			}
			while (p < end) tail[tailLen++] = input[p++];
			// Only the finishing call writes a short group of one or two bytes, padded with '='
			// when do_padding is set.
			if (finish && tailLen > 0)
			{
				writeGroup(tail, tailLen);
				tailLen = 0;
			}
			if (finish && do_newline && count > 0)
			{
				if (do_cr) output[op++] = (byte)'\r';
				output[op++] = (byte)'\n';
				count = 0;
			}
			return true;
		}

		private void writeGroup(byte[] group, int n)
		{
			// Packs up to three bytes into 24 bits, with missing bytes as zero. A single byte
			// fills only the top 12 output bits, so two characters and two '=' are written.
			int v = (group[0] & 0xff) << 16 | (n > 1 ? (group[1] & 0xff) << 8 : 0) | (n > 2 ? group[2] & 0xff : 0);
			output[op++] = alphabet[(v >> 18) & 0x3f];
			output[op++] = alphabet[(v >> 12) & 0x3f];
			if (n > 1) output[op++] = alphabet[(v >> 6) & 0x3f];
			else if (do_padding) output[op++] = (byte)'=';
			if (n > 2) output[op++] = alphabet[v & 0x3f];
			else if (do_padding) output[op++] = (byte)'=';
			// count counts groups on the current line, and a line break follows every LINE_GROUPS
			// groups.
			if (do_newline && ++count == LINE_GROUPS)
			{
				if (do_cr) output[op++] = (byte)'\r';
				output[op++] = (byte)'\n';
				count = 0;
			}
		}
	}

	public partial class Base64Decoder
	{
		public Base64Decoder(int flags) : this(flags, null)
		{
		}

		static Base64Decoder()
		{
			DECODE = new int[256];
			DECODE_WEBSAFE = new int[256];
			for (int i = 0; i < 256; i++)
			{
				// Any byte not set below maps to SKIP, so line breaks and other stray characters
				// are passed over.
				DECODE[i] = SKIP;
				DECODE_WEBSAFE[i] = SKIP;
			}
			string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			for (int i = 0; i < chars.Length; i++)
			{
				DECODE[chars[i]] = i;
				DECODE_WEBSAFE[chars[i]] = i;
			}
			DECODE['+'] = 62;
			DECODE['/'] = 63;
			DECODE_WEBSAFE['-'] = 62;
			DECODE_WEBSAFE['_'] = 63;
			DECODE['='] = EQUALS;
			DECODE_WEBSAFE['='] = EQUALS;
		}

		public override long maxOutputSize(long len)
		{
			return len * 3 / 4 + 10;
		}

		/// <summary>
		/// state counts the characters of the current group of four; characters outside the
		/// alphabet are skipped; after '=' the rest of the input is ignored.
		/// </summary>
		public override bool process(byte[] input, int offset, int len, bool finish)
		{
			if (output == null || output.Length < maxOutputSize(len)) output = new byte[maxOutputSize(len)];
			op = 0;
			for (int p = offset; p < offset + len && state != 6; p++)
			{
				int d = alphabet[input[p] & 0xff];
				if (d == SKIP) continue;
				if (d == EQUALS)
				{
					flushPartial();
					// Setting state 6 ends the loop and stops all later input until a finishing
					// call resets state.
					state = 6;
					break;
				}
				value = (value << 6) | d;
				// Four characters give 24 bits, which make three output bytes.
				if (++state == 4)
				{
					output[op++] = (byte)(value >> 16);
					output[op++] = (byte)(value >> 8);
					output[op++] = (byte)value;
					state = 0;
					value = 0;
				}
			}
			if (finish)
			{
				// One character alone holds only 6 bits, too few for a byte, so the input is
				// rejected.
				if (state == 1) return false;
				flushPartial();
				state = 0;
				value = 0;
			}
			return true;
		}

		private void flushPartial()
		{
			// Two characters hold 12 bits and give one byte; three characters hold 18 bits and
			// give two bytes, so the extra low bits are shifted out.
			if (state == 2)
			{
				output[op++] = (byte)(value >> 4);
			}
			else if (state == 3)
			{
				output[op++] = (byte)(value >> 10);
				output[op++] = (byte)(value >> 2);
			}
			state = 0;
			value = 0;
		}
	}
}
