/*
 * Holds four integers, Frame, EntityId, LaunchUniqueSkill and ResetLaunchUniqueSkillFlag, as
 * varint fields 1 to 4 of a protocol buffer message, and converts them to and from that wire
 * format. HeroFightReport carries a list of these as its field 5 and reads each one through
 * DeserializeLengthDelimited, which stops at the end set by the length prefix. The overloads that
 * create an instance hand off to those that fill a given one. The three stream variants differ
 * only in how the end of the message is found.
 */
namespace Client2server
{
	/// <summary>
	/// Client2server.OperateRecord
	/// </summary>
	[global::System.Serializable]
	public class OperateRecord
	{
	
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Frame;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _EntityId;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _LaunchUniqueSkill;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _ResetLaunchUniqueSkillFlag;
	
		public OperateRecord() {}
	
	
	
		/// <summary>
		/// 帧数
		/// </summary>
		
		public int Frame
		{
			get { return _Frame; }
			set { _Frame = value; }
		}
	
		/// <summary>
		/// 实例Id
		/// </summary>
		
		public int EntityId
		{
			get { return _EntityId; }
			set { _EntityId = value; }
		}
	
		/// <summary>
		/// 释放绝技
		/// </summary>
		
		public int LaunchUniqueSkill
		{
			get { return _LaunchUniqueSkill; }
			set { _LaunchUniqueSkill = value; }
		}
	
		/// <summary>
		/// 重置释放绝技标载（1重置成功）
		/// </summary>
		
		public int ResetLaunchUniqueSkillFlag
		{
			get { return _ResetLaunchUniqueSkillFlag; }
			set { _ResetLaunchUniqueSkillFlag = value; }
		}
	
	
	
		/// <summary>
		/// Reads until end of stream, so nothing may follow the message in the stream.
		/// </summary>
		public static OperateRecord Deserialize(System.IO.Stream stream)
		{
			var instance = new OperateRecord();
			Deserialize(stream, instance);
			return instance;
		}
			
		public static OperateRecord DeserializeLengthDelimited(System.IO.Stream stream)
		{
			var instance = new OperateRecord();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static OperateRecord DeserializeLength(System.IO.Stream stream, int length)
		{
			var instance = new OperateRecord();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static OperateRecord Deserialize(byte[] buffer)
		{
			var instance = new OperateRecord();
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fills the given instance: fields missing from the buffer keep their earlier values, and
		/// a field seen twice keeps the last value read.
		/// </summary>
		public static OperateRecord Deserialize(byte[] buffer, OperateRecord instance)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static OperateRecord Deserialize(System.IO.Stream stream, OperateRecord instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					
					// Keys 8, 16, 24 and 32 are fields 1 to 4 with wire type 0 (varint), as (field
					// << 3) | 0. Each value is read as 64 bits and cast to int, which keeps the
					// low 32 bits.
					case 8:
						instance.Frame = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.EntityId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.LaunchUniqueSkill = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.ResetLaunchUniqueSkillFlag = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				// Unknown keys are decoded and their values skipped; field 0 means the stream is
				// out of step, and decoding stops with an exception.
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}
		
		public static OperateRecord DeserializeLengthDelimited(System.IO.Stream stream, OperateRecord instance)
		{
			// The limit is the prefix value plus the position after the prefix; a prefix of 8 read
			// at Position 0 takes one byte, so the limit is 9.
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
						instance.Frame = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.EntityId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.LaunchUniqueSkill = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.ResetLaunchUniqueSkillFlag = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
				}
				
				var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
			}
			// Position past the limit means a value crossed into the bytes after this record, and
			// that is reported rather than ignored.
			if(stream.Position != limit)
				throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static OperateRecord DeserializeLength(System.IO.Stream stream, int length, OperateRecord instance)
		{
			// The caller supplies the byte count; a length of 0 reads nothing and returns the
			// instance unchanged.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					
					case 8:
						instance.Frame = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.EntityId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.LaunchUniqueSkill = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.ResetLaunchUniqueSkillFlag = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
		
		public static void Serialize(System.IO.Stream stream, OperateRecord instance)
		{
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// All four fields are written even when zero; e.g. Frame 120, EntityId 3 and the other
			// two 0 give the eight bytes 08 78 10 03 18 00 20 00.
			stream.WriteByte(8);
			// The cast sign-extends a negative int, so -1 becomes 0xFFFFFFFFFFFFFFFF and takes ten
			// varint bytes; the int cast on reading restores -1.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Frame);
			stream.WriteByte(16);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.EntityId);
			stream.WriteByte(24);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.LaunchUniqueSkill);
			stream.WriteByte(32);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ResetLaunchUniqueSkillFlag);
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
	    public static byte[] SerializeToBytes(OperateRecord instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(System.IO.Stream stream, OperateRecord instance)
		{
			// The body goes to an array first because its length must be written before it; the
			// eight-byte example above gets the prefix byte 08.
			var data = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	
	}
	
}
