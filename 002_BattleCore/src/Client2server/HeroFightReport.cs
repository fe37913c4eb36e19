/*
 * Holds a fight report of four lists and a result code, and converts it to and from the protocol
 * buffer wire format. FightEntity items are field 1, FightRecord items field 2, FightResult the
 * varint field 3, FightStatistics items field 4 and OperateRecord items field 5. Each list item is
 * a nested message with a length prefix, so decoding hands the stream to the item type's
 * DeserializeLengthDelimited, which stops at the item's end and returns to this loop. Serialize
 * borrows a scratch stream from the parser's shared stack to measure each item before writing it.
 */
namespace Client2server
{
	/// <summary>
	/// Client2server.HeroFightReport
	/// </summary>
	[global::System.Serializable]
	public class HeroFightReport
	{
	
		/// <summary>
		/// Lists can be null on a new instance; Serialize skips null lists and the Deserialize
		/// methods create them before reading.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<FightEntity> _Entitys;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<FightRecord> _Records;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _FightResult;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<FightStatistics> _Statistics;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<OperateRecord> _OperateRecords;
	
		public HeroFightReport() {}
	
	
	
		/// <summary>
		/// 战斗实体
		/// </summary>
		
		public System.Collections.Generic.List<FightEntity> Entitys
		{
			get { return _Entitys; }
			set { _Entitys = value; }
		}
	
		/// <summary>
		/// 战斗记录
		/// </summary>
		
		public System.Collections.Generic.List<FightRecord> Records
		{
			get { return _Records; }
			set { _Records = value; }
		}
	
		/// <summary>
		/// 战斗结果
		/// </summary>
		
		public int FightResult
		{
			get { return _FightResult; }
			set { _FightResult = value; }
		}
	
		/// <summary>
		/// 统计数据
		/// </summary>
		
		public System.Collections.Generic.List<FightStatistics> Statistics
		{
			get { return _Statistics; }
			set { _Statistics = value; }
		}
	
		/// <summary>
		/// 操作记录
		/// </summary>
		
		public System.Collections.Generic.List<OperateRecord> OperateRecords
		{
			get { return _OperateRecords; }
			set { _OperateRecords = value; }
		}
	
	
	
		/// <summary>
		/// Reads to end of stream, so everything remaining in the stream is taken as one report.
		/// </summary>
		public static HeroFightReport Deserialize(System.IO.Stream stream)
		{
			var instance = new HeroFightReport();
			Deserialize(stream, instance);
			return instance;
		}
			
		public static HeroFightReport DeserializeLengthDelimited(System.IO.Stream stream)
		{
			var instance = new HeroFightReport();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static HeroFightReport DeserializeLength(System.IO.Stream stream, int length)
		{
			var instance = new HeroFightReport();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static HeroFightReport Deserialize(byte[] buffer)
		{
			var instance = new HeroFightReport();
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fills the given instance, and list fields are appended to its existing lists, so reusing
		/// an instance without clearing them collects items from both buffers.
		/// </summary>
		public static HeroFightReport Deserialize(byte[] buffer, HeroFightReport instance)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static HeroFightReport Deserialize(System.IO.Stream stream, HeroFightReport instance)
		{
			// Creating missing lists first lets each list case call Add without a null check;
			// lists that already exist are kept as they are.
			if(instance.Entitys == null)
				instance.Entitys = new System.Collections.Generic.List<FightEntity>();
			if(instance.Records == null)
				instance.Records = new System.Collections.Generic.List<FightRecord>();
			if(instance.Statistics == null)
				instance.Statistics = new System.Collections.Generic.List<FightStatistics>();
			if(instance.OperateRecords == null)
				instance.OperateRecords = new System.Collections.Generic.List<OperateRecord>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					
					// Keys 10, 18, 34 and 42 are fields 1, 2, 4 and 5 with wire type 2
					// (length-delimited), and key 24 is field 3 as a varint. Each occurrence of a
					// list key adds one item, so items keep their stream order.
					case 10:
						instance.Entitys.Add(FightEntity.DeserializeLengthDelimited(stream));
						continue;
					case 18:
						instance.Records.Add(FightRecord.DeserializeLengthDelimited(stream));
						continue;
					case 24:
						instance.FightResult = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.Statistics.Add(FightStatistics.DeserializeLengthDelimited(stream));
						continue;
					case 42:
						instance.OperateRecords.Add(OperateRecord.DeserializeLengthDelimited(stream));
						continue;
				}
				
				// Any other key is decoded, field 0 is rejected as corruption, and the value is
				// skipped by its wire type.
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}
		
		public static HeroFightReport DeserializeLengthDelimited(System.IO.Stream stream, HeroFightReport instance)
		{
			if(instance.Entitys == null)
				instance.Entitys = new System.Collections.Generic.List<FightEntity>();
			if(instance.Records == null)
				instance.Records = new System.Collections.Generic.List<FightRecord>();
			if(instance.Statistics == null)
				instance.Statistics = new System.Collections.Generic.List<FightStatistics>();
			if(instance.OperateRecords == null)
				instance.OperateRecords = new System.Collections.Generic.List<OperateRecord>();
			// The limit is the prefix value plus the position after the prefix; nested item reads
			// advance Position, and the loop ends once Position reaches the limit.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					
					case 10:
						instance.Entitys.Add(FightEntity.DeserializeLengthDelimited(stream));
						continue;
					case 18:
						instance.Records.Add(FightRecord.DeserializeLengthDelimited(stream));
						continue;
					case 24:
						instance.FightResult = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.Statistics.Add(FightStatistics.DeserializeLengthDelimited(stream));
						continue;
					case 42:
						instance.OperateRecords.Add(OperateRecord.DeserializeLengthDelimited(stream));
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			// An item or varint that ran past the limit leaves Position beyond it and fails here,
			// instead of reading into the data that follows.
			if(stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static HeroFightReport DeserializeLength(System.IO.Stream stream, int length, HeroFightReport instance)
		{
            if (instance.Entitys == null)
                instance.Entitys = new System.Collections.Generic.List<FightEntity>();
            if (instance.Records == null)
                instance.Records = new System.Collections.Generic.List<FightRecord>();
            if (instance.Statistics == null)
                instance.Statistics = new System.Collections.Generic.List<FightStatistics>();
            if (instance.OperateRecords == null)
                instance.OperateRecords = new System.Collections.Generic.List<OperateRecord>();
            // Same as the length-delimited form, but the byte count comes from the caller instead
            // of a prefix in the stream.
            long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					
					case 10:
						instance.Entitys.Add(FightEntity.DeserializeLengthDelimited(stream));
						continue;
					case 18:
						instance.Records.Add(FightRecord.DeserializeLengthDelimited(stream));
						continue;
					case 24:
						instance.FightResult = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.Statistics.Add(FightStatistics.DeserializeLengthDelimited(stream));
						continue;
					case 42:
						instance.OperateRecords.Add(OperateRecord.DeserializeLengthDelimited(stream));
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
		
		public static void Serialize(System.IO.Stream stream, HeroFightReport instance)
		{
			// The popped stream is scratch space for every nested item and is pushed back at the
			// end so later calls can use it again.
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            if (instance.Entitys != null)
                foreach (FightEntity val in instance.Entitys)
                {
                    stream.WriteByte(10);
                    // Clearing the scratch stream before each item keeps bytes of the previous
                    // item out of this one.
                    msField.SetLength(0);
                    FightEntity.Serialize(msField, val);
                    // An item's length is known only after it is fully written, which is why it
                    // goes through the scratch stream rather than straight to the output.
                    uint length = (uint)msField.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    // GetBuffer returns the whole internal array, which can be longer than the
                    // data, so only length bytes are copied; e.g. a five-byte entity is written as
                    // 0A 05 and then those five bytes.
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            if (instance.Records != null)
                foreach (FightRecord val in instance.Records)
                {
                    stream.WriteByte(18);
                    msField.SetLength(0);
                    FightRecord.Serialize(msField, val);
                    var length = (uint)msField.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int) length);
                }
            // FightResult is always written, even when zero; a negative value is sign-extended to
            // 64 bits and takes ten varint bytes.
            stream.WriteByte(24);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.FightResult);
            // Each statistic becomes key 34 (0x22), a length and its body; e.g. key 5 and value
            // 300 give 22 05 08 05 10 AC 02.
            if (instance.Statistics != null)
                foreach (FightStatistics val in instance.Statistics)
                {
                    stream.WriteByte(34);
                    msField.SetLength(0);
                    FightStatistics.Serialize(msField, val);
                    var length = (uint)msField.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            // OperateRecord items are written last as field 5; the decoding loops here accept
            // fields in any order.
            if (instance.OperateRecords != null)
                foreach (OperateRecord val in instance.OperateRecords)
                {
                    stream.WriteByte(42);
                    msField.SetLength(0);
                    OperateRecord.Serialize(msField, val);
                    var length = (uint)msField.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int) length);
                }
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
	    public static byte[] SerializeToBytes(HeroFightReport instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(System.IO.Stream stream, HeroFightReport instance)
		{
			// Builds the whole body in an array first so its length can be written as the prefix
			// ahead of it.
			var data = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	
	}
	
}
