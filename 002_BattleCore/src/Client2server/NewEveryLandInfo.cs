/*
 * Reads and writes one land record in Protocol Buffers wire format. It holds five integer values
 * as varint fields 1 to 5, plus up to seven optional nested messages, each stored as a
 * length-prefixed field. Every Deserialize variant builds or fills an instance by reading one key
 * byte at a time, matching it against the fixed keys the class knows, and skipping any other field
 * through ProtocolParser. The variants differ only in where they stop: at end of stream, at a
 * length read from a varint prefix, or at a length the caller gives. Serialize writes the fields
 * in field-number order and borrows a scratch MemoryStream from ProtocolParser.Stack to measure
 * each nested message before writing its length.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Client2server
{
	/// <summary>
	/// Plain data holder: the five int values default to 0 and each nested info reference defaults
	/// to null, which the serializer treats as an absent field.
	/// </summary>
	[global::System.Serializable]
	public class NewEveryLandInfo
	{
		/// <summary>
		/// Backing fields are hidden from the debugger so each value appears once, through its
		/// property.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _X = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _Y = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _GridX = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _GridY = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _CellType = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ResLandInfo _ResInfo = null;
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		BossLandInfo _BossLandInfo = null;
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		RelicLandInfo _RelicInfo = null;
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		CastleLandInfo _CastleInfo = null;
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		WonderLandInfo _WonderInfo = null;
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		BelongLandInfo _BelongInfo = null;
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		WorldWonderLandInfo _WorldWonderInfo = null;
		public NewEveryLandInfo()
		{
		}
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
		public int GridX
		{
			get { return _GridX; }
			set { _GridX = value; }
		}
		public int GridY
		{
			get { return _GridY; }
			set { _GridY = value; }
		}
		public int CellType
		{
			get { return _CellType; }
			set { _CellType = value; }
		}
		public ResLandInfo ResInfo
		{
			get { return _ResInfo; }
			set { _ResInfo = value; }
		}
		public BossLandInfo BossLandInfo
		{
			get { return _BossLandInfo; }
			set { _BossLandInfo = value; }
		}
		public RelicLandInfo RelicInfo
		{
			get { return _RelicInfo; }
			set { _RelicInfo = value; }
		}
		public CastleLandInfo CastleInfo
		{
			get { return _CastleInfo; }
			set { _CastleInfo = value; }
		}
		public WonderLandInfo WonderInfo
		{
			get { return _WonderInfo; }
			set { _WonderInfo = value; }
		}
		public BelongLandInfo BelongInfo
		{
			get { return _BelongInfo; }
			set { _BelongInfo = value; }
		}
		public WorldWonderLandInfo WorldWonderInfo
		{
			get { return _WorldWonderInfo; }
			set { _WorldWonderInfo = value; }
		}
		/// <summary>
		/// Reads fields until the stream ends, so the stream must hold this message and nothing
		/// after it.
		/// </summary>
		public static NewEveryLandInfo Deserialize(Stream stream)
		{
			var instance = new NewEveryLandInfo();
			Deserialize(stream, instance);
			return instance;
		}
		/// <summary>
		/// Expects a varint byte-length prefix before the fields; reading stops after exactly that
		/// many bytes, leaving any data that follows unread.
		/// </summary>
		public static NewEveryLandInfo DeserializeLengthDelimited(Stream stream)
		{
			var instance = new NewEveryLandInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		/// <summary>
		/// The caller supplies the byte count instead of a prefix; the stream must report Position,
		/// because the limit is measured from it.
		/// </summary>
		public static NewEveryLandInfo DeserializeLength(Stream stream, int length)
		{
			var instance = new NewEveryLandInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		/// <summary>
		/// Wraps the whole buffer in a MemoryStream, so the buffer must contain only this message.
		/// </summary>
		public static NewEveryLandInfo Deserialize(byte[] buffer)
		{
			var instance = new NewEveryLandInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		/// <summary>
		/// Merges into an existing instance: fields present in the buffer overwrite or merge into
		/// it, and fields absent from it keep their current values.
		/// </summary>
		public static NewEveryLandInfo Deserialize(byte[] buffer, NewEveryLandInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		/// <summary>
		/// Core reader behind the byte-array overloads; reaching the end of the stream between
		/// fields is its only normal exit.
		/// </summary>
		public static NewEveryLandInfo Deserialize(Stream stream, NewEveryLandInfo instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Each known key is a single byte: the field number shifted left by three, or-ed
				// with the wire type. For example 8 is field 1 with wire type 0 (varint), and 50
				// is (6 << 3) | 2, field 6 as a length-delimited message.
				switch (keyByte)
				{
					case 8:
						// Varints are read as 64-bit values and truncated to int. A negative
						// value, which Serialize writes as a sign-extended ten-byte varint (-1
						// becomes 0xFFFFFFFFFFFFFFFF), truncates back to -1.
						instance.X = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Y = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.GridX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.GridY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.CellType = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						// If a nested message is already set, by an earlier occurrence of this
						// field or by the caller, the new bytes are merged into it rather than
						// replacing it, matching protobuf's rule that repeated embedded messages
						// merge.
						if(instance.ResInfo == null)
							instance.ResInfo = ResLandInfo.DeserializeLengthDelimited(stream);
						else
							ResLandInfo.DeserializeLengthDelimited(stream, instance.ResInfo);
						continue;
					case 58:
						if(instance.BossLandInfo == null)
							instance.BossLandInfo = BossLandInfo.DeserializeLengthDelimited(stream);
						else
							BossLandInfo.DeserializeLengthDelimited(stream, instance.BossLandInfo);
						continue;
					// Key 74 is field 9; the keys go from field 7 straight to 9, so a field 8 in
					// the stream reaches the generic skip path below.
					case 74:
						if(instance.RelicInfo == null)
							instance.RelicInfo = RelicLandInfo.DeserializeLengthDelimited(stream);
						else
							RelicLandInfo.DeserializeLengthDelimited(stream, instance.RelicInfo);
						continue;
					case 82:
						if(instance.CastleInfo == null)
							instance.CastleInfo = CastleLandInfo.DeserializeLengthDelimited(stream);
						else
							CastleLandInfo.DeserializeLengthDelimited(stream, instance.CastleInfo);
						continue;
					case 90:
						if(instance.WonderInfo == null)
							instance.WonderInfo = WonderLandInfo.DeserializeLengthDelimited(stream);
						else
							WonderLandInfo.DeserializeLengthDelimited(stream, instance.WonderInfo);
						continue;
					case 98:
						if(instance.BelongInfo == null)
							instance.BelongInfo = BelongLandInfo.DeserializeLengthDelimited(stream);
						else
							BelongLandInfo.DeserializeLengthDelimited(stream, instance.BelongInfo);
						continue;
					case 106:
						if(instance.WorldWonderInfo == null)
							instance.WorldWonderInfo = WorldWonderLandInfo.DeserializeLengthDelimited(stream);
						else
							WorldWonderLandInfo.DeserializeLengthDelimited(stream, instance.WorldWonderInfo);
						continue;
				}
				// Reached only for keys not matched above; ReadKey decodes the full key starting
				// from the byte already consumed, and that key may span more bytes when the field
				// number is above 15.
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				// Field number 0 is never valid in protobuf, so it signals a corrupt or misaligned
				// stream rather than an unknown field.
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				// Unknown fields are discarded, not kept, so serializing the instance again drops
				// them.
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}
		public static NewEveryLandInfo DeserializeLengthDelimited(Stream stream, NewEveryLandInfo instance)
		{
			// The length prefix is read first and the limit is an absolute stream position, so the
			// stream must support Position. Example: a prefix of 12 read when Position is then 40
			// gives a limit of 52.
			long length = ProtocolParser.ReadUInt32(stream);
			long limit = stream.Position + length;
			while (true)
			{
				// Landing exactly on the limit ends the message; passing it means a field ran past
				// the declared length, which is an error rather than a silent stop.
				if (stream.Position >= limit)
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				int keyByte = stream.ReadByte();
				// Inside a declared length, end of stream means the data is truncated, unlike the
				// top-level reader, where it is the normal exit.
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.X = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Y = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.GridX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.GridY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.CellType = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						// Nested messages read their own length prefix, so the outer limit check
						// runs only between fields and catches any overshoot afterwards.
						if(instance.ResInfo == null)
							instance.ResInfo = ResLandInfo.DeserializeLengthDelimited(stream);
						else
							ResLandInfo.DeserializeLengthDelimited(stream, instance.ResInfo);
						continue;
					case 58:
						if(instance.BossLandInfo == null)
							instance.BossLandInfo = BossLandInfo.DeserializeLengthDelimited(stream);
						else
							BossLandInfo.DeserializeLengthDelimited(stream, instance.BossLandInfo);
						continue;
					case 74:
						if(instance.RelicInfo == null)
							instance.RelicInfo = RelicLandInfo.DeserializeLengthDelimited(stream);
						else
							RelicLandInfo.DeserializeLengthDelimited(stream, instance.RelicInfo);
						continue;
					case 82:
						if(instance.CastleInfo == null)
							instance.CastleInfo = CastleLandInfo.DeserializeLengthDelimited(stream);
						else
							CastleLandInfo.DeserializeLengthDelimited(stream, instance.CastleInfo);
						continue;
					case 90:
						if(instance.WonderInfo == null)
							instance.WonderInfo = WonderLandInfo.DeserializeLengthDelimited(stream);
						else
							WonderLandInfo.DeserializeLengthDelimited(stream, instance.WonderInfo);
						continue;
					case 98:
						if(instance.BelongInfo == null)
							instance.BelongInfo = BelongLandInfo.DeserializeLengthDelimited(stream);
						else
							BelongLandInfo.DeserializeLengthDelimited(stream, instance.BelongInfo);
						continue;
					case 106:
						if(instance.WorldWonderInfo == null)
							instance.WorldWonderInfo = WorldWonderLandInfo.DeserializeLengthDelimited(stream);
						else
							WorldWonderLandInfo.DeserializeLengthDelimited(stream, instance.WorldWonderInfo);
						continue;
				}
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}
		public static NewEveryLandInfo DeserializeLength(Stream stream, int length, NewEveryLandInfo instance)
		{
			// Same loop as the length-delimited reader, but no prefix is consumed; a length of 0
			// returns the instance unchanged straight away.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.X = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Y = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.GridX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.GridY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.CellType = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						if(instance.ResInfo == null)
							instance.ResInfo = ResLandInfo.DeserializeLengthDelimited(stream);
						else
							ResLandInfo.DeserializeLengthDelimited(stream, instance.ResInfo);
						continue;
					case 58:
						if(instance.BossLandInfo == null)
							instance.BossLandInfo = BossLandInfo.DeserializeLengthDelimited(stream);
						else
							BossLandInfo.DeserializeLengthDelimited(stream, instance.BossLandInfo);
						continue;
					case 74:
						if(instance.RelicInfo == null)
							instance.RelicInfo = RelicLandInfo.DeserializeLengthDelimited(stream);
						else
							RelicLandInfo.DeserializeLengthDelimited(stream, instance.RelicInfo);
						continue;
					case 82:
						if(instance.CastleInfo == null)
							instance.CastleInfo = CastleLandInfo.DeserializeLengthDelimited(stream);
						else
							CastleLandInfo.DeserializeLengthDelimited(stream, instance.CastleInfo);
						continue;
					case 90:
						if(instance.WonderInfo == null)
							instance.WonderInfo = WonderLandInfo.DeserializeLengthDelimited(stream);
						else
							WonderLandInfo.DeserializeLengthDelimited(stream, instance.WonderInfo);
						continue;
					case 98:
						if(instance.BelongInfo == null)
							instance.BelongInfo = BelongLandInfo.DeserializeLengthDelimited(stream);
						else
							BelongLandInfo.DeserializeLengthDelimited(stream, instance.BelongInfo);
						continue;
					case 106:
						if(instance.WorldWonderInfo == null)
							instance.WorldWonderInfo = WorldWonderLandInfo.DeserializeLengthDelimited(stream);
						else
							WorldWonderLandInfo.DeserializeLengthDelimited(stream, instance.WorldWonderInfo);
						continue;
				}
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}
		/// <summary>
		/// Writes the scalars unconditionally, even when they are 0, so every output contains
		/// fields 1 to 5; nested messages are written only when non-null.
		/// </summary>
		public static void Serialize(Stream stream, NewEveryLandInfo instance)
		{
			// Scratch stream borrowed from a shared pool and returned at the end; it is reused for
			// every nested field below.
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			// Casting an int to ulong sign-extends, so a negative value takes ten varint bytes
			// while a small positive one takes one.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.X);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Y);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.GridX);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.GridY);
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.CellType);
			if (instance.ResInfo != null)
			{
				stream.WriteByte(50);
				// Clearing the scratch stream before each nested message keeps the previous
				// message's bytes out of this length and payload.
				msField.SetLength(0);
				ResLandInfo.Serialize(msField, instance.ResInfo);
				// The length is measured after serialization because the prefix must come before
				// the bytes. For a 20-byte payload the output is key 50, varint 20, then the 20
				// bytes.
				uint msKey = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, msKey);
				// GetBuffer returns the underlying array, which can be longer than the written
				// data, so only msKey bytes are copied.
				stream.Write(msField.GetBuffer(), 0, (int)msKey);
			}
			if (instance.BossLandInfo != null)
			{
				stream.WriteByte(58);
				msField.SetLength(0);
				BossLandInfo.Serialize(msField, instance.BossLandInfo);
				uint msKey = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, msKey);
				stream.Write(msField.GetBuffer(), 0, (int)msKey);
			}
			if (instance.RelicInfo != null)
			{
				stream.WriteByte(74);
				msField.SetLength(0);
				RelicLandInfo.Serialize(msField, instance.RelicInfo);
				uint msKey = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, msKey);
				stream.Write(msField.GetBuffer(), 0, (int)msKey);
			}
			if (instance.CastleInfo != null)
			{
				stream.WriteByte(82);
				msField.SetLength(0);
				CastleLandInfo.Serialize(msField, instance.CastleInfo);
				uint msKey = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, msKey);
				stream.Write(msField.GetBuffer(), 0, (int)msKey);
			}
			if (instance.WonderInfo != null)
			{
				stream.WriteByte(90);
				msField.SetLength(0);
				WonderLandInfo.Serialize(msField, instance.WonderInfo);
				uint msKey = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, msKey);
				stream.Write(msField.GetBuffer(), 0, (int)msKey);
			}
			if (instance.BelongInfo != null)
			{
				stream.WriteByte(98);
				msField.SetLength(0);
				BelongLandInfo.Serialize(msField, instance.BelongInfo);
				uint msKey = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, msKey);
				stream.Write(msField.GetBuffer(), 0, (int)msKey);
			}
			if (instance.WorldWonderInfo != null)
			{
				stream.WriteByte(106);
				msField.SetLength(0);
				WorldWonderLandInfo.Serialize(msField, instance.WorldWonderInfo);
				uint msKey = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, msKey);
				stream.Write(msField.GetBuffer(), 0, (int)msKey);
			}
			// Returning the stream to the pool lets later Serialize calls reuse it.
			ProtocolParser.Stack.Push(msField);
		}
		/// <summary>
		/// Returns a new array copied from the MemoryStream, holding the message without any length
		/// prefix.
		/// </summary>
		public static byte[] SerializeToBytes(NewEveryLandInfo instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		/// <summary>
		/// Serializes fully into an array first, so the exact byte count is known before the varint
		/// prefix is written; the output matches what DeserializeLengthDelimited expects.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, NewEveryLandInfo instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}

}
