/*
 * Hand-written protocol buffer encoding and decoding for two message types: a report whose fields
 * 8 and 9 are repeated embedded JjcFightForceInfo messages, and that four-field message itself.
 * Each type keeps its values in plain properties and offers static Deserialize overloads that
 * differ only in where the message ends: at end of stream, after a varint length prefix, or after
 * a byte count the caller gives. All decoders match single-byte keys directly and pass any other
 * key to ProtocolParser to read and skip, so unknown fields are ignored. Serialize writes fields
 * in field-number order. It nests each child as a length-prefixed copy built in a scratch
 * MemoryStream taken from ProtocolParser.Stack and pushed back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SilentOrbit.ProtocolBuffers;
using System.IO;



namespace Client2server
{
		/// <summary>
		/// Message of ten fields. The key bytes in the decoders are field number times eight plus
		/// wire type, so 8 is field 1 as a varint and 34 is field 4 as length-delimited bytes.
		/// </summary>
		[global::System.Serializable]
	public class JjcFightReport
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _FightType;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _FightResult;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _RankChange;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _EnemyName;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _EnemyPhoto;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _EnemyAllianceName;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _DefRank;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<Client2server.JjcFightForceInfo> _AtkJjcFightForce;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<Client2server.JjcFightForceInfo> _DefJjcFightForce;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _KingLv;
        public JjcFightReport() {}
		
		public int FightType
		{
			get { return this._FightType; }
			set { this._FightType = value; }
		}

		public int FightResult
		{
			get { return this._FightResult; }
			set { this._FightResult = value; }
		}

		public int RankChange
		{
			get { return this._RankChange; }
			set { this._RankChange = value; }
		}

		public string EnemyName
		{
			get { return this._EnemyName; }
			set { this._EnemyName = value; }
		}

		public int EnemyPhoto
		{
			get { return this._EnemyPhoto; }
			set { this._EnemyPhoto = value; }
		}

		public string EnemyAllianceName
		{
			get { return this._EnemyAllianceName; }
			set { this._EnemyAllianceName = value; }
		}

		public int DefRank
		{
			get { return this._DefRank; }
			set { this._DefRank = value; }
		}

		public List<Client2server.JjcFightForceInfo> AtkJjcFightForce
		{
			get { return this._AtkJjcFightForce; }
			set { this._AtkJjcFightForce = value; }
		}

		public List<Client2server.JjcFightForceInfo> DefJjcFightForce
		{
			get { return this._DefJjcFightForce; }
			set { this._DefJjcFightForce = value; }
		}

		public int KingLv
		{
			get { return this._KingLv; }
			set { this._KingLv = value; }
		}

		/// <summary>
		/// Reads fields until the stream reports its end, so the stream must hold exactly one
		/// message and nothing after it.
		/// </summary>
		public static Client2server.JjcFightReport Deserialize(global::System.IO.Stream stream)
		{
			var instance = new Client2server.JjcFightReport ();
			Client2server.JjcFightReport.Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Expects a varint byte count before the message, the layout SerializeLengthDelimited
		/// writes.
		/// </summary>
		public static Client2server.JjcFightReport DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new Client2server.JjcFightReport ();
			Client2server.JjcFightReport.DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		/// <summary>
		/// The caller supplies the byte count instead of a prefix, and the stream must report
		/// Position.
		/// </summary>
		public static Client2server.JjcFightReport DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new Client2server.JjcFightReport ();
			Client2server.JjcFightReport.DeserializeLength(stream, length, instance);
			return instance;
		}
		
		
		public static Client2server.JjcFightReport Deserialize(byte[] buffer)
		{
			var instance = new Client2server.JjcFightReport ();

			using(var ms = new global::System.IO.MemoryStream(buffer))
				Client2server.JjcFightReport.Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills the given instance rather than a new one: scalar fields that are read overwrite
		/// its values, and lists are appended to.
		/// </summary>
		public static Client2server.JjcFightReport Deserialize(byte[] buffer, Client2server.JjcFightReport instance)
		{
			using(var ms = new global::System.IO.MemoryStream(buffer))
				Client2server.JjcFightReport.Deserialize(ms, instance);
			return instance;
		}

		public static Client2server.JjcFightReport Deserialize(global::System.IO.Stream stream, Client2server.JjcFightReport instance)
		{
			// Lists are created only when null, so decoding into a reused instance appends to the
			// elements already there instead of replacing them.
			if(instance.AtkJjcFightForce == null)
				instance.AtkJjcFightForce = new List<Client2server.JjcFightForceInfo>();
			if(instance.DefJjcFightForce == null)
				instance.DefJjcFightForce = new List<Client2server.JjcFightForceInfo>();
			// There is no terminator in this form: the message ends only when ReadByte returns -1.
			while (true)
			{
				var keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// Key 8 is field 1, wire type 0 (varint). The cast to int keeps the low 32
					// bits, which restores a negative value: -3 is written as the ten-byte varint
					// of 0xFFFFFFFFFFFFFFFD and reads back as -3.
					case 8:
						instance.FightType = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.FightResult = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.RankChange = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					// Key 34 is field 4, wire type 2: a length-prefixed string matching the UTF-8
					// bytes Serialize writes.
					case 34:
						instance.EnemyName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.EnemyPhoto = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						instance.EnemyAllianceName = ProtocolParser.ReadString(stream);
						continue;
					case 56:
						instance.DefRank = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					// Key 66 is field 8, wire type 2: each occurrence is one length-prefixed
					// JjcFightForceInfo, added in stream order.
					case 66:
						instance.AtkJjcFightForce.Add(Client2server.JjcFightForceInfo.DeserializeLengthDelimited(stream));
						continue;
					case 74:
						instance.DefJjcFightForce.Add(Client2server.JjcFightForceInfo.DeserializeLengthDelimited(stream));
						continue;
					case 80:
						instance.KingLv = (int) ProtocolParser.ReadUInt64(stream);
						continue;
				}

				// Keys not matched above, including the multi-byte keys of field numbers 16 and
				// higher, are decoded in full here.
				var key = ProtocolParser.ReadKey((byte) keyByte, stream);
				// Field number 0 is never valid in protocol buffers, so it signals a corrupt or
				// misaligned stream.
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				// Skips the value according to its wire type, so an unknown field costs nothing
				// but its bytes.
				ProtocolParser.SkipKey(stream, key);
			}
			

			return instance;
		}
	
		public static Client2server.JjcFightReport DeserializeLengthDelimited(global::System.IO.Stream stream, Client2server.JjcFightReport instance)
		{
			if(instance.AtkJjcFightForce == null)
				instance.AtkJjcFightForce = new List<Client2server.JjcFightForceInfo>();
			if(instance.DefJjcFightForce == null)
				instance.DefJjcFightForce = new List<Client2server.JjcFightForceInfo>();
			// The prefix is a varint byte count. The end is computed as an absolute position, so
			// the stream must support Position, as a MemoryStream does.
			long length = ProtocolParser.ReadUInt32(stream);
			long limit = stream.Position + length;
			while(stream.Position < limit){
				var keyByte = stream.ReadByte();
				// Running out of bytes before the limit means the message was cut short, so this
				// throws rather than returning a partial result.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.FightType = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.FightResult = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.RankChange = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.EnemyName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.EnemyPhoto = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						instance.EnemyAllianceName = ProtocolParser.ReadString(stream);
						continue;
					case 56:
						instance.DefRank = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 66:
						instance.AtkJjcFightForce.Add(Client2server.JjcFightForceInfo.DeserializeLengthDelimited(stream));
						continue;
					case 74:
						instance.DefJjcFightForce.Add(Client2server.JjcFightForceInfo.DeserializeLengthDelimited(stream));
						continue;
					case 80:
						instance.KingLv = (int) ProtocolParser.ReadUInt64(stream);
						continue;
				}

				var key = ProtocolParser.ReadKey((byte) keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				ProtocolParser.SkipKey(stream, key);
			}
			
		// A field whose value ran past the limit leaves Position beyond it. This check rejects
		// that case instead of letting the read continue into whatever follows.
		if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			

			return instance;
		}
	
		public static Client2server.JjcFightReport DeserializeLength(global::System.IO.Stream stream, int length, Client2server.JjcFightReport instance)
		{
			if(instance.AtkJjcFightForce == null)
				instance.AtkJjcFightForce = new List<Client2server.JjcFightForceInfo>();
			if(instance.DefJjcFightForce == null)
				instance.DefJjcFightForce = new List<Client2server.JjcFightForceInfo>();
			// Same loop as DeserializeLengthDelimited, but the length comes from the caller: with
			// Position 10 and length 5 the loop stops at 15.
			long limit = stream.Position + length;
			while(stream.Position < limit){
				var keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.FightType = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.FightResult = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.RankChange = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 34:
						instance.EnemyName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.EnemyPhoto = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 50:
						instance.EnemyAllianceName = ProtocolParser.ReadString(stream);
						continue;
					case 56:
						instance.DefRank = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 66:
						instance.AtkJjcFightForce.Add(Client2server.JjcFightForceInfo.DeserializeLengthDelimited(stream));
						continue;
					case 74:
						instance.DefJjcFightForce.Add(Client2server.JjcFightForceInfo.DeserializeLengthDelimited(stream));
						continue;
					case 80:
						instance.KingLv = (int) ProtocolParser.ReadUInt64(stream);
						continue;
				}

				var key = ProtocolParser.ReadKey((byte) keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				ProtocolParser.SkipKey(stream, key);
			}
			
		if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			

			return instance;
		}
		
		/// <summary>
		/// Scalar fields are written even when zero, string fields only when not null, and each
		/// list element as its own field-8 or field-9 entry; an empty or null list writes nothing.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, Client2server.JjcFightReport instance)
		{
			// Scratch stream for nested messages, taken from ProtocolParser's shared stack and
			// pushed back after the last field.
			var ms = ProtocolParser.Stack.Pop();
stream.WriteByte(8);
			// Casting a negative int to ulong sign-extends it, so negative values take ten bytes
			// on the wire.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.FightType);
		stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.FightResult);
		stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.RankChange);
			if(instance.EnemyName != null)
			{
				stream.WriteByte(34);
				// WriteBytes puts the byte count before the UTF-8 bytes, which is the form key 34
				// expects on the read side.
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.EnemyName));
			}
		stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.EnemyPhoto);
			if(instance.EnemyAllianceName != null)
			{
				stream.WriteByte(50);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.EnemyAllianceName));
			}
		stream.WriteByte(56);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.DefRank);
			if(instance.AtkJjcFightForce != null)
			{
				foreach(var instanceAtkJjcFightForce in instance.AtkJjcFightForce)
				{	stream.WriteByte(66);
					// Resets the scratch stream so each element is measured on its own.
					ms.SetLength(0);
					// The child is written first so that its size is known before its length
					// prefix goes out.
					Client2server.JjcFightForceInfo.Serialize(ms, instanceAtkJjcFightForce);
				    // GetBuffer returns the whole backing array, which can be longer than the
				    // data, so only ms.Length bytes are copied.
				    var buffer = ms.GetBuffer();
                    var length = (uint)ms.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(buffer, 0, (int)length);
				}
			}
			if(instance.DefJjcFightForce != null)
			{
				foreach(var instanceDefJjcFightForce in instance.DefJjcFightForce)
				{	stream.WriteByte(74);
					ms.SetLength(0);
					Client2server.JjcFightForceInfo.Serialize(ms, instanceDefJjcFightForce);
				    var buffer = ms.GetBuffer();
                    var length = (uint)ms.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(buffer, 0, (int)length);
				}
			}
		stream.WriteByte(80);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.KingLv);

			// Returns the scratch stream to the stack for later Serialize calls.
			ProtocolParser.Stack.Push(ms);
		}
		/// <summary>
		/// Serializes into a fresh stream; ToArray copies only the bytes written.
		/// </summary>
		public static byte[] SerializeToBytes(Client2server.JjcFightReport instance)
		{
			using(var ms = new global::System.IO.MemoryStream())
			{
				Client2server.JjcFightReport.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
	
        /// <summary>
        /// Writes the varint byte count and then the bytes, the layout DeserializeLengthDelimited
        /// reads back. For example, a 12-byte message becomes a single prefix byte 12 followed by
        /// the 12 bytes.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Client2server.JjcFightReport instance)
        {
            var data = Client2server.JjcFightReport.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }

	/// <summary>
	/// Embedded message of four varint fields, numbered 1 to 4 with key bytes 8, 16, 24 and 32,
	/// stored in JjcFightReport's two lists.
	/// </summary>
	[global::System.Serializable]
	public class JjcFightForceInfo
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _ProtoId;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Level;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _StarLv;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Awake;
        public JjcFightForceInfo() {}
		
		public int ProtoId
		{
			get { return this._ProtoId; }
			set { this._ProtoId = value; }
		}

		public int Level
		{
			get { return this._Level; }
			set { this._Level = value; }
		}

		public int StarLv
		{
			get { return this._StarLv; }
			set { this._StarLv = value; }
		}

		public int Awake
		{
			get { return this._Awake; }
			set { this._Awake = value; }
		}

		public static Client2server.JjcFightForceInfo Deserialize(global::System.IO.Stream stream)
		{
			var instance = new Client2server.JjcFightForceInfo ();
			Client2server.JjcFightForceInfo.Deserialize(stream, instance);
			return instance;
		}
		
		public static Client2server.JjcFightForceInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			var instance = new Client2server.JjcFightForceInfo ();
			Client2server.JjcFightForceInfo.DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static Client2server.JjcFightForceInfo DeserializeLength(global::System.IO.Stream stream, int length)
		{
			var instance = new Client2server.JjcFightForceInfo ();
			Client2server.JjcFightForceInfo.DeserializeLength(stream, length, instance);
			return instance;
		}
		
		
		public static Client2server.JjcFightForceInfo Deserialize(byte[] buffer)
		{
			var instance = new Client2server.JjcFightForceInfo ();

			using(var ms = new global::System.IO.MemoryStream(buffer))
				Client2server.JjcFightForceInfo.Deserialize(ms, instance);
			return instance;
		}

		public static Client2server.JjcFightForceInfo Deserialize(byte[] buffer, Client2server.JjcFightForceInfo instance)
		{
			using(var ms = new global::System.IO.MemoryStream(buffer))
				Client2server.JjcFightForceInfo.Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// With no lists to prepare, decoding starts at once. Like the report's version, it runs
		/// until end of stream, so it cannot read a child that is followed by other data.
		/// </summary>
		public static Client2server.JjcFightForceInfo Deserialize(global::System.IO.Stream stream, Client2server.JjcFightForceInfo instance)
		{
			while (true)
			{
				var keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					case 8:
						instance.ProtoId = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Level = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.StarLv = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					// Key 32 is field 4, wire type 0: in this message field 4 is a varint, not a
					// string as in the report.
					case 32:
						instance.Awake = (int) ProtocolParser.ReadUInt64(stream);
						continue;
				}

				var key = ProtocolParser.ReadKey((byte) keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				ProtocolParser.SkipKey(stream, key);
			}
			

			return instance;
		}
	
		/// <summary>
		/// The report uses this form for each list element: the prefix bounds the child so that the
		/// parent's loop resumes right after it.
		/// </summary>
		public static Client2server.JjcFightForceInfo DeserializeLengthDelimited(global::System.IO.Stream stream, Client2server.JjcFightForceInfo instance)
		{
			long length = ProtocolParser.ReadUInt32(stream);
			long limit = stream.Position + length;
			while(stream.Position < limit){
				var keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.ProtoId = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Level = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.StarLv = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.Awake = (int) ProtocolParser.ReadUInt64(stream);
						continue;
				}

				var key = ProtocolParser.ReadKey((byte) keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				ProtocolParser.SkipKey(stream, key);
			}
			
		// A child whose last field overran its prefix would misalign the parent, so the mismatch
		// throws here.
		if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			

			return instance;
		}
	
		/// <summary>
		/// Same bounded loop as DeserializeLengthDelimited, with the byte count given by the
		/// caller.
		/// </summary>
		public static Client2server.JjcFightForceInfo DeserializeLength(global::System.IO.Stream stream, int length, Client2server.JjcFightForceInfo instance)
		{
			long limit = stream.Position + length;
			while(stream.Position < limit){
				var keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.ProtoId = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Level = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.StarLv = (int) ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.Awake = (int) ProtocolParser.ReadUInt64(stream);
						continue;
				}

				var key = ProtocolParser.ReadKey((byte) keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

				ProtocolParser.SkipKey(stream, key);
			}
			
		if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			

			return instance;
		}
		
		/// <summary>
		/// Writes all four fields in order, even when zero. No field here is nested, so no length
		/// prefixes are needed.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, Client2server.JjcFightForceInfo instance)
		{
			var ms = ProtocolParser.Stack.Pop();
stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.ProtoId);
		stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Level);
		stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.StarLv);
		stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Awake);

			ProtocolParser.Stack.Push(ms);
		}
		/// <summary>
		/// Serializes into a fresh stream and returns only the written bytes.
		/// </summary>
		public static byte[] SerializeToBytes(Client2server.JjcFightForceInfo instance)
		{
			using(var ms = new global::System.IO.MemoryStream())
			{
				Client2server.JjcFightForceInfo.Serialize(ms, instance);
				return ms.ToArray();
			}
		}
	
        /// <summary>
        /// Varint byte count, then the bytes: the framing JjcFightReport.Serialize also writes for
        /// each list element.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Client2server.JjcFightForceInfo instance)
        {
            var data = Client2server.JjcFightForceInfo.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }

}
