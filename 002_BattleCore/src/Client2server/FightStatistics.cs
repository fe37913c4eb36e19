/*
 * Holds one statistic as an integer key and an integer value, and converts it to and from the
 * protocol buffer wire format. RecordKey is field 1 and RecordValue is field 2, both varints. The
 * Deserialize overloads that create an instance hand off to the ones that fill a given instance.
 * The stream variants differ only in where the message ends: at end of stream, after a varint
 * length prefix, or after a caller-given byte count. Serialize writes both fields, and
 * HeroFightReport embeds each instance through the length-delimited form.
 */
namespace Client2server
{
	/// <summary>
	/// Client2server.FightStatistics
	/// </summary>
	[global::System.Serializable]
	public class FightStatistics
	{
	
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _RecordKey;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _RecordValue;
	
		public FightStatistics() {}
	
	
	
		/// <summary>
		/// 统计项
		/// </summary>
		
		public int RecordKey
		{
			get { return _RecordKey; }
			set { _RecordKey = value; }
		}
	
		/// <summary>
		/// 值
		/// </summary>
		
		public int RecordValue
		{
			get { return _RecordValue; }
			set { _RecordValue = value; }
		}
	
	
	
		/// <summary>
		/// Reads until end of stream, so the stream must hold this message and nothing after it.
		/// </summary>
		public static FightStatistics Deserialize(System.IO.Stream stream)
		{
			var instance = new FightStatistics();
			Deserialize(stream, instance);
			return instance;
		}
			
		public static FightStatistics DeserializeLengthDelimited(System.IO.Stream stream)
		{
			var instance = new FightStatistics();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static FightStatistics DeserializeLength(System.IO.Stream stream, int length)
		{
			var instance = new FightStatistics();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static FightStatistics Deserialize(byte[] buffer)
		{
			var instance = new FightStatistics();
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fills the given instance rather than a new one, so fields absent from the buffer keep
		/// their existing values.
		/// </summary>
		public static FightStatistics Deserialize(byte[] buffer, FightStatistics instance)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static FightStatistics Deserialize(System.IO.Stream stream, FightStatistics instance)
		{
			while (true)
			{
				// ReadByte returning -1 means end of stream, which is how this loop ends normally.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					
					// A key byte is (field << 3) | wire type, so 8 is field 1 and 16 is field 2,
					// both wire type 0 (varint). The varint is read as 64 bits and cast down, so a
					// negative value that Serialize wrote as a ten-byte sign-extended varint comes
					// back as the same int.
					case 8:
						instance.RecordKey = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.RecordValue = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				// Any other key is decoded here, including one that spans more than one byte, and
				// its value is skipped by wire type, so unknown fields are passed over instead of
				// failing.
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				// Field number 0 is never valid in the format, so it signals a misaligned or
				// corrupt stream.
				if(key.Field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}
		
		public static FightStatistics DeserializeLengthDelimited(System.IO.Stream stream, FightStatistics instance)
		{
			// The limit is the varint length prefix plus the position after it; e.g. a prefix 5
			// read from Position 0 leaves Position 1, giving limit 6. The stream must support
			// Position.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					
					case 8:
						instance.RecordKey = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.RecordValue = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			// A value that ran across the limit leaves Position beyond it, and this check turns
			// that into an error instead of silently using bytes of the next message.
			if(stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static FightStatistics DeserializeLength(System.IO.Stream stream, int length, FightStatistics instance)
		{
			// Works like the length-delimited form, but the byte count comes from the caller
			// instead of a prefix in the stream.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					
					case 8:
						instance.RecordKey = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.RecordValue = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			if(stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		/// <summary>
		/// Writes both fields even when zero; e.g. RecordKey 5 and RecordValue 300 give the five
		/// bytes 08 05 10 AC 02.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, FightStatistics instance)
		{
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.RecordKey);
			stream.WriteByte(16);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.RecordValue);
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
	    public static byte[] SerializeToBytes(FightStatistics instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(System.IO.Stream stream, FightStatistics instance)
		{
			// The body is built in an array first because the length prefix must be known before
			// the body is written; the example above becomes 05 followed by its five bytes.
			var data = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	
	}
	
}
