/*
 * Read-only wrapper that counts the bytes read through it, so Position gives the offset from
 * creation and not from the base stream. Seek, Write, SetLength, Flush and setting Position throw
 * NotImplementedException. Disposing the wrapper also disposes the base stream. StreamRead is an
 * obsolete alias that only forwards its constructor.
 */
using System;
using System.IO;

namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// Renamed to PositionStream.
	/// </summary>
	[Obsolete("Renamed to PositionStream")]
	public class StreamRead : PositionStream
	{
		public StreamRead(Stream baseStream) : base(baseStream)
		{
		}
	}

	/// <summary>
	/// Keep track of the position in the underlying stream.
	/// </summary>
	public class PositionStream : Stream
	{
		Stream stream;
		int bytesRead;

		public PositionStream(Stream baseStream)
		{
			stream = baseStream;
		}

		/// <summary>
		/// Total bytes read since creation.
		/// </summary>
		public int BytesRead
		{
			get { return bytesRead; }
			private set { bytesRead = value; }
		}

		public override void Flush()
		{
			throw new NotImplementedException();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Adds the count actually returned, which may be less than count.
			int length = stream.Read(buffer, offset, count);
			BytesRead += length;
			return length;
		}

		public override int ReadByte()
		{
			int b = stream.ReadByte();
			// Counts one even when the base stream returns -1 at the end.
			BytesRead++;
			return b;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotImplementedException();
		}

		public override void SetLength(long value)
		{
			throw new NotImplementedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotImplementedException();
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Length
		{
			// Passed through to the base stream.
			get { return stream.Length; }
		}

		public override long Position
		{
			get { return this.BytesRead; }
			set { throw new NotImplementedException(); }
		}

		public override void Close()
		{
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// The wrapper owns the base stream and disposes it.
			stream.Dispose();
			base.Dispose(disposing);
		}
	}
}
