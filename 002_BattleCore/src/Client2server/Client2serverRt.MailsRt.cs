/*
 * Reads and writes AllMailsRt messages in the protocol buffers wire format through the SilentOrbit
 * ProtocolParser helpers. Every Deserialize overload builds or reuses an instance and funnels into
 * one of three loops: read to end of stream, read a varint length prefix and stop there, or stop
 * after a caller-given length. Each loop sets Rt from field 1 and appends one MailInfo per field 2
 * entry. Serialize writes Rt, then each mail with its own length prefix, using a scratch buffer
 * taken from and returned to ProtocolParser.Stack.
 */
using Client2server;
using System;
using System.IO;
using System.Diagnostics;

namespace Client2server
{
	/// <summary>
	/// Carries an integer Rt and a list of MailInfo entries; each member maps to one protobuf field
	/// number used by the readers and writers below.
	/// </summary>
	[global::System.Serializable]
	public class AllMailsRt
	{

		/// <summary>
		/// Field 1, a varint on the wire; it is overwritten by each occurrence while decoding.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int _Rt = default(int);
		/// <summary>
		/// Field 2, repeated; the Deserialize overloads create it when null, so after any decode it
		/// is non-null, though it may be empty.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		global::System.Collections.Generic.List<Client2server.MailInfo> _MailInfo;
		public AllMailsRt()
		{
		}

		public int Rt
		{
			get { return _Rt; }
			set { _Rt = value; }
		}

		public global::System.Collections.Generic.List<Client2server.MailInfo> MailInfo
		{
			get { return _MailInfo; }
			set { _MailInfo = value; }
		}
		public static Client2server.AllMailsRt Deserialize(Stream stream)
		{
			Client2server.AllMailsRt instance = new Client2server.AllMailsRt();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static Client2server.AllMailsRt DeserializeLengthDelimited(Stream stream)
		{
			Client2server.AllMailsRt instance = new Client2server.AllMailsRt();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static Client2server.AllMailsRt DeserializeLength(Stream stream, int length)
		{
			Client2server.AllMailsRt instance = new Client2server.AllMailsRt();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		public static Client2server.AllMailsRt Deserialize(byte[] buffer)
		{
			Client2server.AllMailsRt instance = new Client2server.AllMailsRt();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static Client2server.AllMailsRt Deserialize(byte[] buffer, Client2server.AllMailsRt instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges into the given instance, so a reused instance keeps its old mails and gains the
		/// new ones after them. End of stream is the only stop condition, so the stream must hold
		/// this message alone.
		/// </summary>
		public static Client2server.AllMailsRt Deserialize(Stream stream, Client2server.AllMailsRt instance)
		{
			if(instance._MailInfo == null)
				instance._MailInfo = new global::System.Collections.Generic.List<Client2server.MailInfo>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// A key byte is (field << 3) | wire type: 8 is field 1 as a varint, and 18 is
				// field 2 (2 << 3 | 2) as length-delimited.
				switch (keyByte)
				{
					case 8:
						instance.Rt = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance._MailInfo.Add(Client2server.MailInfo.DeserializeLengthDelimited(stream));
						continue;

					
					default:
						// Any other key may span several bytes, so ReadKey finishes decoding it
						// from the first byte. Unknown fields are skipped by wire type rather than
						// rejected; field 0 cannot occur in valid data.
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
		/// Uses stream.Position, so the stream must support it. With a prefix of 5 read at offset
		/// 0, Position becomes 1 and limit is 6.
		/// </summary>
		public static Client2server.AllMailsRt DeserializeLengthDelimited(Stream stream, Client2server.AllMailsRt instance)
		{
			if(instance._MailInfo == null)
				instance._MailInfo = new global::System.Collections.Generic.List<Client2server.MailInfo>();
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
						instance.Rt = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance._MailInfo.Add(Client2server.MailInfo.DeserializeLengthDelimited(stream));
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
			// A field whose bytes cross the limit leaves Position beyond it, and that case is
			// reported here instead of being accepted.
			if(stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static Client2server.AllMailsRt DeserializeLength(Stream stream, int length, Client2server.AllMailsRt instance)
		{
			if(instance._MailInfo == null)
				instance._MailInfo = new global::System.Collections.Generic.List<Client2server.MailInfo>();
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
						throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Rt = (int) global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance._MailInfo.Add(Client2server.MailInfo.DeserializeLengthDelimited(stream));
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
		/// Rt is written even when it is zero. Each mail is first serialized into the pooled buffer
		/// so its length can be written before its bytes.
		/// </summary>
		public static void Serialize(Stream stream, Client2server.AllMailsRt instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Rt);
			if(instance.MailInfo != null)
			{
				foreach (var element in instance.MailInfo)
				{
					stream.WriteByte(18);
					msField.SetLength(0);
					Client2server.MailInfo.Serialize(msField, element);
					uint keyFieldSize = (uint)msField.Length;
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, keyFieldSize);
					// GetBuffer exposes the buffer without copying, but it can be longer than the
					// data, so only keyFieldSize bytes are sent.
					stream.Write(msField.GetBuffer(), 0, (int)keyFieldSize);
				}
			}
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(Client2server.AllMailsRt instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Serializes to a separate array first because the varint length prefix must come before
		/// the body.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, Client2server.AllMailsRt instance)
		{
            byte[] protoBytes = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) protoBytes.Length);
            stream.Write(protoBytes, 0, protoBytes.Length);
		}
	}
	
}
