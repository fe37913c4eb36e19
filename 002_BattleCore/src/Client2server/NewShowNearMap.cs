/*
 * Reads and writes a message of three ints, X, Y and IsForce, as Protocol Buffers varint fields 1,
 * 2 and 3. Reads run to end of stream, to a varint length prefix, or to a caller-given length, and
 * all share the same field switch. Writes emit all three fields, and SerializeLengthDelimited can
 * add a length prefix in front.
 */
namespace Client2server
{
	#region Sample/company.proj2.mvc/NewShowNearMap.cs
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using SilentOrbit.ProtocolBuffers;

	[global::System.Serializable]
	public class NewShowNearMap
	{
		public NewShowNearMap() {}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _X;
		public int X
		{
			get { return _X; }
			set { _X = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Y;
		public int Y
		{
			get { return _Y; }
			set { _Y = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _IsForce;
		public int IsForce
		{
			get { return _IsForce; }
			set { _IsForce = value; }
		}

		public static NewShowNearMap Deserialize(Stream stream)
		{
			var instance = new NewShowNearMap();
			Deserialize(stream, instance);

			return instance;
		}

		public static NewShowNearMap DeserializeLengthDelimited(Stream stream)
		{
			var instance = new NewShowNearMap();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static NewShowNearMap DeserializeLength(Stream stream, int length)
		{
			var instance = new NewShowNearMap();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static NewShowNearMap Deserialize(byte[] buffer)
		{
			var instance = new NewShowNearMap();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static NewShowNearMap Deserialize(byte[] buffer, NewShowNearMap instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads until the stream ends, so bytes after the message would be parsed as more fields.
		/// Fields absent from the input keep the instance's existing values, and a repeated field
		/// keeps its last value.
		/// </summary>
		public static NewShowNearMap Deserialize(Stream stream, NewShowNearMap instance)

		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1) 
        {
          break;
        }
			  switch (keyByte)
			  {
			    // Keys 8, 16 and 24 are fields 1, 2 and 3 with wire type 0, computed as field <<
			    // 3, which is the only layout Serialize writes.
			    case 8:
			    instance.X = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 16:
			    instance.Y = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 24:
			    // The varint is cast back to int, keeping the low 32 bits, so negative values
			    // written by Serialize round-trip.
			    instance.IsForce = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    default:
						// Other keys are decoded starting from this byte, since it may begin a
						// multi-byte key. Field 0 throws, and anything else is skipped by wire
						// type.
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
						ProtocolParser.SkipKey(stream, key);
						continue;
			  }
			}

		return instance;
		}

		public static NewShowNearMap DeserializeLengthDelimited(Stream stream, NewShowNearMap instance)
		{
			// The prefix counts the bytes after itself. Reading a prefix of 6 at position 0 leaves
			// the position at 1, so the loop stops at 7.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				// A position past the limit means a value ran over the declared size, and that is
				// rejected.
				if (stream.Position >= limit)
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
			  {
			    case 8:
			    instance.X = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 16:
			    instance.Y = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 24:
			    instance.IsForce = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
						ProtocolParser.SkipKey(stream, key);
						continue;
			  }
			}
		return instance;
		}

		public static NewShowNearMap DeserializeLength(Stream stream, int length, NewShowNearMap instance)

		{
			// Runs the same checks as the length-delimited reader, with the size passed in instead
			// of read.
			long limit = stream.Position + length;
			while(true)
			{
				if (stream.Position >= limit)
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
			  {
			    case 8:
			    instance.X = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 16:
			    instance.Y = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 24:
			    instance.IsForce = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
						ProtocolParser.SkipKey(stream, key);
						continue;
			  }
			}
		return instance;
		}

		/// <summary>
		/// Every field is written, zeros included. With X = 3, Y = 5 and IsForce = 1 the output is
		/// the six bytes 08 03 10 05 18 01. A negative value is sign-extended to ulong and takes
		/// ten varint bytes.
		/// </summary>
		public static void Serialize(Stream stream, NewShowNearMap instance)
		{
			var msField = ProtocolParser.Stack.Pop();

			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.X);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Y);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.IsForce);
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(NewShowNearMap instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Puts the message's byte count in front as a varint, so the example above becomes 06
		/// followed by the six bytes, which DeserializeLengthDelimited reads back.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, NewShowNearMap instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}

	#endregion


}
