/*
 * Maps a land-ownership record (player, alliance tag, ownership time, nested battle summary, tile)
 * to and from the protobuf wire format. Every reader loops over key bytes, stores each known
 * field, and skips unknown ones. The readers differ only in where they stop: at end of stream, at
 * a varint length prefix, or at a length the caller passes in. Serialize writes the fields in a
 * fixed order. It borrows a scratch stream from ProtocolParser.Stack so it can measure the nested
 * message before writing its length prefix.
 */
using System.Diagnostics;
using global::System;
using global::System.Collections.Generic;
using global::System.IO;
using global::System.Text;
using global::SilentOrbit.ProtocolBuffers;

namespace Client2server
{
	[global::System.Serializable]
	public class BelongLandInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _PlayerId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _PlayerName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _PhotoId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _AllianceShortName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _BelongOverTime;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BattleSimpleRs _BattleSimpleRs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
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
		public int PhotoId
		{
			get { return _PhotoId; }
			set { _PhotoId = value; }
		}
		public string AllianceShortName
		{
			get { return _AllianceShortName; }
			set { _AllianceShortName = value; }
		}
		public int BelongOverTime
		{
			get { return _BelongOverTime; }
			set { _BelongOverTime = value; }
		}
		public BattleSimpleRs BattleSimpleRs
		{
			get { return _BattleSimpleRs; }
			set { _BattleSimpleRs = value; }
		}
		public int TileId
		{
			get { return _TileId; }
			set { _TileId = value; }
		}

		public static BelongLandInfo Deserialize(Stream stream)
		{
			BelongLandInfo instance = new BelongLandInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static BelongLandInfo DeserializeLengthDelimited(Stream stream)
		{
			BelongLandInfo instance = new BelongLandInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static BelongLandInfo DeserializeLength(Stream stream, int length)
		{
			BelongLandInfo instance = new BelongLandInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static BelongLandInfo Deserialize(byte[] buffer)
		{
			BelongLandInfo instance = new BelongLandInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Merges into the given instance instead of a fresh one. Fields missing from the buffer
		/// keep their current values.
		/// </summary>
		public static BelongLandInfo Deserialize(byte[] buffer, BelongLandInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads until ReadByte returns -1, so the stream must hold exactly one message with no
		/// prefix. A repeated scalar field overwrites the earlier value, so the last one wins.
		/// </summary>
		public static BelongLandInfo Deserialize(Stream stream, BelongLandInfo instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Single-byte keys are (field << 3) | wire type: 8 is field 1 as a varint, 18 is
				// field 2 length-delimited, and so on up to 50 for field 6. Field 100 needs a
				// two-byte key, so it reaches the default branch.
				switch (keyByte)
				{
					case 8:
						instance.PlayerId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.PlayerName = ProtocolParser.ReadString(stream);
						continue;
					case 24:
						// The cast keeps the low 32 bits. A negative int written as a
						// sign-extended 64-bit varint comes back unchanged: -1 is read as
						// 0xFFFFFFFFFFFFFFFF and then cast to -1.
						instance.PhotoId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.AllianceShortName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.BelongOverTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						if (instance.BattleSimpleRs == null)
							instance.BattleSimpleRs = Client2server.BattleSimpleRs.DeserializeLengthDelimited(stream);
						else
							Client2server.BattleSimpleRs.DeserializeLengthDelimited(stream, instance.BattleSimpleRs);
						continue;
					default:
						// Decodes the full varint key whose first byte was already consumed. Field
						// 100 with varint wire type arrives here as bytes 160, 6.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							case 100:
								if(key.WireType == Wire.Varint)
								{
									instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
									continue;
								}
								break;
							default:
								// Unknown fields are read past according to their wire type, so
								// newer senders can add fields without breaking this reader.
								ProtocolParser.SkipKey(stream, key);
								break;
						}
						break;
				}
			}

			return instance;
		}

		public static BelongLandInfo DeserializeLengthDelimited(Stream stream, BelongLandInfo instance)
		{
			// The limit is an absolute stream position, so the stream must support Position. For
			// example, a prefix of 12 read when Position is 3 stops the loop at 15.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				// Stopping exactly at the limit ends the message. A field that runs past it means
				// the prefix and the content disagree, and that throws.
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// Inside a bounded message, running out of bytes before the limit is an error
				// rather than a normal end.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.PlayerId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.PlayerName = ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.PhotoId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.AllianceShortName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.BelongOverTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						if (instance.BattleSimpleRs == null)
							instance.BattleSimpleRs = Client2server.BattleSimpleRs.DeserializeLengthDelimited(stream);
						else
							Client2server.BattleSimpleRs.DeserializeLengthDelimited(stream, instance.BattleSimpleRs);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							case 100:
								if(key.WireType == Wire.Varint)
								{
									instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
									continue;
								}
								break;
							default:
								ProtocolParser.SkipKey(stream, key);
								break;
						}
						break;
				}
			}

			return instance;
		}

		public static BelongLandInfo DeserializeLength(Stream stream, int length, BelongLandInfo instance)
		{
			// Works like DeserializeLengthDelimited, but the caller supplies the byte count
			// instead of a prefix read from the stream.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.PlayerId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.PlayerName = ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.PhotoId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.AllianceShortName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.BelongOverTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						if (instance.BattleSimpleRs == null)
							instance.BattleSimpleRs = Client2server.BattleSimpleRs.DeserializeLengthDelimited(stream);
						else
							Client2server.BattleSimpleRs.DeserializeLengthDelimited(stream, instance.BattleSimpleRs);
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						switch (key.Field)
						{
							case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							case 100:
								if(key.WireType == Wire.Varint)
								{
									instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
									continue;
								}
								break;
							default:
								ProtocolParser.SkipKey(stream, key);
								break;
						}
						break;
				}
			}

			return instance;
		}

		public static void Serialize(Stream stream, BelongLandInfo instance)
		{
			// The scratch stream is returned to the shared stack at the end of the method. Nested
			// Serialize calls pop their own scratch streams, so this one is not disturbed while
			// BattleSimpleRs is written.
			var msField50 = ProtocolParser.Stack.Pop();

			// Numeric fields are written even when zero. Strings and the nested message are
			// written only when non-null.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
			if (instance.PlayerName != null)
			{
				stream.WriteByte(18);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.PlayerName));
			}
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PhotoId);
			if (instance.AllianceShortName != null)
			{
				stream.WriteByte(34);
				ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.AllianceShortName));
			}
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.BelongOverTime);
			if (instance.BattleSimpleRs != null)
			{
				stream.WriteByte(50);
				// Clears any bytes left from earlier use, so the measured length covers only this
				// nested message.
				msField50.SetLength(0);
				Client2server.BattleSimpleRs.Serialize(msField50, instance.BattleSimpleRs);
				uint length = (uint)msField50.Length;
				ProtocolParser.WriteUInt32(stream, length);
				// GetBuffer exposes the whole internal array, which can be larger than the
				// content. Only the first length bytes are copied.
				stream.Write(msField50.GetBuffer(), 0, (int)length);
			}
			// 160, 6 is the varint encoding of key 800, which is field 100 shifted left by 3, with
			// wire type 0.
			stream.WriteByte(160);
			stream.WriteByte(6);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.TileId);

			ProtocolParser.Stack.Push(msField50);
		}

		public static byte[] SerializeToBytes(BelongLandInfo instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray copies only the written bytes, so the result has exactly the message's
				// length.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, BelongLandInfo instance)
		{
			// Serializes to an array first because the length prefix must be written before the
			// message body.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
}
