/*
 * Reads and writes a fight record in the Protocol Buffers wire format, using the SilentOrbit
 * ProtocolParser helpers. Fields 1 to 3 are varints for Frame, SenderId and ReceiverId. Field 4 is
 * the nested FightRequest, carried as a length-prefixed block and decoded by FightRequest's own
 * methods. Every static entry point leads into one of three read loops that differ only in where
 * they stop: end of stream, a varint length prefix, or a caller-given length.
 */
namespace Client2server
{
	#region Sample/company.proj2.mvc/FightRecord.cs
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using SilentOrbit.ProtocolBuffers;

	[global::System.Serializable]
	public class FightRecord
	{
		public FightRecord() {}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Frame;
		public int Frame
		{
			get { return _Frame; }
			set { _Frame = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _SenderId;
		public long SenderId
		{
			get { return _SenderId; }
			set { _SenderId = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _ReceiverId;
		public long ReceiverId
		{
			get { return _ReceiverId; }
			set { _ReceiverId = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private FightRequest _Request;
		public FightRequest Request
		{
			get { return _Request; }
			set { _Request = value; }
		}

		/// <summary>
		/// Reads until the stream reports its end, so the stream must hold this record and nothing
		/// after it.
		/// </summary>
		public static FightRecord Deserialize(Stream stream)
		{
			var instance = new FightRecord();
			Deserialize(stream, instance);

			return instance;
		}

		/// <summary>
		/// Expects a varint byte count before the record, as written by SerializeLengthDelimited,
		/// and stops just past the record.
		/// </summary>
		public static FightRecord DeserializeLengthDelimited(Stream stream)
		{
			var instance = new FightRecord();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static FightRecord DeserializeLength(Stream stream, int length)
		{
			var instance = new FightRecord();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static FightRecord Deserialize(byte[] buffer)
		{
			var instance = new FightRecord();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills the given instance instead of a new one, so fields absent from the buffer keep
		/// their old values.
		/// </summary>
		public static FightRecord Deserialize(byte[] buffer, FightRecord instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static FightRecord Deserialize(Stream stream, FightRecord instance)

		{
			while (true)
			{
				// Each key byte packs field number and wire type as (field << 3) | type. So 8, 16
				// and 24 are fields 1 to 3 as varints, and 34 is field 4 (4 << 3 = 32, plus type
				// 2) as a length-delimited block.
				int keyByte = stream.ReadByte();
				if (keyByte == -1) 
        {
          break;
        }
			  switch (keyByte)
			  {
			    case 8:
			    // The varint is cast back to int, keeping the low 32 bits, so a Frame of -1
			    // written by Serialize comes back as -1.
			    instance.Frame = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 16:
			    instance.SenderId = (long)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 24:
			    instance.ReceiverId = (long)ProtocolParser.ReadUInt64(stream);
			    continue;
			    // A second field 4 does not replace Request: its block is decoded into the same
			    // object, so its scalars overwrite and its lists are appended to.
			    case 34:
			      if(instance.Request == null)
			      {
				      instance.Request = FightRequest.DeserializeLengthDelimited(stream);
				    }
			      else
			      {
				      FightRequest.DeserializeLengthDelimited(stream, instance.Request);
				    }
			      continue;
			    default:
						// Any other first byte may begin a multi-byte key, so ReadKey finishes
						// decoding it from that byte. Field 0 is invalid in the format and stops
						// the read; other unknown fields are skipped by wire type.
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

		public static FightRecord DeserializeLengthDelimited(Stream stream, FightRecord instance)
		{
			// The prefix counts the record's bytes after itself, so adding the current position
			// gives the absolute end. For example, a prefix of 6 read at position 0 leaves the
			// position at 1 and the limit at 7.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				// Ending exactly on the limit is the normal exit. Landing beyond it means a value
				// ran across the declared size, and that is rejected.
				if (stream.Position >= limit)
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				int keyByte = stream.ReadByte();
				// Here running out of bytes before the limit is an error, because the length
				// promised more data.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
			  {
			    case 8:
			    instance.Frame = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 16:
			    instance.SenderId = (long)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 24:
			    instance.ReceiverId = (long)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 34:
			      if(instance.Request == null)
			      {
				      instance.Request = FightRequest.DeserializeLengthDelimited(stream);
				    }
			      else
			      {
				      FightRequest.DeserializeLengthDelimited(stream, instance.Request);
				    }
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

		public static FightRecord DeserializeLength(Stream stream, int length, FightRecord instance)

		{
			// The caller supplies the byte count, so no prefix is read from the stream.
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
			    instance.Frame = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 16:
			    instance.SenderId = (long)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 24:
			    instance.ReceiverId = (long)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 34:
			      if(instance.Request == null)
			      {
				      instance.Request = FightRequest.DeserializeLengthDelimited(stream);
				    }
			      else
			      {
				      FightRequest.DeserializeLengthDelimited(stream, instance.Request);
				    }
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
		/// Writes fields 1 to 3 every time, zeros included, then field 4. The null check on Request
		/// runs after the first three fields are already in the stream.
		/// </summary>
		public static void Serialize(Stream stream, FightRecord instance)
		{

			// The nested message is written to this pooled scratch stream first, because its
			// length prefix must come before its bytes.
			var msField_Request = ProtocolParser.Stack.Pop();

			stream.WriteByte(8);
			// Casting a negative int or long to ulong sign-extends it, so such a value takes the
			// full ten-byte varint.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Frame);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.SenderId);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.ReceiverId);
			if (instance.Request == null)
				throw new ArgumentNullException("Request", "Required by proto specification.");
			stream.WriteByte(34);
			msField_Request.SetLength(0);
			FightRequest.Serialize(msField_Request, instance.Request);
			uint keyFixer_Request = (uint)msField_Request.Length;
			ProtocolParser.WriteUInt32(stream, keyFixer_Request);
			// GetBuffer exposes the whole backing array, which can be longer than the data, so
			// only the measured length is copied.
			stream.Write(msField_Request.GetBuffer(), 0, (int)keyFixer_Request);
			ProtocolParser.Stack.Push(msField_Request);
		}
		
		public static byte[] SerializeToBytes(FightRecord instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Writes the byte count as a varint ahead of the record bytes, which is the layout
		/// DeserializeLengthDelimited reads.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, FightRecord instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}

	#endregion


}
