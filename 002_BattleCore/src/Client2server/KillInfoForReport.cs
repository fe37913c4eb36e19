/*
 * Holds two integers for a report entry and converts them to and from the Protocol Buffers wire
 * format using the SilentOrbit ProtocolParser helpers. The read paths either consume to end of
 * stream or stop at a length limit. Serialize always writes both fields, and the byte-array and
 * length-delimited forms wrap it through a MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using SilentOrbit.ProtocolBuffers;

namespace Client2server
{
	[global::System.Serializable]
	public class KillInfoForReport
	{	
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int killSoliderId;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int killSoliderNum;
		public @KillInfoForReport()
		{}
		public int KillSoliderId { get{return killSoliderId;} set{ killSoliderId = value; } }
		public int KillSoliderNum { get{return killSoliderNum;} set{ killSoliderNum = value; } }
		public static KillInfoForReport Deserialize(global::System.IO.Stream stream)
		{
			@KillInfoForReport instance = new @KillInfoForReport();
			Deserialize(stream, instance);
			return instance;
		}

		public static KillInfoForReport DeserializeLengthDelimited(global::System.IO.Stream stream)
		{
			@KillInfoForReport instance = new @KillInfoForReport();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static KillInfoForReport DeserializeLength(global::System.IO.Stream stream, int length)
		{
			@KillInfoForReport instance = new @KillInfoForReport();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static global::Client2server.KillInfoForReport Deserialize(byte[] buffer)
		{
			global::Client2server.KillInfoForReport instance = new global::Client2server.KillInfoForReport();
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Updates the given instance in place, so a field missing from the buffer keeps its prior
		/// value.
		/// </summary>
		public static global::Client2server.KillInfoForReport Deserialize(byte[] buffer, global::Client2server.KillInfoForReport instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads keys until the stream is exhausted, so the stream must contain only this message.
		/// If a key repeats, the later value replaces the earlier one.
		/// </summary>
		public static global::Client2server.KillInfoForReport Deserialize(global::System.IO.Stream stream, global::Client2server.KillInfoForReport instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// Key 8 is field 1 as a varint and key 16 is field 2 as a varint, following
					// protobuf's (field << 3) | wire type rule. Casting to int keeps the low 32
					// bits, so negative values written sign-extended come back unchanged.
					case 8:
						instance.KillSoliderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.KillSoliderNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					// Other keys are decoded fully and skipped according to their wire type. Field
					// number 0 is never valid and stops the parse with an exception.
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
	
		public static global::Client2server.KillInfoForReport DeserializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.KillInfoForReport instance)
		{
			long length = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		/// <summary>
		/// Reading stops at Position + length. Hitting end of stream first throws, and a value that
		/// runs past the limit is rejected by the check after the loop.
		/// </summary>
		public static global::Client2server.KillInfoForReport DeserializeLength(global::System.IO.Stream stream, int length, global::Client2server.KillInfoForReport instance)
		{
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new global::System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.KillSoliderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.KillSoliderNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
		
			if (stream.Position != limit)
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			return instance;
		}
		
		/// <summary>
		/// Both fields are written even when zero. For example, id 5 and count 0 produce the four
		/// bytes 08 05 10 00. A negative value takes ten varint bytes because of sign extension to
		/// ulong.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, global::Client2server.KillInfoForReport instance)
		{
			var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KillSoliderId);
			stream.WriteByte(16);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KillSoliderNum);
			
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(global::Client2server.KillInfoForReport instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// The body is serialized to its own buffer first so its length can be written as the
		/// varint prefix ahead of it.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, KillInfoForReport instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
