/*
 * Holds two integers and converts them to and from the protocol buffer wire format as fields 1 and
 * 2, both encoded as varints. Every Deserialize overload passes its work to one of three readers,
 * which differ only in where they stop: at the end of the stream, at a length read from a prefix,
 * or at a length the caller gives. Serialize writes both fields, and SerializeLengthDelimited adds
 * the byte-count prefix that DeserializeLengthDelimited expects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;


namespace Client2server
{
	[System.Serializable]
	public class RemoveXY
	{

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int _X = default(int);
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int _Y = default(int);

		public int X
		{
			get { return _X; }
			set { _X = value; }
		}
		public int Y
		{
			get { return _Y; }
			set { _Y = value; }
		}

		public static RemoveXY Deserialize(Stream stream)
		{
			var instance = new RemoveXY();
			Deserialize(stream, instance);
			return instance;
		}

		public static RemoveXY DeserializeLengthDelimited(Stream stream)
		{
			RemoveXY instance = new RemoveXY();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static RemoveXY DeserializeLength(Stream stream, int length)
		{
			RemoveXY instance = new RemoveXY();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static RemoveXY Deserialize(byte[] buffer)
		{
			var instance = new RemoveXY();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static RemoveXY Deserialize(byte[] buffer, RemoveXY instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads until the end of the stream, so the stream must hold this message and nothing
		/// after it; a repeated field keeps its last value, and absent fields keep what the
		/// instance already held.
		/// </summary>
		public static RemoveXY Deserialize(Stream stream, RemoveXY instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				switch (keyByte)
				{
					// Key 8 is field 1 with wire type varint (1 << 3 | 0); casting to int keeps
					// the low 32 bits, so a negative value written as ten sign-extended bytes
					// reads back unchanged, e.g. -1 stays -1.
					case 8:
                        instance.X = (int)ProtocolParser.ReadUInt64(stream); continue;
					case 16:
                        instance.Y = (int)ProtocolParser.ReadUInt64(stream); continue;
                    default:
                        // Any other key byte is decoded into a full key and its value skipped, so
                        // unknown fields don't stop parsing; field number 0 is rejected.
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0) throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key);
                        continue;
				}
			}
			return instance;
		}

		public static RemoveXY DeserializeLengthDelimited(Stream stream, RemoveXY instance)
		{
			// Adding the current position turns the prefixed byte count into an absolute end
			// offset, so the stream must support Position.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
					case 8:
                        instance.X = (int)ProtocolParser.ReadUInt64(stream); continue;
					case 16:
                        instance.Y = (int)ProtocolParser.ReadUInt64(stream); continue;
                    default:
                        var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0) throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key);
                        continue;
					}
			}

			// A value that crosses the end offset leaves Position beyond it, and this check
			// rejects it instead of returning data that spilled into what follows.
			if (stream.Position != length) throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static RemoveXY DeserializeLength(Stream stream, int length, RemoveXY instance)
		{
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
					case 8:
                        instance.X = (int)ProtocolParser.ReadUInt64(stream); continue;
					case 16:
                        instance.Y = (int)ProtocolParser.ReadUInt64(stream); continue;
                    default:
                        var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0) throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key);
                        continue;
					}
			}

			if (stream.Position != limit) throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static void Serialize(Stream stream, RemoveXY instance)
		{
			var ms = ProtocolParser.Stack.Pop();

			// Both fields are written even when zero, so X = 1, Y = 2 yields the bytes 08 01 10
			// 02.
			stream.WriteByte(0x8);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.X);

			stream.WriteByte(0x10);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Y);

			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(RemoveXY instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		public static void SerializeLengthDelimited(Stream stream, RemoveXY instance)
		{
			// The body is built first because its length must precede it; for the example above
			// the prefix is the single byte 04.
			var data  = RemoveXY.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (UInt32)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}
