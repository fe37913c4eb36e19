/*
 * Holds one castle-land record and converts it to and from the protocol-buffer wire format using
 * the SilentOrbit ProtocolParser helpers. The readers come in three framings: read to the end of
 * the stream, read a varint length prefix and then that many bytes, or read a byte count the
 * caller supplies. All three use the same field dispatch, which fills an existing instance and
 * creates the PrisonInfos list when it is null. Serialize writes fields in field-number order and
 * borrows a scratch MemoryStream from ProtocolParser.Stack to size each nested CellPrisonInfo. The
 * byte-array and length-prefixed writers are built on Serialize.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Client2server
{

	/// <summary>
	/// A plain mutable carrier whose static methods check no values, so any int or long, negatives
	/// included, passes through the wire format unchanged.
	/// </summary>
	[global::System.Serializable]
	public class CastleLandInfo
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _PlayerId;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _PlayerName;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _AllianceId;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _AllianceName;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _AllianceShortName;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Lv;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _CurrentPos;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _CastleStatus;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _CoverOverTime;

		/// <summary>
		/// Stays null until a Deserialize overload or a caller sets it; Serialize writes no prisons
		/// when it is null.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Collections.Generic.List<Client2server.CellPrisonInfo> _PrisonInfos;

		/// <summary>
		/// Wire field 100, the only field whose key needs more than one byte.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _TileId;
		public long PlayerId
		{
			get { return _PlayerId; }
			set { _PlayerId = value; }
		}
		public string PlayerName
		{
			get { return _PlayerName; }
			set { _PlayerName = value; }
		}
		public long AllianceId
		{
			get { return _AllianceId; }
			set { _AllianceId = value; }
		}
		public string AllianceName
		{
			get { return _AllianceName; }
			set { _AllianceName = value; }
		}
		public string AllianceShortName
		{
			get { return _AllianceShortName; }
			set { _AllianceShortName = value; }
		}
		public int Lv
		{
			get { return _Lv; }
			set { _Lv = value; }
		}
		public int CurrentPos
		{
			get { return _CurrentPos; }
			set { _CurrentPos = value; }
		}
		public int CastleStatus
		{
			get { return _CastleStatus; }
			set { _CastleStatus = value; }
		}
		public int CoverOverTime
		{
			get { return _CoverOverTime; }
			set { _CoverOverTime = value; }
		}
		public global::System.Collections.Generic.List<Client2server.CellPrisonInfo> PrisonInfos
		{
			get { return _PrisonInfos; }
			set { _PrisonInfos = value; }
		}
		public int TileId
		{
			get { return _TileId; }
			set { _TileId = value; }
		}

		/// <summary>
		/// Reads until ReadByte returns -1, so the stream must hold exactly one message with no
		/// length prefix and nothing after it.
		/// </summary>
		public static  CastleLandInfo Deserialize(global::System.IO.Stream stream)
		{
			var instance = new CastleLandInfo();
			Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Expects the varint length prefix that SerializeLengthDelimited writes in front of the
		/// message.
		/// </summary>
		public static  CastleLandInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new CastleLandInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// The caller supplies the byte count, so no prefix is read from the stream.
		/// </summary>
		public static  CastleLandInfo DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new CastleLandInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// The whole buffer is treated as one unprefixed message.
		/// </summary>
		public static  CastleLandInfo Deserialize(byte[] buffer)
		{
			var instance = new CastleLandInfo();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Merges into the given instance rather than a fresh one.
		/// </summary>
		public static CastleLandInfo Deserialize(byte[] buffer, CastleLandInfo instance)
		{
			using(var ms= new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
        /// <summary>
        /// Fields are overwritten as they arrive, so a repeated scalar keeps its last value, and
        /// fields absent from the stream keep what the instance already held; prisons are appended
        /// to any existing list.
        /// </summary>
        public static CastleLandInfo Deserialize(global::System.IO.Stream stream, CastleLandInfo instance)
		{
			if (instance.PrisonInfos == null)
				instance.PrisonInfos = new global::System.Collections.Generic.List<Client2server.CellPrisonInfo>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				// End of stream is the only normal exit from this loop.
				if (keyByte == -1)
					break;
				// Cases match the whole first byte as a key, (field << 3) | wireType; for example
				// 18 = (2 << 3) | 2 is field 2 as length-delimited, and 48 = (6 << 3) | 0 is field
				// 6 as varint.
				switch (keyByte)
				{
					case 8:
						// Varints are read as unsigned and cast back, so a negative value written
						// as its 64-bit two's complement returns to the same long.
						instance.PlayerId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.PlayerName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.AllianceId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.AllianceName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 42:
						instance.AllianceShortName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 48:
						instance.Lv = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.CurrentPos = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.CastleStatus = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.CoverOverTime = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 82:
						// Each occurrence of field 10 adds one element, and each element carries
						// its own length prefix.
						instance.PrisonInfos.Add(Client2server.CellPrisonInfo.DeserializeLengthDelimited(stream));
						continue;
					default:
						// Any other first byte is completed into a full key here, which covers
						// field numbers of 16 and above whose keys span several bytes.
						var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0:
							// Field number 0 cannot occur in a valid message.
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						// Field 100 has key 800, which arrives as the bytes 160, 6; its value is
						// read only when it is tagged as a varint.
						case 100:					
							if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
								instance.TileId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							break;
						default:
							// Fields with no matching property are stepped over according to their
							// wire type, so their bytes do not get misread as keys.
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;
					}
					break;
				}
			}
			
			return instance;
		}
		
		public static  CastleLandInfo DeserializeLengthDelimited(global::System.IO.Stream stream, CastleLandInfo instance)
		{
			if (instance.PrisonInfos == null)
				instance.PrisonInfos = new global::System.Collections.Generic.List<Client2server.CellPrisonInfo>();
			// Worked example: a prefix of 5 read from position 0 takes one byte, so the limit
			// becomes 1 + 5 = 6. The stream must support Position.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				// A position beyond the limit means the last field ran past the declared length.
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// Reaching the end of the stream before the limit means the message was truncated.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.PlayerId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.PlayerName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.AllianceId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.AllianceName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 42:
						instance.AllianceShortName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 48:
						instance.Lv = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.CurrentPos = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.CastleStatus = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.CoverOverTime = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 82:
						instance.PrisonInfos.Add(Client2server.CellPrisonInfo.DeserializeLengthDelimited(stream));
						continue;
					default:
						var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0:
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						case 100:					
							if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
								instance.TileId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							break;
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;
					}
					break;
				}
			}
			
			return instance;
		}
		

		public static CastleLandInfo DeserializeLength(global::System.IO.Stream stream, int length, CastleLandInfo instance)
		{
			if (instance.PrisonInfos == null)
				instance.PrisonInfos = new global::System.Collections.Generic.List<Client2server.CellPrisonInfo>();
			// The limit is relative to the current position, so several messages can be read back
			// to back from a single stream.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.PlayerId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.PlayerName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.AllianceId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.AllianceName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 42:
						instance.AllianceShortName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 48:
						instance.Lv = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.CurrentPos = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.CastleStatus = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.CoverOverTime = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 82:
						instance.PrisonInfos.Add(Client2server.CellPrisonInfo.DeserializeLengthDelimited(stream));
						continue;
					default:
						var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
					switch (key.Field)
					{
						case 0:
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						case 100:					
							if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
								instance.TileId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
							break;
						default:
							global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
							break;
					}
					break;
				}
			}
			
			return instance;
		}
		
		public static void Serialize(global::System.IO.Stream stream, CastleLandInfo instance)
		{
			// Borrowed scratch buffer for the nested messages, returned to the shared stack at the
			// end of this method.
			var msField = (global::System.IO.MemoryStream)global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// Varint fields are written even when they are zero; a zero costs a key byte plus one
			// value byte.
			stream.WriteByte(8);
			// A negative long is written as a 10-byte varint of its two's complement.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
			// Null strings are left out entirely, so a reader into a fresh instance gets null
			// back, while an empty string is written with length 0.
			if(instance.PlayerName != null)
			{
				stream.WriteByte(18);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
			}
			stream.WriteByte(24);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
			if(instance.AllianceName != null)
			{
				stream.WriteByte(34);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AllianceName));
			}
			if(instance.AllianceShortName != null)
			{
				stream.WriteByte(42);
				SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AllianceShortName));
			}
			stream.WriteByte(48);
			// Casting a negative int to ulong sign-extends it, so Lv = -1 becomes a 10-byte varint
			// and the (int) cast on read yields -1 again.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Lv);
			stream.WriteByte(56);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.CurrentPos);
			stream.WriteByte(64);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.CastleStatus);
			stream.WriteByte(72);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.CoverOverTime);
			// When PrisonInfos is null no field-10 entries are written, and a reader sees the same
			// result as for an empty list.
			if(instance.PrisonInfos != null)
			{
				foreach(var itemPrisonInfos in instance.PrisonInfos)
				{
					stream.WriteByte(82);
					// Clearing the scratch stream before each item keeps an earlier prison's bytes
					// out of the next length.
					msField.SetLength(0);
					Client2server.CellPrisonInfo.Serialize(msField, itemPrisonInfos);
					// Each element is serialized first so that its byte length is known before the
					// length prefix is written.
					uint msLengthField = (uint)msField.Length;
					SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msLengthField);
					// GetBuffer can return an array larger than the data, so only the first
					// msLengthField bytes are copied.
					stream.Write(msField.GetBuffer(), 0, (int)msLengthField);
				}
			}
			// The two-byte varint key for field 100 with wire type 0: 800 = 0x320, where the low
			// seven bits 0x20 with the continuation bit set give 160 and 800 >> 7 gives 6.
			stream.WriteByte(160);
			stream.WriteByte(6);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.TileId);
			// Returns the scratch stream so later Serialize calls can reuse it.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		

		/// <summary>
		/// ToArray copies only the bytes written, unlike GetBuffer.
		/// </summary>
		public static byte[] SerializeToBytes(CastleLandInfo instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Writes the varint length before the body, which is the framing
		/// DeserializeLengthDelimited reads back.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, CastleLandInfo instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
			stream.Write(buffer, 0, buffer.Length);

		}
	}

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
