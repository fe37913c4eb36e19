using System;
using System.IO;
using System.Text;

namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// Low level reading and writing of the protocol buffer wire format, as the generated message
	/// classes call it: varints, keys, length-prefixed strings and bytes.
	/// </summary>
	public static class ProtocolParser
	{
		/// <summary>
		/// Streams used while serializing nested messages. Allocates by default, so it is safe from
		/// any thread.
		/// </summary>
		public static MemoryStreamStack Stack = new AllocationStack();

		public static string ReadString(Stream stream)
		{
			return Encoding.UTF8.GetString(ReadBytes(stream));
		}

		static byte[] ReadBytes(Stream stream)
		{
			int length = (int)ReadUInt32(stream);
			byte[] buffer = new byte[length];
			int read = 0;
			while (read < length)
			{
				int r = stream.Read(buffer, read, length - read);
				if (r == 0)
					throw new ProtocolBufferException("Expected " + (length - read) + " got " + read);
				read += r;
			}
			return buffer;
		}

		/// <summary>
		/// Writes the length as a varint, then the bytes.
		/// </summary>
		public static void WriteBytes(Stream stream, byte[] val)
		{
			WriteUInt32(stream, (uint)val.Length);
			stream.Write(val, 0, val.Length);
		}

		/// <summary>
		/// Decodes a key whose first byte was already read.
		/// </summary>
		public static Key ReadKey(byte firstByte, Stream stream)
		{
			if (firstByte < 128)
				return new Key((uint)(firstByte >> 3), (Wire)(firstByte & 0x07));
			uint fieldID = ((uint)ReadUInt32(stream) << 4) | ((uint)(firstByte >> 3) & 0x0F);
			return new Key(fieldID, (Wire)(firstByte & 0x07));
		}

		/// <summary>
		/// Skips the value that follows a key the reader does not know.
		/// </summary>
		public static void SkipKey(Stream stream, Key key)
		{
			switch (key.WireType)
			{
				case Wire.Fixed32:
					Skip(stream, 4);
					return;
				case Wire.Fixed64:
					Skip(stream, 8);
					return;
				case Wire.LengthDelimited:
					Skip(stream, ReadUInt32(stream));
					return;
				case Wire.Varint:
					ReadUInt64(stream);
					return;
				default:
					throw new NotImplementedException("Unknown wire type: " + key.WireType);
			}
		}

		static void Skip(Stream stream, long count)
		{
			for (long i = 0; i < count; i++)
			{
				if (stream.ReadByte() < 0)
					throw new EndOfStreamException();
			}
		}

		public static uint ReadUInt32(Stream stream)
		{
			return (uint)ReadUInt64(stream);
		}

		public static void WriteUInt32(Stream stream, uint val)
		{
			WriteUInt64(stream, val);
		}

		public static ulong ReadUInt64(Stream stream)
		{
			ulong val = 0;
			for (int n = 0; n < 10; n++)
			{
				int b = stream.ReadByte();
				if (b < 0)
					throw new IOException("Stream ended too early");
				val |= (ulong)(b & 0x7F) << (7 * n);
				if ((b & 0x80) == 0)
					return val;
			}
			throw new ProtocolBufferException("Got larger VarInt than 64 bit unsigned");
		}

		public static void WriteUInt64(Stream stream, ulong val)
		{
			while (val >= 0x80)
			{
				stream.WriteByte((byte)(val | 0x80));
				val >>= 7;
			}
			stream.WriteByte((byte)val);
		}
	}
}
