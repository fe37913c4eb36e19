/*
 * Reads and writes JjcChallengeInfo messages in the protocol buffers wire format, using the
 * SilentOrbit ProtocolParser helpers for varints, strings, keys and skipping. The three
 * Deserialize loops share one switch on the key byte and differ only in when they stop: at end of
 * stream, at a varint length prefix, or at a caller-supplied length. Scalar fields are overwritten
 * by each occurrence. JjcHeros entries are appended one nested message at a time. Serialize emits
 * fields 1 to 12 in order. It omits null strings and a null hero list, and frames each hero
 * through a scratch buffer taken from and returned to ProtocolParser.Stack.
 */
using Client2server;
using System;
using System.IO;
using System.Diagnostics;

namespace Client2server
{
	/// <summary>
	/// Holds twelve fields numbered 1 to 12 on the wire, in declaration order; three are strings,
	/// one is a repeated nested message and the rest are varint integers.
	/// </summary>
	[global::System.Serializable]
	public class JjcChallengeInfo
	{

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int _Rank = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		long _PlayerId = default(long);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string _PlayerName = default(string);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		long _Aid = default(long);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string _AName = default(string);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string _AShortName = default(string);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int _PhotoProtoId = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		long _Power = default(long);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int _ProtoRobotId = default(int);
		/// <summary>
		/// Field 10, repeated; decoding creates it when null, so it is non-null after any
		/// Deserialize call.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		global::System.Collections.Generic.List<Client2server.JjcHeroGenral> _JjcHeros;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int _MainHeroId = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int _KingLv = default(int);
		public JjcChallengeInfo()
		{
		}

		public int Rank
		{
			get { return _Rank; }
			set { _Rank = value; }
		}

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

		public long Aid
		{
			get { return _Aid; }
			set { _Aid = value; }
		}

		public string AName
		{
			get { return _AName; }
			set { _AName = value; }
		}

		public string AShortName
		{
			get { return _AShortName; }
			set { _AShortName = value; }
		}

		public int PhotoProtoId
		{
			get { return _PhotoProtoId; }
			set { _PhotoProtoId = value; }
		}

		public long Power
		{
			get { return _Power; }
			set { _Power = value; }
		}

		public int ProtoRobotId
		{
			get { return _ProtoRobotId; }
			set { _ProtoRobotId = value; }
		}

		public global::System.Collections.Generic.List<Client2server.JjcHeroGenral> JjcHeros
		{
			get { return _JjcHeros; }
			set { _JjcHeros = value; }
		}

		public int MainHeroId
		{
			get { return _MainHeroId; }
			set { _MainHeroId = value; }
		}

		public int KingLv
		{
			get { return _KingLv; }
			set { _KingLv = value; }
		}
		public static Client2server.JjcChallengeInfo Deserialize(Stream stream)
		{
			Client2server.JjcChallengeInfo instance = new Client2server.JjcChallengeInfo();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static Client2server.JjcChallengeInfo DeserializeLengthDelimited(Stream stream)
		{
			Client2server.JjcChallengeInfo instance = new Client2server.JjcChallengeInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static Client2server.JjcChallengeInfo DeserializeLength(Stream stream, int length)
		{
			Client2server.JjcChallengeInfo instance = new Client2server.JjcChallengeInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		public static Client2server.JjcChallengeInfo Deserialize(byte[] buffer)
		{
			Client2server.JjcChallengeInfo instance = new Client2server.JjcChallengeInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static Client2server.JjcChallengeInfo Deserialize(byte[] buffer, Client2server.JjcChallengeInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges into the supplied instance: scalars and strings take the last value read, and
		/// heroes are appended after any already present. It stops only at end of stream.
		/// </summary>
		public static Client2server.JjcChallengeInfo Deserialize(Stream stream, Client2server.JjcChallengeInfo instance)
		{
			if(instance._JjcHeros == null)
				instance._JjcHeros = new global::System.Collections.Generic.List<Client2server.JjcHeroGenral>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Key bytes are (field << 3) | wire type. Varint fields use wire type 0, as in 8
				// for field 1 and 96 for field 12. Strings and heroes use wire type 2, as in 26
				// for field 3 and 82 for field 10. All twelve fields fit in a one-byte key.
				switch (keyByte)
				{
					case 8:
						instance.Rank = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						// Values are read as unsigned 64-bit and cast back. A negative value
						// written as (ulong) becomes a ten-byte varint, and the cast restores it:
						// -1 arrives as 0xFFFFFFFFFFFFFFFF and the cast gives -1 again.
						instance.PlayerId = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 26:
						// ReadString consumes a length prefix and that many bytes, so an empty
						// string on the wire yields "" rather than null.
						instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 32:
						instance.Aid = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 42:
						instance.AName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.AShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 56:
						instance.PhotoProtoId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.Power = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.ProtoRobotId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 82:
						// Each hero carries its own length prefix, which
						// JjcHeroGenral.DeserializeLengthDelimited reads, so it stops at its own
						// end and the loop resumes at the next key.
						instance._JjcHeros.Add(Client2server.JjcHeroGenral.DeserializeLengthDelimited(stream));
						continue;
					case 88:
						instance.MainHeroId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 96:
						instance.KingLv = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;

					
					default:
						// Keys not listed above may use several bytes, so ReadKey decodes the
						// rest. Unknown fields are skipped by wire type, which lets readers accept
						// messages carrying extra fields, while field 0 is rejected because no
						// valid key uses it.
						var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						var field = key.Field;
						if(field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		/// <summary>
		/// Needs a stream with a usable Position. The prefix is read first, so limit counts from
		/// the first field byte: a prefix of 40 read at offset 3 leaves Position 4 and limit 44.
		/// </summary>
		public static Client2server.JjcChallengeInfo DeserializeLengthDelimited(Stream stream, Client2server.JjcChallengeInfo instance)
		{
			if(instance._JjcHeros == null)
				instance._JjcHeros = new global::System.Collections.Generic.List<Client2server.JjcHeroGenral>();
			long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Rank = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.PlayerId = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 26:
						instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 32:
						instance.Aid = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 42:
						instance.AName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.AShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 56:
						instance.PhotoProtoId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.Power = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.ProtoRobotId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 82:
						instance._JjcHeros.Add(Client2server.JjcHeroGenral.DeserializeLengthDelimited(stream));
						continue;
					case 88:
						instance.MainHeroId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 96:
						instance.KingLv = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;

					
					default:
					{
						var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						var field = key.Field;
						if(field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			// Reached when the last field overran the prefix-declared end; a short or inconsistent
			// prefix is reported instead of leaving the stream misaligned for the caller.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static Client2server.JjcChallengeInfo DeserializeLength(Stream stream, int length, Client2server.JjcChallengeInfo instance)
		{
			if(instance._JjcHeros == null)
				instance._JjcHeros = new global::System.Collections.Generic.List<Client2server.JjcHeroGenral>();
			// The caller supplies the length, so no prefix is read and limit is measured from the
			// current position.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Rank = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.PlayerId = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 26:
						instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 32:
						instance.Aid = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 42:
						instance.AName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.AShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
						continue;
					case 56:
						instance.PhotoProtoId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.Power = (long) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 72:
						instance.ProtoRobotId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 82:
						instance._JjcHeros.Add(Client2server.JjcHeroGenral.DeserializeLengthDelimited(stream));
						continue;
					case 88:
						instance.MainHeroId = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 96:
						instance.KingLv = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;

					
					default:
					{
						var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						var field = key.Field;
						if(field == 0)
							throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		/// <summary>
		/// Varint fields are written even when zero, while null strings and a null hero list are
		/// left out. A reader then sees a null string as absent and keeps whatever value its
		/// instance already held.
		/// </summary>
		public static void Serialize(Stream stream, Client2server.JjcChallengeInfo instance)
		{
			// The pooled buffer is reused for every hero and put back on the stack only at the end
			// of this method.
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Rank);
			stream.WriteByte(16);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
			if(instance.PlayerName != null)
			{
				stream.WriteByte(26);
				// Strings go out as UTF-8 bytes behind a varint byte-count prefix, which is the
				// form ReadString consumes.
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
			}
			stream.WriteByte(32);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Aid);
			if(instance.AName != null)
			{
				stream.WriteByte(42);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AName));
			}
			if(instance.AShortName != null)
			{
				stream.WriteByte(50);
				global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AShortName));
			}
			stream.WriteByte(56);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PhotoProtoId);
			stream.WriteByte(64);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Power);
			stream.WriteByte(72);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ProtoRobotId);
			if(instance.JjcHeros != null)
			{
				foreach (var element in instance.JjcHeros)
				{
					stream.WriteByte(82);
					// Clearing the length makes each hero start from an empty buffer, so no bytes
					// from the previous hero are carried into its size or payload.
					msField.SetLength(0);
					Client2server.JjcHeroGenral.Serialize(msField, element);
					uint keyFieldSize = (uint)msField.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keyFieldSize);
					// GetBuffer returns the underlying array, which can be larger than the written
					// data, so the write is bounded by keyFieldSize.
					stream.Write(msField.GetBuffer(), 0, (int)keyFieldSize);
				}
			}
			stream.WriteByte(88);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.MainHeroId);
			stream.WriteByte(96);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingLv);
			// Returning the buffer lets later Serialize calls reuse it instead of allocating a new
			// one.
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		/// <summary>
		/// Builds a fresh MemoryStream and returns its contents as a new array; the result has no
		/// length prefix.
		/// </summary>
		public static byte[] SerializeToBytes(Client2server.JjcChallengeInfo instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// The whole message is encoded before anything is written, because the varint byte count
		/// must come before the body.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, Client2server.JjcChallengeInfo instance)
		{
            byte[] protoBytes = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) protoBytes.Length);
            stream.Write(protoBytes, 0, protoBytes.Length);
		}
	}
	
}
