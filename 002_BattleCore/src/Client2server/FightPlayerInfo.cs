/*
 * Defines a player record and converts it to and from the Protocol Buffers wire format through the
 * SilentOrbit ProtocolParser helpers. Every Deserialize overload ends in one of two loops: one
 * reads keys until the stream runs out, and the other stops at a byte limit taken from a length
 * prefix or a caller-given length. Serialize writes the fields in a fixed order of rising field
 * number. SerializeToBytes and SerializeLengthDelimited build on Serialize by going through a
 * MemoryStream. The byte-array overloads wrap the buffer in a MemoryStream and use the read-to-end
 * loop, so the buffer must hold exactly one message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using SilentOrbit.ProtocolBuffers;

namespace Client2server
{
	[global::System.Serializable]
	public class FightPlayerInfo
	{	
		/// <summary>
		/// Each backing field keeps its default (0 or null) until a matching key is read. That
		/// makes a freshly built instance the value of an empty message.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string name;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int photo;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int posX;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int posY;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int level;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int vipLevel;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long id;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long allianceId;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string allianceName;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string allianceShortName;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int allianceRnum;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int countryPos;
		public @FightPlayerInfo()
		{}
		public string Name { get{return name;} set{ name = value; } }
		public int Photo { get{return photo;} set{ photo = value; } }
		public int PosX { get{return posX;} set{ posX = value; } }
		public int PosY { get{return posY;} set{ posY = value; } }
		public int Level { get{return level;} set{ level = value; } }
		public int VipLevel { get{return vipLevel;} set{ vipLevel = value; } }
		public long Id { get{return id;} set{ id = value; } }
		public long AllianceId { get{return allianceId;} set{ allianceId = value; } }
		public string AllianceName { get{return allianceName;} set{ allianceName = value; } }
		public string AllianceShortName { get{return allianceShortName;} set{ allianceShortName = value; } }
		public int AllianceRnum { get{return allianceRnum;} set{ allianceRnum = value; } }
		public int CountryPos { get{return countryPos;} set{ countryPos = value; } }
		/// <summary>
		/// Reads to the end of the stream, so any bytes after this message in the same stream would
		/// be parsed as more of its fields.
		/// </summary>
		public static FightPlayerInfo Deserialize(global::System.IO.Stream stream)
		{
			@FightPlayerInfo instance = new @FightPlayerInfo();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Consumes only the prefixed number of bytes, so later data in the stream is left for the
		/// caller.
		/// </summary>
		public static FightPlayerInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			@FightPlayerInfo instance = new @FightPlayerInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static FightPlayerInfo DeserializeLength(global::System.IO.Stream stream, int length)
		{
			@FightPlayerInfo instance = new @FightPlayerInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static global::Client2server.FightPlayerInfo Deserialize(byte[] buffer)
		{
			global::Client2server.FightPlayerInfo instance = new global::Client2server.FightPlayerInfo();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Only fields found in the buffer are overwritten. Any field absent from the data keeps
		/// the value the passed instance already had.
		/// </summary>
		public static global::Client2server.FightPlayerInfo Deserialize(byte[] buffer, global::Client2server.FightPlayerInfo instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// The loop ends cleanly only when ReadByte returns -1 at a key boundary, meaning the
		/// stream ended between fields. A repeated key overwrites the earlier value, so the last
		/// occurrence wins.
		/// </summary>
		public static global::Client2server.FightPlayerInfo Deserialize(global::System.IO.Stream stream, global::Client2server.FightPlayerInfo instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// The one-byte keys follow protobuf's (field number << 3) | wire type rule: 18
					// is field 2 with wire type 2, a length-prefixed UTF-8 string. All known keys
					// are below 128, so each fits one byte and can be matched before full key
					// parsing.
					case 18:
						instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					// 24 is field 3 as a varint. The cast back to int keeps the low 32 bits, so a
					// negative value written as its 64-bit sign extension round-trips: for
					// example, 0xFFFFFFFFFFFFFFFF gives -1.
					case 24:
						instance.Photo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.PosX = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.PosY = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 48:
						instance.Level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.VipLevel = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					// Fields 8 and 9 are read the same way, but the cast is to long, so all 64
					// bits are kept.
					case 64:
						instance.Id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					// 82 and 90 are fields 10 and 11 with wire type 2, read as length-prefixed
					// strings like field 2.
					case 82:
						instance.AllianceName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 90:
						instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 96:
						instance.AllianceRnum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 104:
						instance.CountryPos = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					// Any other first byte is parsed as a full key, which may span several bytes.
					// Unknown fields are skipped by wire type so newer senders can add fields, but
					// field number 0 can never appear in valid data and aborts the parse.
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							default:
								global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
								break;
						}
						continue;
				}
			}
			return instance;
		}
	
		public static global::Client2server.FightPlayerInfo DeserializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.FightPlayerInfo instance)
		{
			// The prefix is a varint byte count that bounds the message. The cast to int is needed
			// for DeserializeLength.
			long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		public static global::Client2server.FightPlayerInfo DeserializeLength(global::System.IO.Stream stream, int length, global::Client2server.FightPlayerInfo instance)
		{
			// The loop is bounded by stream.Position, so the stream must support Position. For
			// example, at Position 10 with length 5, reading stops once Position reaches 15.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				// Running out of data before the limit means the prefix promised more bytes than
				// exist, which is an error here rather than a normal end.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 18:
						instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 24:
						instance.Photo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.PosX = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.PosY = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 48:
						instance.Level = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.VipLevel = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.Id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 82:
						instance.AllianceName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 90:
						instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 96:
						instance.AllianceRnum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 104:
						instance.CountryPos = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					default:
						Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						switch(key.Field)
						{
							case 0:
								throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
							default:
								global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
								break;
						}
						continue;
				}
			}
		
			// A field whose value extends past the limit leaves Position above it, and that is
			// rejected rather than silently borrowing bytes from the next message.
			if (stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		/// <summary>
		/// Strings are written only when non-null, so a null string is omitted and reads back as
		/// null. Integers are always written, even when 0. A negative int is widened to ulong with
		/// sign extension, so it takes ten varint bytes.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, global::Client2server.FightPlayerInfo instance)
		{
			// The Pop here is paired with the Push at the end, so the shared ProtocolParser stack
			// has the same depth after a normal return.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			if (instance.Name != null)
			{
				stream.WriteByte(18);
				// WriteBytes emits the length before the UTF-8 bytes, which is what ReadString
				// expects when the key is read back.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
			}
			stream.WriteByte(24);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Photo);
			stream.WriteByte(32);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PosX);
			stream.WriteByte(40);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PosY);
			stream.WriteByte(48);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
			stream.WriteByte(56);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.VipLevel);
			stream.WriteByte(64);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Id);
			stream.WriteByte(72);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
			if (instance.AllianceName != null)
			{
				stream.WriteByte(82);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AllianceName));
			}
			if (instance.AllianceShortName != null)
			{
				stream.WriteByte(90);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AllianceShortName));
			}
			stream.WriteByte(96);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceRnum);
			stream.WriteByte(104);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.CountryPos);
			
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		/// <summary>
		/// ToArray copies the whole stream, so the result holds exactly one serialized message.
		/// </summary>
		public static byte[] SerializeToBytes(global::Client2server.FightPlayerInfo instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// The message is built in a separate buffer first because its byte count must be written
		/// as the varint prefix before the body. That is the format DeserializeLengthDelimited
		/// reads.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, FightPlayerInfo instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
