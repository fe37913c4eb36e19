/*
 * Converts a hunter call record (a monster id, an optional string, one required player and a list
 * of helper players) to and from the protocol buffer wire format using the SilentOrbit
 * ProtocolBuffers helpers. Each Deserialize overload ends in one of three loops that read key
 * bytes, decode fields 1 to 4 and skip unknown fields. The loops differ only in where the message
 * stops. Nested players go through FightPlayerInfo's own length-delimited methods, and Serialize
 * writes fields 1 to 4 in order.
 */
using System;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System.IO;
namespace Client2server
{

	/// <summary>
	/// Reading never checks that CallPlayer is present; only Serialize enforces it.
	/// </summary>
	[System.Serializable]
	public class HunterCallInfo
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _MonsterId;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _ResVo;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private FightPlayerInfo _CallPlayer;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<FightPlayerInfo> _Helpers;
		public HunterCallInfo()
		{
		}

		// Required by proto
		public int MonsterId
		{
			get
			{
				return _MonsterId;
			}
			set
			{
				this._MonsterId = value;
			}
		}

		/// <summary>
		/// Optional on the wire: Serialize omits field 2 when this is null, and a read leaves it
		/// unchanged when the field is absent.
		/// </summary>
		public string ResVo
		{
			get
			{
				return _ResVo;
			}
			set
			{
				this._ResVo = value;
			}
		}

		// Required by proto
		public FightPlayerInfo CallPlayer
		{
			get
			{
				return _CallPlayer;
			}
			set
			{
				this._CallPlayer = value;
			}
		}

		/// <summary>
		/// Reads append to this list, so decoding into an instance that already has helpers keeps
		/// the old entries ahead of the new ones.
		/// </summary>
		public List<FightPlayerInfo> Helpers
		{
			get
			{
				return _Helpers;
			}
			set
			{
				this._Helpers = value;
			}
		}
		/// <summary>
		/// Reads until the stream ends, so the stream must hold exactly one message with no length
		/// prefix.
		/// </summary>
		public static HunterCallInfo Deserialize(Stream stream)
		{
			var instance = new HunterCallInfo();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Expects a varint length prefix before the message, as SerializeLengthDelimited writes.
		/// </summary>
		public static HunterCallInfo DeserializeLengthDelimited(Stream stream)
		{
			var instance = new HunterCallInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static HunterCallInfo DeserializeLength(Stream stream, int length)
		{
			var instance = new HunterCallInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}


		public static HunterCallInfo Deserialize(byte[] buffer)
		{
			var instance = new HunterCallInfo();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Merges into the given instance: fields that are present overwrite, helpers append, and
		/// CallPlayer is merged in place.
		/// </summary>
		public static HunterCallInfo Deserialize(byte[] buffer, HunterCallInfo instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static HunterCallInfo Deserialize(Stream stream, HunterCallInfo instance)
		{
			
			// Created up front so case 34 can always call Add.
			if(instance.Helpers == null)
				instance.Helpers = new List<FightPlayerInfo>();
			while(true)
			{
				int keyByte = stream.ReadByte();
				if(keyByte == -1)
					break;
				
				// Each key byte is (field number << 3) | wire type: 8 is field 1 as a varint, and
				// 18, 26 and 34 are fields 2, 3 and 4 as length-delimited data. Other fields, and
				// keys longer than one byte, fall through to the generic path below.
				switch(keyByte)
				{
					
					case 8:
					// The varint is read as 64 bits and truncated, mirroring Serialize, which
					// widens the int; -1 is sent as a ten-byte varint and comes back as -1.
					instance.MonsterId = (int)ProtocolParser.ReadUInt64(stream);
					continue;
						case 18:
					instance.ResVo = ProtocolParser.ReadString(stream);
					continue;
						case 26:

					// When a CallPlayer already exists, the nested message is merged into that
					// object instead of replacing it.
					if(instance.CallPlayer == null)
					{
						instance.CallPlayer = FightPlayerInfo.DeserializeLengthDelimited(stream);
					}						else
						FightPlayerInfo.DeserializeLengthDelimited(stream, instance.CallPlayer);
					continue;
						case 34:
					instance.Helpers.Add(FightPlayerInfo.DeserializeLengthDelimited(stream));
					continue;
						
									}
				
				// ReadKey completes the key from its first byte. Field 0 cannot occur in valid
				// data, and SkipKey discards the value according to its wire type.
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if(field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}

		public static HunterCallInfo DeserializeLengthDelimited(Stream stream, HunterCallInfo instance)
		{
			
			if(instance.Helpers == null)
				instance.Helpers = new List<FightPlayerInfo>();
			// The prefix counts only payload bytes, so adding Position turns it into an absolute
			// end offset. For example, a prefix of 12 read ending at position 5 gives a limit of
			// 17. The stream must report Position.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while(true)
			{
				// Stopping exactly at the limit ends the message; overshooting means a field ran
				// past the declared length.
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				//inlined ReadKey
				int keyByte = stream.ReadByte();
				// Unlike the unbounded Deserialize, reaching the end of the stream inside the
				// declared length is an error here.
				if(keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch(keyByte)
				{
					
					case 8:
					instance.MonsterId = (int)ProtocolParser.ReadUInt64(stream);
					continue;
						case 18:
					instance.ResVo = ProtocolParser.ReadString(stream);
					continue;
						case 26:

					if(instance.CallPlayer == null)
					{
						instance.CallPlayer = FightPlayerInfo.DeserializeLengthDelimited(stream);
					}						else
						FightPlayerInfo.DeserializeLengthDelimited(stream, instance.CallPlayer);
					continue;
						case 34:
					instance.Helpers.Add(FightPlayerInfo.DeserializeLengthDelimited(stream));
					continue;
						
									}
				
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if(field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}

		public static HunterCallInfo DeserializeLength(Stream stream, int length, HunterCallInfo instance)
		{
			
			if(instance.Helpers == null)
				instance.Helpers = new List<FightPlayerInfo>();
			// Same loop as above, but the byte count comes from the caller instead of the stream.
			long limit = stream.Position + length;
			while(true)
			{
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				//inlined ReadKey
				int keyByte = stream.ReadByte();
				if(keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch(keyByte)
				{
					
					case 8:
					instance.MonsterId = (int)ProtocolParser.ReadUInt64(stream);
					continue;
						case 18:
					instance.ResVo = ProtocolParser.ReadString(stream);
					continue;
						case 26:

					if(instance.CallPlayer == null)
					{
						instance.CallPlayer = FightPlayerInfo.DeserializeLengthDelimited(stream);
					}						else
						FightPlayerInfo.DeserializeLengthDelimited(stream, instance.CallPlayer);
					continue;
						case 34:
					instance.Helpers.Add(FightPlayerInfo.DeserializeLengthDelimited(stream));
					continue;
						
									}
				
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if(field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}
		public static void Serialize(Stream stream, HunterCallInfo instance)
		{

		// A scratch MemoryStream is borrowed from the shared pool and reused for each nested
		// player, so each nested length is known before its bytes are copied out.
		var msField1 = ProtocolParser.Stack.Pop();
		
		// MonsterId is written even when it is 0.
		stream.WriteByte(8);
		ProtocolParser.WriteUInt64(stream, (ulong)instance.MonsterId);
		
		if(instance.ResVo != null)
		{
			stream.WriteByte(18);
			ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.ResVo));
		}
		// This check runs after fields 1 and 2 are already written, so a throw leaves a partial
		// message in the stream.
		if(instance.CallPlayer == null)
			throw new ArgumentNullException("CallPlayer", "Required by proto specification.");
		stream.WriteByte(26);
		
		// Resetting the length drops the previous nested message but keeps the buffer for reuse.
		msField1.SetLength(0);
		Client2server.FightPlayerInfo.Serialize(msField1, instance.CallPlayer);
		uint szField1 = (uint)msField1.Length;
		ProtocolParser.WriteUInt32(stream, szField1);
		// GetBuffer returns the backing array, which can be longer than the content, so only
		// szField1 bytes are copied.
		stream.Write(msField1.GetBuffer(), 0, (int)szField1);
		if(instance.Helpers != null)
		{
			foreach(var helpers in instance.Helpers)
			{
				stream.WriteByte(34);
				
				msField1.SetLength(0);
				Client2server.FightPlayerInfo.Serialize(msField1, helpers);
				uint szField2 = (uint)msField1.Length;
				ProtocolParser.WriteUInt32(stream, szField2);
				stream.Write(msField1.GetBuffer(), 0, (int)szField2);
			}
		}

		// Returns the scratch stream to the pool for the next Serialize call.
		ProtocolParser.Stack.Push(msField1);
		}
		
		public static byte[] SerializeToBytes(HunterCallInfo instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray copies only the bytes written.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, HunterCallInfo instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			// The length prefix comes first, matching what DeserializeLengthDelimited reads.
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
	
}
