/*
 * Defines three Protocol Buffers message classes that read and write themselves through
 * SilentOrbit's ProtocolParser helpers. In each class, the static factory overloads create an
 * instance and pass it to one of two readers. Deserialize(stream, instance) reads until the stream
 * ends, and ReadUntil reads until a byte limit. Both readers hand every key byte to ReadField and,
 * when it is not recognised, to SkipUnknown. Serialize writes the fields in field-number order,
 * and SerializeToBytes and SerializeLengthDelimited build on it. UpdateLandBelong nests
 * NewEveryLandInfo and CellPoint messages as length-delimited entries, using a pooled MemoryStream
 * from ProtocolParser.Stack as scratch space.
 */
namespace Client2server
{
	/// <summary>
	/// The wire layout is field 1 ReadType as a varint, fields 2 and 4 Title and Message as
	/// required strings, and fields 3 and 5 as repeated string lists. Serialize refuses a null
	/// Title or Message.
	/// </summary>
	[global::System.Serializable]
	public class MailTitleAndCon
	{
		/// <summary>
		/// Hiding the backing fields from the debugger leaves only the matching properties visible
		/// when inspecting an instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int readType;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string title;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Collections.Generic.List<string> titleParam;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string message;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Collections.Generic.List<string> messageParam;
		public MailTitleAndCon() {}
		
		
		public int ReadType
		{
			get { return readType; }
			set { readType = value; }
		}
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		public global::System.Collections.Generic.List<string> TitleParam
		{
			get { return titleParam; }
			set { titleParam = value; }
		}
		public string Message
		{
			get { return message; }
			set { message = value; }
		}
		public global::System.Collections.Generic.List<string> MessageParam
		{
			get { return messageParam; }
			set { messageParam = value; }
		}

		/// <summary>
		/// Reads to the end of the stream, so the stream must hold only this message; a message
		/// embedded in a larger stream needs DeserializeLengthDelimited or DeserializeLength.
		/// </summary>
		public static MailTitleAndCon Deserialize(global::System.IO.Stream stream)
		{
			MailTitleAndCon instance = new MailTitleAndCon();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Expects a varint byte-count prefix in front of the message, as written by
		/// SerializeLengthDelimited.
		/// </summary>
		public static MailTitleAndCon DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			MailTitleAndCon instance = new MailTitleAndCon();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// The caller supplies the byte count directly instead of reading a prefix from the stream.
		/// </summary>
		public static MailTitleAndCon DeserializeLength(global::System.IO.Stream stream, int length)
		{
			MailTitleAndCon instance = new MailTitleAndCon();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static MailTitleAndCon Deserialize(byte[] buffer)
		{
			MailTitleAndCon instance = new MailTitleAndCon();
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
			{
				Deserialize((global::System.IO.Stream)ms, instance);
			}
			return instance;
		}

		/// <summary>
		/// Merges into an existing instance: scalar fields present in the buffer overwrite old
		/// values, while repeated strings are appended to whatever the lists already hold.
		/// </summary>
		public static MailTitleAndCon Deserialize(byte[] buffer, MailTitleAndCon instance)
		{
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
			{
				Deserialize((global::System.IO.Stream)ms, instance);
			}
			return instance;
		}

		/// <summary>
		/// The lists are created before reading so ReadField can Add to them, which means a message
		/// with no parameter entries yields empty lists rather than null. The loop ends normally
		/// only when ReadByte returns -1 where a key would start.
		/// </summary>
		public static MailTitleAndCon Deserialize(global::System.IO.Stream stream, MailTitleAndCon instance)
		{
			if (instance.TitleParam == null)
				instance.TitleParam = new global::System.Collections.Generic.List<string>();
			if (instance.MessageParam == null)
				instance.MessageParam = new global::System.Collections.Generic.List<string>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				if (ReadField(stream, keyByte, instance))
					continue;
				SkipUnknown(stream, keyByte);
			}
			return instance;
		}

		public static MailTitleAndCon DeserializeLengthDelimited(global::System.IO.Stream stream, MailTitleAndCon instance)
		{
			// The limit is absolute. For example, a prefix of 12 read as a single byte at the
			// start of the stream leaves Position at 1, giving a limit of 13.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			return ReadUntil(stream, limit, instance);
		}

		public static MailTitleAndCon DeserializeLength(global::System.IO.Stream stream, int length, MailTitleAndCon instance)
		{
			// Relies on stream.Position, so the stream has to report its position.
			long limit = stream.Position + length;
			return ReadUntil(stream, limit, instance);
		}

		private static MailTitleAndCon ReadUntil(global::System.IO.Stream stream, long limit, MailTitleAndCon instance)
		{
			if (instance.TitleParam == null)
				instance.TitleParam = new global::System.Collections.Generic.List<string>();
			if (instance.MessageParam == null)
				instance.MessageParam = new global::System.Collections.Generic.List<string>();
			while (true)
			{
				// Finishing beyond the limit means the last field ran across the message boundary,
				// so it throws instead of treating the following bytes as part of this message.
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// The stream ended before the declared length was reached, so the message is
				// truncated.
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				if (ReadField(stream, keyByte, instance))
					continue;
				SkipUnknown(stream, keyByte);
			}
			return instance;
		}

		/// <summary>
		/// A protobuf key is the field number shifted left three bits, ORed with the wire type. So
		/// 8 is field 1 as a varint, 18 is field 2 length-delimited (2&lt;&lt;3|2), 26 is field 3,
		/// 34 is field 4, and 42 is field 5. Only these single-byte keys are matched; false sends
		/// the byte on to SkipUnknown.
		/// </summary>
		private static bool ReadField(global::System.IO.Stream stream, int keyByte, MailTitleAndCon instance)
		{
			switch (keyByte)
			{
				case 8:
					// The varint is read as 64 bits and truncated to int. A negative ReadType
					// written as (ulong)-1 therefore comes back as -1.
					instance.ReadType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
					return true;
				case 18:
					instance.Title = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
					return true;
				case 26:
					// Each occurrence of field 3 appends one entry, so the list keeps the order
					// the strings arrived in.
					instance.TitleParam.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream));
					return true;
				case 34:
					instance.Message = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
					return true;
				case 42:
					instance.MessageParam.Add(global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream));
					return true;
			}
			return false;
		}

		/// <summary>
		/// ReadKey decodes the complete key, which may span several bytes, starting from the byte
		/// already consumed. Field 0 is not a valid protobuf field number, so it signals a
		/// misaligned stream. SkipKey then discards the value according to its wire type, so fields
		/// this class does not know are ignored.
		/// </summary>
		private static void SkipUnknown(global::System.IO.Stream stream, int keyByte)
		{
			global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		}

		public static void Serialize(global::System.IO.Stream stream, MailTitleAndCon instance)
		{
			global::System.IO.MemoryStream buffer = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// ReadType has no null state and is always written, even when it is 0.
			stream.WriteByte(8);
			// Casting a negative int to ulong sign-extends it, so -1 becomes 0xFFFFFFFFFFFFFFFF
			// and takes a ten-byte varint.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ReadType);
			// By the time this check throws, the ReadType key and value are already on the stream.
			if (instance.Title == null)
				throw new global::System.ArgumentNullException("Title", "Required by proto specification.");
			stream.WriteByte(18);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Title));
			// A null list writes nothing. An empty string entry is still written, as its key
			// followed by a zero length.
			if (instance.TitleParam != null)
			{
				foreach (string item in instance.TitleParam)
				{
					stream.WriteByte(26);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(item));
				}
			}
			if (instance.Message == null)
				throw new global::System.ArgumentNullException("Message", "Required by proto specification.");
			stream.WriteByte(34);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Message));
			if (instance.MessageParam != null)
			{
				foreach (string item in instance.MessageParam)
				{
					stream.WriteByte(42);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(item));
				}
			}
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(buffer);
		}

		/// <summary>
		/// A fresh MemoryStream makes ToArray return exactly the serialized message, with no spare
		/// capacity.
		/// </summary>
		public static byte[] SerializeToBytes(MailTitleAndCon instance)
		{
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Serializes into a separate array first because the length prefix has to precede the
		/// payload.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MailTitleAndCon instance)
		{
			byte[] data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}

namespace Client2server
{
	/// <summary>
	/// The wire layout is two repeated length-delimited fields: field 1 holds NewEveryLandInfo
	/// entries and field 2 holds CellPoint entries.
	/// </summary>
	[global::System.Serializable]
	public class UpdateLandBelong
	{
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Collections.Generic.List<Client2server.NewEveryLandInfo> lands;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Collections.Generic.List<Client2server.CellPoint> dels;
		public UpdateLandBelong() {}
		
		
		public global::System.Collections.Generic.List<Client2server.NewEveryLandInfo> Lands
		{
			get { return lands; }
			set { lands = value; }
		}
		public global::System.Collections.Generic.List<Client2server.CellPoint> Dels
		{
			get { return dels; }
			set { dels = value; }
		}

		public static UpdateLandBelong Deserialize(global::System.IO.Stream stream)
		{
			UpdateLandBelong instance = new UpdateLandBelong();
			Deserialize(stream, instance);
			return instance;
		}

		public static UpdateLandBelong DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			UpdateLandBelong instance = new UpdateLandBelong();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static UpdateLandBelong DeserializeLength(global::System.IO.Stream stream, int length)
		{
			UpdateLandBelong instance = new UpdateLandBelong();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static UpdateLandBelong Deserialize(byte[] buffer)
		{
			UpdateLandBelong instance = new UpdateLandBelong();
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
			{
				Deserialize((global::System.IO.Stream)ms, instance);
			}
			return instance;
		}

		public static UpdateLandBelong Deserialize(byte[] buffer, UpdateLandBelong instance)
		{
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
			{
				Deserialize((global::System.IO.Stream)ms, instance);
			}
			return instance;
		}

		/// <summary>
		/// Both lists are created empty up front, so after reading they are never null even if the
		/// message carried no entries.
		/// </summary>
		public static UpdateLandBelong Deserialize(global::System.IO.Stream stream, UpdateLandBelong instance)
		{
			if (instance.Lands == null)
				instance.Lands = new global::System.Collections.Generic.List<Client2server.NewEveryLandInfo>();
			if (instance.Dels == null)
				instance.Dels = new global::System.Collections.Generic.List<Client2server.CellPoint>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				if (ReadField(stream, keyByte, instance))
					continue;
				SkipUnknown(stream, keyByte);
			}
			return instance;
		}

		public static UpdateLandBelong DeserializeLengthDelimited(global::System.IO.Stream stream, UpdateLandBelong instance)
		{
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			return ReadUntil(stream, limit, instance);
		}

		public static UpdateLandBelong DeserializeLength(global::System.IO.Stream stream, int length, UpdateLandBelong instance)
		{
			long limit = stream.Position + length;
			return ReadUntil(stream, limit, instance);
		}

		/// <summary>
		/// Works the same way as in MailTitleAndCon: it stops exactly at the limit, throws on
		/// overshoot, and throws on an early end of stream.
		/// </summary>
		private static UpdateLandBelong ReadUntil(global::System.IO.Stream stream, long limit, UpdateLandBelong instance)
		{
			if (instance.Lands == null)
				instance.Lands = new global::System.Collections.Generic.List<Client2server.NewEveryLandInfo>();
			if (instance.Dels == null)
				instance.Dels = new global::System.Collections.Generic.List<Client2server.CellPoint>();
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				if (ReadField(stream, keyByte, instance))
					continue;
				SkipUnknown(stream, keyByte);
			}
			return instance;
		}

		/// <summary>
		/// 10 is field 1 length-delimited and 18 is field 2 length-delimited. Each nested reader
		/// consumes its own length prefix and stops at that limit, so the outer stream is left at
		/// the next key.
		/// </summary>
		private static bool ReadField(global::System.IO.Stream stream, int keyByte, UpdateLandBelong instance)
		{
			switch (keyByte)
			{
				case 10:
					// Each occurrence adds one land entry; the entries are never merged or
					// deduplicated.
					instance.Lands.Add(Client2server.NewEveryLandInfo.DeserializeLengthDelimited(stream));
					return true;
				case 18:
					instance.Dels.Add(Client2server.CellPoint.DeserializeLengthDelimited(stream));
					return true;
			}
			return false;
		}

		private static void SkipUnknown(global::System.IO.Stream stream, int keyByte)
		{
			global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		}

		/// <summary>
		/// Pops a pooled MemoryStream to use as scratch: each nested message is serialized into it
		/// first, so its length is known before the prefix is written. The stream is pushed back at
		/// the end for reuse.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, UpdateLandBelong instance)
		{
			global::System.IO.MemoryStream buffer = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			if (instance.Lands != null)
			{
				foreach (Client2server.NewEveryLandInfo land in instance.Lands)
				{
					stream.WriteByte(10);
					// Resetting the length stops the previous entry's bytes from being counted or
					// written with this one.
					buffer.SetLength(0L);
					Client2server.NewEveryLandInfo.Serialize(buffer, land);
					uint length = (uint)buffer.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
					// GetBuffer returns the whole internal array, which can be longer than the
					// data, so only length bytes are copied. For example, a 4-byte CellPoint in a
					// 256-byte buffer writes 4 bytes.
					stream.Write(buffer.GetBuffer(), 0, (int)length);
				}
			}
			if (instance.Dels != null)
			{
				foreach (Client2server.CellPoint cell in instance.Dels)
				{
					stream.WriteByte(18);
					buffer.SetLength(0L);
					Client2server.CellPoint.Serialize(buffer, cell);
					uint length = (uint)buffer.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
					stream.Write(buffer.GetBuffer(), 0, (int)length);
				}
			}
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(buffer);
		}

		public static byte[] SerializeToBytes(UpdateLandBelong instance)
		{
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The outer length covers every nested entry including their own keys and prefixes, so a
		/// reader can skip the whole update in one step.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, UpdateLandBelong instance)
		{
			byte[] data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}

namespace Client2server
{
	/// <summary>
	/// The wire layout is two varint fields, X as field 1 and Y as field 2; neither field is
	/// optional on output.
	/// </summary>
	[global::System.Serializable]
	public class CellPoint
	{
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int x;
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int y;
		public CellPoint() {}
		
		
		public int X
		{
			get { return x; }
			set { x = value; }
		}
		public int Y
		{
			get { return y; }
			set { y = value; }
		}

		public static CellPoint Deserialize(global::System.IO.Stream stream)
		{
			CellPoint instance = new CellPoint();
			Deserialize(stream, instance);
			return instance;
		}

		public static CellPoint DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			CellPoint instance = new CellPoint();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CellPoint DeserializeLength(global::System.IO.Stream stream, int length)
		{
			CellPoint instance = new CellPoint();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static CellPoint Deserialize(byte[] buffer)
		{
			CellPoint instance = new CellPoint();
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
			{
				Deserialize((global::System.IO.Stream)ms, instance);
			}
			return instance;
		}

		public static CellPoint Deserialize(byte[] buffer, CellPoint instance)
		{
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
			{
				Deserialize((global::System.IO.Stream)ms, instance);
			}
			return instance;
		}

		/// <summary>
		/// There are no lists to prepare; fields absent from the stream leave X and Y at their
		/// default of 0.
		/// </summary>
		public static CellPoint Deserialize(global::System.IO.Stream stream, CellPoint instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				if (ReadField(stream, keyByte, instance))
					continue;
				SkipUnknown(stream, keyByte);
			}
			return instance;
		}

		public static CellPoint DeserializeLengthDelimited(global::System.IO.Stream stream, CellPoint instance)
		{
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			return ReadUntil(stream, limit, instance);
		}

		public static CellPoint DeserializeLength(global::System.IO.Stream stream, int length, CellPoint instance)
		{
			long limit = stream.Position + length;
			return ReadUntil(stream, limit, instance);
		}

		/// <summary>
		/// Uses the same limit check as the other classes, which is how CellPoint entries nested in
		/// UpdateLandBelong end cleanly.
		/// </summary>
		private static CellPoint ReadUntil(global::System.IO.Stream stream, long limit, CellPoint instance)
		{
			while (true)
			{
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				if (ReadField(stream, keyByte, instance))
					continue;
				SkipUnknown(stream, keyByte);
			}
			return instance;
		}

		private static bool ReadField(global::System.IO.Stream stream, int keyByte, CellPoint instance)
		{
			// 8 is field 1 as a varint and 16 is field 2 as a varint. Negative coordinates
			// round-trip through the ulong-to-int truncation, as ReadType does.
			switch (keyByte)
			{
				case 8:
					instance.X = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
					return true;
				case 16:
					instance.Y = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
					return true;
			}
			return false;
		}

		private static void SkipUnknown(global::System.IO.Stream stream, int keyByte)
		{
			global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
			if (key.Field == 0)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
		}

		public static void Serialize(global::System.IO.Stream stream, CellPoint instance)
		{
			global::System.IO.MemoryStream buffer = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// Both coordinates are always written, even when they are 0, so the smallest output is
			// 4 bytes: 08 00 10 00. X=3 and Y=5 give 08 03 10 05.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.X);
			stream.WriteByte(16);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Y);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(buffer);
		}

		public static byte[] SerializeToBytes(CellPoint instance)
		{
			using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// For X=3 and Y=5 the payload is 4 bytes, so this writes 04 followed by 08 03 10 05.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, CellPoint instance)
		{
			byte[] data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}
