/*
 * Defines two message classes that convert to and from the protocol buffers wire format, where
 * each field is written as a key byte followed by its value. ScoutForceInfo holds three optional
 * nested messages, each stored as a length-prefixed embedded message, and ScoutHerosInfo holds a
 * count plus a repeated list of hero entries. Each class offers several ways in: whole stream,
 * whole buffer, varint length prefix, or caller-given length. All of them share the same key
 * dispatch, and a later field read merges into or appends to what is already there. Serialize
 * borrows a scratch stream from ProtocolParser.Stack and pushes it back when done.
 */
using System;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
namespace Client2server
{

	/// <summary>
	/// The three nested members are optional: a null member is left out when writing, and stays
	/// null after reading unless its key shows up.
	/// </summary>
	[System.Serializable]
	public class ScoutForceInfo {
		public ScoutForceInfo ()
		{
		}


		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private ScoutPlayerInfo _PlayerInfo = null;
		public ScoutPlayerInfo PlayerInfo
		{
			get { return _PlayerInfo; }
			set { _PlayerInfo = value; }
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private ScoutHerosInfo _HeroInfo = null;
		public ScoutHerosInfo HeroInfo
		{
			get { return _HeroInfo; }
			set { _HeroInfo = value; }
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private ScoutSoliderInfo _SoliderInfo = null;
		public ScoutSoliderInfo SoliderInfo
		{
			get { return _SoliderInfo; }
			set { _SoliderInfo = value; }
		}

		/// <summary>
		/// Reads fields until the stream itself ends, so the stream must hold exactly one message
		/// and nothing after it.
		/// </summary>
		public static ScoutForceInfo Deserialize(global::System.IO.Stream stream)
		{
			var instance = new ScoutForceInfo();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Expects a varint byte count before the message body, as written by
		/// SerializeLengthDelimited.
		/// </summary>
		public static ScoutForceInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new ScoutForceInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// Like DeserializeLengthDelimited, except the caller supplies the byte count instead of
		/// the stream carrying a prefix.
		/// </summary>
		public static ScoutForceInfo DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new ScoutForceInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ScoutForceInfo Deserialize(byte[] buffer)
		{
			var instance = new ScoutForceInfo();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		/// <summary>
		/// Fills the given instance instead of a new one, so fields already set there are merged
		/// with the buffer's contents rather than cleared.
		/// </summary>
		public static ScoutForceInfo Deserialize(byte[] buffer, ScoutForceInfo instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static ScoutForceInfo Deserialize(global::System.IO.Stream stream, ScoutForceInfo instance)
		{
			while (true)
			{
				// A -1 here, meaning end of stream, is the normal way out of the loop; the
				// length-bounded variants treat the same value as an error.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// Key byte 10 is (1 << 3) | 2, so field 1 with the length-delimited wire type;
					// 18 and 26 are fields 2 and 3 the same way. A field 1 sent with any other
					// wire type lands in the default branch and is skipped.
					case 10:
						// When the field is already set, for example by a repeated key or a reused
						// instance, the new bytes are merged into the existing object instead of
						// replacing it.
						if(instance.PlayerInfo == null)
							instance.PlayerInfo = ScoutPlayerInfo.DeserializeLengthDelimited(stream);
						else
							ScoutPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
						continue;
					case 18:
						if(instance.HeroInfo == null)
							instance.HeroInfo = ScoutHerosInfo.DeserializeLengthDelimited(stream);
						else
							ScoutHerosInfo.DeserializeLengthDelimited(stream, instance.HeroInfo);
						continue;
					case 26:
						if(instance.SoliderInfo == null)
							instance.SoliderInfo = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
						else
							ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.SoliderInfo);
						continue;
					default:
                        // Passes the byte already read to ReadKey, which reads any further varint
                        // bytes of the key and splits it into field number and wire type.
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        uint field = key.Field;
                        // A field number of 0 is never valid in the wire format, so it signals a
                        // misaligned or corrupt stream rather than an unknown field.
                        if (field == 0)
                        {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        // Unknown fields are skipped according to their wire type, so data from a
                        // message with extra fields still parses.
                        ProtocolParser.SkipKey(stream, key);
                        continue;
				}
			}
			
			return instance;
		}
		public static ScoutForceInfo DeserializeLengthDelimited(global::System.IO.Stream stream, ScoutForceInfo instance)
		{
			// The limit is absolute. For example, a prefix of 5 read when Position becomes 3 gives
			// a limit of 8, and the loop must stop with Position exactly 8.
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				if(stream.Position >= limit)
				{
					// Landing exactly on the limit is a clean finish. Going past it means a nested
					// value ran across the message boundary, which is reported as an error instead
					// of silently reading the next message.
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// The stream ended before the declared length was used up, so the message is
				// truncated.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();

				switch (keyByte)
				{
					case 10:
						if(instance.PlayerInfo == null)
							instance.PlayerInfo = ScoutPlayerInfo.DeserializeLengthDelimited(stream);
						else
							ScoutPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
						continue;
					case 18:
						if(instance.HeroInfo == null)
							instance.HeroInfo = ScoutHerosInfo.DeserializeLengthDelimited(stream);
						else
							ScoutHerosInfo.DeserializeLengthDelimited(stream, instance.HeroInfo);
						continue;
					case 26:
						if(instance.SoliderInfo == null)
							instance.SoliderInfo = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
						else
							ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.SoliderInfo);
						continue;
					default:
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        uint field = key.Field;
                        if (field == 0)
                        {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key);
                        continue;
				}
			}
		
			return instance;
		}
		public static ScoutForceInfo DeserializeLength(global::System.IO.Stream stream, int length, ScoutForceInfo instance)
		{
			// Same bound check as the prefixed variant, except the limit comes from the length
			// parameter; a length of 0 returns the instance unchanged.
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
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 10:
						if(instance.PlayerInfo == null)
							instance.PlayerInfo = ScoutPlayerInfo.DeserializeLengthDelimited(stream);
						else
							ScoutPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
						continue;
					case 18:
						if(instance.HeroInfo == null)
							instance.HeroInfo = ScoutHerosInfo.DeserializeLengthDelimited(stream);
						else
							ScoutHerosInfo.DeserializeLengthDelimited(stream, instance.HeroInfo);
						continue;
					case 26:
						if(instance.SoliderInfo == null)
							instance.SoliderInfo = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
						else
							ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.SoliderInfo);
						continue;
					default:
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        uint field = key.Field;
                        if (field == 0)
                        {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key);
                        continue;
				}
			}
		
			return instance;
		}
		public static void Serialize(global::System.IO.Stream stream, ScoutForceInfo instance)
		{
			// One pooled scratch stream is reused for all three nested fields. Each nested message
			// must be fully written into it first, because its byte length has to be known before
			// the length prefix goes out.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			if(instance.PlayerInfo != null)
			{
				stream.WriteByte(10);
				// Key field is 1
				msField.SetLength(0);
				ScoutPlayerInfo.Serialize(msField, instance.PlayerInfo);
				uint msFieldLength = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msFieldLength);
				// GetBuffer returns the whole backing array, which can be longer than the data, so
				// the copy is capped at msFieldLength.
				stream.Write(msField.GetBuffer(), 0, (int)msFieldLength);
			}
			if(instance.HeroInfo != null)
			{
				stream.WriteByte(18);
				// Key field is 2
				msField.SetLength(0);
				ScoutHerosInfo.Serialize(msField, instance.HeroInfo);
				uint msFieldLength = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msFieldLength);
				stream.Write(msField.GetBuffer(), 0, (int)msFieldLength);
			}
			if(instance.SoliderInfo != null)
			{
				stream.WriteByte(26);
				// Key field is 3
				msField.SetLength(0);
				ScoutSoliderInfo.Serialize(msField, instance.SoliderInfo);
				uint msFieldLength = (uint)msField.Length;
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msFieldLength);
				stream.Write(msField.GetBuffer(), 0, (int)msFieldLength);
			}
			// Returns the scratch stream to the shared pool for the next Serialize call.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		/// <summary>
		/// Writes into a fresh MemoryStream and returns only its used bytes as a new array.
		/// </summary>
		public static byte[] SerializeToBytes(ScoutForceInfo instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
		        Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(global::System.IO.Stream stream, ScoutForceInfo instance)
		{
			// The message is built in full as a byte array first, because its length prefix has to
			// be written before the body.
			byte[] buffer = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}


	/// <summary>
	/// Holds a hero count and a list of hero entries. The count is read and written on its own and
	/// is not derived from the list's length.
	/// </summary>
	[System.Serializable]
	public class ScoutHerosInfo {
		public ScoutHerosInfo ()
		{
		}


		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _HerosNum = default(int);
		public int HerosNum
		{
			get { return _HerosNum; }
			set { _HerosNum = value; }
		}

		/// <summary>
		/// Starts out null; every deserialize entry point creates the list before reading, so after
		/// any deserialize it is non-null, even when empty.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<HeroInfoForReport> _Heros;
		public List<HeroInfoForReport> Heros
		{
			get { return _Heros; }
			set { _Heros = value; }
		}

		public static ScoutHerosInfo Deserialize(global::System.IO.Stream stream)
		{
			var instance = new ScoutHerosInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static ScoutHerosInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new ScoutHerosInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ScoutHerosInfo DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new ScoutHerosInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ScoutHerosInfo Deserialize(byte[] buffer)
		{
			var instance = new ScoutHerosInfo();
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static ScoutHerosInfo Deserialize(byte[] buffer, ScoutHerosInfo instance)
		{
			using (var ms = new global::System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static ScoutHerosInfo Deserialize(global::System.IO.Stream stream, ScoutHerosInfo instance)
		{
			// An existing list is kept rather than replaced, so reading into a reused instance
			// appends to the heroes already there.
			if(instance.Heros == null)
				instance.Heros = new List<HeroInfoForReport>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// Key byte 8 is (1 << 3) | 0, so field 1 as a varint.
					case 8:
						// The reverse of the (ulong) cast in Serialize. For example, -1 is written
						// as 0xFFFFFFFFFFFFFFFF (ten varint bytes), and truncating it back to int
						// gives -1 again.
						instance.HerosNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						// Each key-18 occurrence is one list element, so a stream with three such
						// keys yields three appended heroes, in stream order.
						instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
						continue;
					default:
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        uint field = key.Field;
                        if (field == 0)
                        {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key);
                        continue;
				}
			}
			
			return instance;
		}
		public static ScoutHerosInfo DeserializeLengthDelimited(global::System.IO.Stream stream, ScoutHerosInfo instance)
		{
			// Same list setup as Deserialize, done before the length prefix is read.
			if(instance.Heros == null)
				instance.Heros = new List<HeroInfoForReport>();
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				if(stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();

				switch (keyByte)
				{
					case 8:
						instance.HerosNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
						continue;
					default:
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        uint field = key.Field;
                        if (field == 0)
                        {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key);
                        continue;
				}
			}
		
			return instance;
		}
		public static ScoutHerosInfo DeserializeLength(global::System.IO.Stream stream, int length, ScoutHerosInfo instance)
		{
			// Same list setup, so a zero length still leaves a non-null empty list.
			if(instance.Heros == null)
				instance.Heros = new List<HeroInfoForReport>();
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
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.HerosNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
						continue;
					default:
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        uint field = key.Field;
                        if (field == 0)
                        {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
		
			return instance;
		}
		public static void Serialize(global::System.IO.Stream stream, ScoutHerosInfo instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			// The count is always written, even when it is 0, unlike the list, which is skipped
			// entirely when null.
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.HerosNum);
			if(instance.Heros != null)
			{
				// Each hero gets its own key byte 18 and length prefix, which is the
				// repeated-field layout that Deserialize reads back one element at a time.
				foreach(var hero in instance.Heros)
				{
					stream.WriteByte(18);
					// Key field is 2
					msField.SetLength(0);
					HeroInfoForReport.Serialize(msField, hero);
					uint msFieldLength = (uint)msField.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msFieldLength);
					stream.Write(msField.GetBuffer(), 0, (int)msFieldLength);
				}
			}
			// Returns the scratch stream to the pool after all heroes have been written.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ScoutHerosInfo instance)
		{
			using (var ms = new global::System.IO.MemoryStream())
			{
		        Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Produces the varint-length-prefixed form that DeserializeLengthDelimited expects, for
		/// example when this message is embedded as a field of another message.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, ScoutHerosInfo instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
} // Client2server
