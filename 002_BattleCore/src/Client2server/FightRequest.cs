/*
 * Reads and writes a fight request in the Protocol Buffers wire format. BehaviorType is a varint
 * in field 1, and there are three repeated nested messages: IntPropertys as field 2,
 * ArrayPropertys as field 4 and Entitys as field 5. Each element travels as its own
 * length-prefixed block and is handed to that element type's Serialize or
 * DeserializeLengthDelimited. The three read loops share one field switch and differ only in where
 * they stop; FightRecord reaches this type through the length-delimited reader.
 */
namespace Client2server
{
	#region Sample/company.proj2.mvc/FightRequest.cs
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using SilentOrbit.ProtocolBuffers;

	[global::System.Serializable]
	public class FightRequest
	{
		public FightRequest() {}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _BehaviorType;
		public int BehaviorType
		{
			get { return _BehaviorType; }
			set { _BehaviorType = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<IntProperty> _IntPropertys;
		public List<IntProperty> IntPropertys
		{
			get { return _IntPropertys; }
			set { _IntPropertys = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<ArrayProperty> _ArrayPropertys;
		public List<ArrayProperty> ArrayPropertys
		{
			get { return _ArrayPropertys; }
			set { _ArrayPropertys = value; }
		}
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<FightEntity> _Entitys;
		public List<FightEntity> Entitys
		{
			get { return _Entitys; }
			set { _Entitys = value; }
		}

		public static FightRequest Deserialize(Stream stream)
		{
			var instance = new FightRequest();
			Deserialize(stream, instance);

			return instance;
		}

		public static FightRequest DeserializeLengthDelimited(Stream stream)
		{
			var instance = new FightRequest();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static FightRequest DeserializeLength(Stream stream, int length)
		{
			var instance = new FightRequest();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static FightRequest Deserialize(byte[] buffer)
		{
			var instance = new FightRequest();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static FightRequest Deserialize(byte[] buffer, FightRequest instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Before reading, any null list is created, so after a read all three lists are non-null,
		/// and empty when the data had no such elements. Existing lists are kept and appended to,
		/// so reading into a reused instance adds elements rather than replacing them.
		/// </summary>
		public static FightRequest Deserialize(Stream stream, FightRequest instance)

		{
			if(instance.IntPropertys == null)
				instance.IntPropertys = new List<IntProperty>();

			if(instance.ArrayPropertys == null)
				instance.ArrayPropertys = new List<ArrayProperty>();

			if(instance.Entitys == null)
				instance.Entitys = new List<FightEntity>();

			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1) 
        {
          break;
        }
			  // 18, 34 and 42 are fields 2, 4 and 5 with wire type 2, computed as (field << 3) |
			  // 2. Each occurrence adds one element, so list order follows the order of the blocks
			  // in the stream.
			  switch (keyByte)
			  {
			    case 8:
			    instance.BehaviorType = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 18:
			    instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
			    continue;
			    case 34:
			    instance.ArrayPropertys.Add(ArrayProperty.DeserializeLengthDelimited(stream));
			    continue;
			    case 42:
			    instance.Entitys.Add(FightEntity.DeserializeLengthDelimited(stream));
			    continue;
			    default:
						// Unmatched keys, including those longer than one byte, are decoded from
						// this first byte. A key naming field 0 is rejected, and any other is
						// skipped by wire type.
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

		public static FightRequest DeserializeLengthDelimited(Stream stream, FightRequest instance)
		{
			if(instance.IntPropertys == null)
				instance.IntPropertys = new List<IntProperty>();

			if(instance.ArrayPropertys == null)
				instance.ArrayPropertys = new List<ArrayProperty>();

			if(instance.Entitys == null)
				instance.Entitys = new List<FightEntity>();
			// The varint prefix gives the message size, and adding the position after it marks
			// where this message ends. This keeps a following sibling block in the stream from
			// being consumed.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				// Stopping exactly at the limit ends the message. A position past it means an
				// element overran the declared size.
				if (stream.Position >= limit)
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				int keyByte = stream.ReadByte();
				// Reaching end of stream before the limit throws, since the prefix promised more
				// bytes.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
			  {
			    case 8:
			    instance.BehaviorType = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 18:
			    instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
			    continue;
			    case 34:
			    instance.ArrayPropertys.Add(ArrayProperty.DeserializeLengthDelimited(stream));
			    continue;
			    case 42:
			    instance.Entitys.Add(FightEntity.DeserializeLengthDelimited(stream));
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

		public static FightRequest DeserializeLength(Stream stream, int length, FightRequest instance)

		{
			if(instance.IntPropertys == null)
				instance.IntPropertys = new List<IntProperty>();

			if(instance.ArrayPropertys == null)
				instance.ArrayPropertys = new List<ArrayProperty>();

			if(instance.Entitys == null)
				instance.Entitys = new List<FightEntity>();
			// The caller gives the size, so no prefix is read. With length 0 the loop exits at
			// once and only the lists are set up.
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
			    instance.BehaviorType = (int)ProtocolParser.ReadUInt64(stream);
			    continue;
			    case 18:
			    instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
			    continue;
			    case 34:
			    instance.ArrayPropertys.Add(ArrayProperty.DeserializeLengthDelimited(stream));
			    continue;
			    case 42:
			    instance.Entitys.Add(FightEntity.DeserializeLengthDelimited(stream));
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
		/// BehaviorType is written every time, even when zero. A null list and an empty list both
		/// write nothing, so a reader cannot tell them apart and will produce empty lists.
		/// </summary>
		public static void Serialize(Stream stream, FightRequest instance)
		{

			// One scratch stream from ProtocolParser.Stack serves all three element loops and is
			// pushed back at the end.
			var msField = ProtocolParser.Stack.Pop();

			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.BehaviorType);
			if(instance.IntPropertys != null)
			{
				foreach (IntProperty x in instance.IntPropertys)
				{
					stream.WriteByte(18);
					// Each element is serialized alone into the cleared scratch stream, so its
					// length is known before its bytes are copied out. For a 5-byte element the
					// output is 18, then the varint 5, then those 5 bytes.
					msField.SetLength(0);
					IntProperty.Serialize(msField, x);
					uint keyFixer_IntPropertys = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, keyFixer_IntPropertys);
					// GetBuffer returns the whole backing array, which may be larger than the
					// data, so only the measured length is written.
					stream.Write(msField.GetBuffer(), 0, (int)keyFixer_IntPropertys);
				}
			}
			
			if(instance.ArrayPropertys != null)
			{
				foreach (ArrayProperty x1 in instance.ArrayPropertys)
				{
					stream.WriteByte(34);
					msField.SetLength(0);
					ArrayProperty.Serialize(msField, x1);
					uint keyFixer_ArrayPropertys = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, keyFixer_ArrayPropertys);
					stream.Write(msField.GetBuffer(), 0, (int)keyFixer_ArrayPropertys);
				}
			}
			
			if(instance.Entitys != null)
			{
				foreach (FightEntity x2 in instance.Entitys)
				{
					stream.WriteByte(42);
					msField.SetLength(0);
					FightEntity.Serialize(msField, x2);
					uint keyFixer_Entitys = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, keyFixer_Entitys);
					stream.Write(msField.GetBuffer(), 0, (int)keyFixer_Entitys);
				}
			}
			ProtocolParser.Stack.Push(msField);
		}
		
		/// <summary>
		/// ToArray copies only the bytes written, so the result is exactly the message.
		/// </summary>
		public static byte[] SerializeToBytes(FightRequest instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Serializes to a temporary array first, because the varint length prefix must be written
		/// before the message bytes.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, FightRequest instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}

	#endregion


}
