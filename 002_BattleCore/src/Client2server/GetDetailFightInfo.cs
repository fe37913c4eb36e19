/*
 * Reads and writes a protobuf message carrying two 64-bit ids, PlayerId as field 1 and ReportId as
 * field 2, both as varints. The static Deserialize overloads create or fill an instance from a
 * stream, a byte array, a length-prefixed block or a given byte count. The serialize side writes
 * both fields and can add a varint length prefix. That prefix is what DeserializeLengthDelimited
 * reads back.
 */
#pragma warning disable 1591, 0612, 3021

using System;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
using System.IO;

namespace Client2server 
{
	/// <summary>
	/// Plain data holder; the static methods below do all encoding and leave no state behind
	/// between calls.
	/// </summary>
	[Serializable]
	public class GetDetailFightInfo 
	{

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _PlayerId;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _ReportId;

		public long PlayerId
		{
			get { return _PlayerId; }
			set { _PlayerId = value; }
		}

		public long ReportId
		{
			get { return _ReportId; }
			set { _ReportId = value; }
		}

		public static GetDetailFightInfo Deserialize(System.IO.Stream stream)
		{
			var instance = new GetDetailFightInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static GetDetailFightInfo DeserializeLengthDelimited(System.IO.Stream stream)
		{
			GetDetailFightInfo instance = new GetDetailFightInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static GetDetailFightInfo DeserializeLength(System.IO.Stream stream, int length)
		{
			GetDetailFightInfo instance = new GetDetailFightInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static GetDetailFightInfo Deserialize(byte[] buffer)
		{
			var instance = new GetDetailFightInfo();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills an existing instance, so any field missing from the buffer keeps the value the
		/// instance already had.
		/// </summary>
		public static GetDetailFightInfo Deserialize(byte[] buffer, GetDetailFightInfo instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static GetDetailFightInfo Deserialize(System.IO.Stream stream, GetDetailFightInfo instance)
		{
			// With no length bound, this reads until the stream reports end-of-stream, so
			// everything left in the stream is treated as this message.
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// A key byte of 8 is field 1 with wire type 0, since (1 << 3) | 0 = 8; a key
					// byte of 16 is field 2, since (2 << 3) | 0 = 16.
					case 8:
						instance.PlayerId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.ReportId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					default:
						// Unknown fields are decoded and skipped so newer senders stay readable;
						// field number 0 is never valid in protobuf, so it aborts the read.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint fieldId = key.Field;
						if (fieldId == 0U)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		public static GetDetailFightInfo DeserializeLengthDelimited(System.IO.Stream stream, GetDetailFightInfo instance)
		{
			// The prefix is a varint byte count measured from the current position, so the stream
			// must support Position, and reading stops at that absolute offset.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.PlayerId = (long) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.ReportId = (long) ProtocolParser.ReadUInt64(stream);
						continue;
					default:
					{
						Key key = ProtocolParser.ReadKey((byte) keyByte, stream);
						uint field = key.Field;
						if (field == 0U)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

						ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			// A field that began inside the limit but ended beyond it leaves Position past the
			// limit, and that case is rejected here.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}

		public static GetDetailFightInfo DeserializeLength(System.IO.Stream stream, int length, GetDetailFightInfo instance)
		{
			// Same loop as the length-delimited read, but the caller supplies the byte count
			// instead of reading a prefix.
			long limit = stream.Position + length;
			while(stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.PlayerId = (long) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.ReportId = (long) ProtocolParser.ReadUInt64(stream);
						continue;
					default:
					{
						Key key = ProtocolParser.ReadKey((byte) keyByte, stream);
						uint field = key.Field;
						if (field == 0U)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

						ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}

		public static void Serialize(System.IO.Stream stream, GetDetailFightInfo instance)
		{
			var ms = ProtocolParser.Stack.Pop();

			// Both fields are always written, zero values included. Casting a negative long to
			// ulong keeps its bits, so it is written as a ten-byte varint and cast back on read.
			stream.WriteByte((byte)8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
			stream.WriteByte((byte)16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.ReportId);

			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(GetDetailFightInfo instance)
		{	using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, GetDetailFightInfo instance)
		{
			// The body is buffered first because the length prefix must be written before the body
			// and is not known until then.
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}

}

#pragma warning restore 1591, 0612, 3021
