/*
 * Wraps a stream so that bytes written to it are Base64-encoded, or decoded when built with
 * bEncode false, and handed on to the wrapped stream. Each Write passes its bytes through the
 * coder and writes what the coder produced. Flush and Close then feed an empty final chunk so the
 * coder can emit what it still holds. Position, Length, Read and Seek return zero and the setters
 * do nothing, so only writing moves data.
 */
using System;
using System.IO;
using System.Diagnostics;
using com.almevan.mobile.data;

namespace com.almevan.mobile.dotNet
{
	public class Base64OutputStream : Stream, IDisposable
	{
		private Stream outputStream;
		private com.almevan.mobile.data.Base64Coder coder;
		protected int flags;
		private byte[] buffer;
		private int bpos;
		private static byte[] EMPTY = { };

		#region IDisposable

		private bool bDisposed = false;

		#endregion

		public Base64OutputStream(Stream outputStream) : this(outputStream, Base64.DEFAULT)
		{
		}

		public Base64OutputStream(Stream outputStream, int flags) : this(outputStream, flags, true)
		{
		}

		public Base64OutputStream(Stream outputStream, bool bEncode) : this(outputStream, Base64.DEFAULT, bEncode)
		{
		}

		/// <summary>
		/// bEncode picks the direction: true builds a Base64Encoder and false a Base64Decoder, both
		/// with the same flags. The shorter constructors default to Base64.DEFAULT and encoding.
		/// </summary>
		public Base64OutputStream(Stream outputStream, int flags, bool bEncode)
		{
			this.outputStream = outputStream;
			if (bEncode)
			{
				this.coder = new com.almevan.mobile.data.Base64Encoder(flags);
			}
			else {
				this.coder = new com.almevan.mobile.data.Base64Decoder(flags);
			}

			this.flags = flags;
		}

		public override long Position { get { return 0; } set { } }
		public override long Length { get { return 0; } }
		public override bool CanRead { get { return true; } }
		public override bool CanWrite { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override void SetLength(long value) { }
		public override int Read(byte[] b, int off, int len) { return 0; }
		public override long Seek(long offset, SeekOrigin origin) { return 0; }

		public override void WriteByte(byte value) { this.Write(value); }

		public void write(byte b)
		{
			this.Write(b);
		}

		public virtual void Write(byte b)
		{
			byte[] tmpBuffer = new byte[1];
			tmpBuffer[0] = b;
			this.Write(tmpBuffer, 0, 1);
		}

		public void write(byte[] b)
		{
			this.Write(b);
		}

		public virtual void Write(byte[] b)
		{
			this.Write(b, 0, b.Length);
		}

		public void write(byte[] b, int off, int len)
		{
			this.Write(b, off, len);
		}

		/// <summary>
		/// If a buffer is set, a chunk that fits in its free space is only copied in. Otherwise the
		/// buffered bytes go to the coder first and then this chunk, so the output keeps the input
		/// order. The lowercase write overloads all end up here.
		/// </summary>
		public override void Write(byte[] b, int off, int len)
		{
			if (this.buffer != null)
			{
				if (len <= this.buffer.Length - this.bpos)
				{
					Array.Copy(b, off, this.buffer, this.bpos, len);
					this.bpos += len;
					return;
				}

				this.internalWrite(this.buffer, 0, this.bpos, false);
				this.bpos = 0;
			}

			this.internalWrite(b, off, len, false);
		}

		private void internalWrite(byte[] b, int off, int len, bool finish)
		{
			// A fresh array sized by maxOutputSize(len) is given to the coder on each call, so
			// only the first OutputSize bytes of it are valid and written on.
			this.coder.Output = new byte[this.coder.maxOutputSize(len)];
			// A false result from Process, such as on malformed input while decoding, becomes an
			// exception, and nothing from this chunk reaches the wrapped stream.
			if (!this.coder.Process(b, off, len, finish))
			{
				throw new Exception("bad base-64");
			}

			this.outputStream.Write(this.coder.Output, 0, this.coder.OutputSize);
		}

		private void flushBuffer()
		{
			if (this.bpos > 0)
			{
				this.internalWrite(this.buffer, 0, this.bpos, false);
				this.bpos = 0;
			}
		}

		public void flush()
		{
			this.Flush();
		}

		public override void Flush()
		{
			this.flushBuffer();
			// The empty chunk with finish set to true lets the coder emit any bytes it still
			// holds. Close also calls Flush, so closing completes the output.
			this.internalWrite(EMPTY, 0, 0, true);
		}

		public void close()
		{
			this.Flush();
		}

		public override void Close()
		{
			this.Flush();
		}

		#region IDisposable

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the
		// runtime from inside the finalizer and you should not reference
		// other objects. Only unmanaged resources can be disposed.
		protected override void Dispose(bool disposing)
		{
			this.bDisposed = true;

			// Call base class implementation.
			base.Dispose(disposing);
		}

		#endregion
	}
}
