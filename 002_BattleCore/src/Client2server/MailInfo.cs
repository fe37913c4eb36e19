/*
 * Carries one mail record and converts it to and from the protocol buffer wire format with the
 * SilentOrbit ProtocolParser helpers. Every read overload creates or takes an instance and ends in
 * one of two field loops: Deserialize(stream, instance), which reads until the stream ends, or
 * DeserializeLength, which stops at a byte limit. Serialize writes the fields in tag order and
 * builds each nested message in a MemoryStream borrowed from the shared ProtocolParser.Stack pool.
 * That buffer is popped at the start and pushed back at the end. SerializeToBytes and
 * SerializeLengthDelimited wrap Serialize.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System.IO;

namespace Client2server
{
	/// <summary>
	/// Plain data holder whose properties map to protobuf field numbers; the Serializable attribute
	/// concerns .NET serialization and plays no part in the protobuf routines below.
	/// </summary>
	[global::System.Serializable]
	public class MailInfo
	{
		/// <summary>
		/// DebuggerBrowsable Never hides these backing fields in the debugger, so only the matching
		/// public properties show there.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long mailId;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int type;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long playerId;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string playerName;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string playerNickName;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long allianceId;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string allianceShortName;

		/// <summary>
		/// A null nested message means the field is absent, and Serialize then writes no bytes for
		/// it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MailTitleAndCon mailTitleAndCon = null;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string attach;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int isRead;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int isDraw;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int sendTime;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int isSign;

		[global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BattleReportInfo report = null;

		/// <summary>
		/// Leaves PlayerName, PlayerNickName and AllianceShortName null, so Serialize throws unless
		/// all three are set first.
		/// </summary>
		public MailInfo()
		{
		}

		public long MailId
		{
			get { return mailId; }
			set { mailId = value; }
		}

		public int Type
		{
			get { return type; }
			set { type = value; }
		}

		public long PlayerId
		{
			get { return playerId; }
			set { playerId = value; }
		}

		public string PlayerName
		{
			get { return playerName; }
			set { playerName = value; }
		}

		public string PlayerNickName
		{
			get { return playerNickName; }
			set { playerNickName = value; }
		}

		public long AllianceId
		{
			get { return allianceId; }
			set { allianceId = value; }
		}

		public string AllianceShortName
		{
			get { return allianceShortName; }
			set { allianceShortName = value; }
		}

		public MailTitleAndCon MailTitleAndCon
		{
			get { return mailTitleAndCon; }
			set { mailTitleAndCon = value; }
		}

		public string Attach
		{
			get { return attach; }
			set { attach = value; }
		}

		public int IsRead
		{
			get { return isRead; }
			set { isRead = value; }
		}

		public int IsDraw
		{
			get { return isDraw; }
			set { isDraw = value; }
		}

		public int SendTime
		{
			get { return sendTime; }
			set { sendTime = value; }
		}

		public int IsSign
		{
			get { return isSign; }
			set { isSign = value; }
		}

		public BattleReportInfo Report
		{
			get { return report; }
			set { report = value; }
		}
		public static MailInfo Deserialize(global::System.IO.Stream stream)
		{
			MailInfo instance = new MailInfo();
			// Reads to the end of the stream, so the stream must hold exactly one MailInfo and
			// nothing after it.
			Deserialize(stream, instance);
			return instance;
		}

		public static MailInfo DeserializeLengthDelimited(Stream stream)
		{
		    MailInfo instance = new MailInfo();
		    // Expects a varint byte count before the message body, as SerializeLengthDelimited
		    // writes it.
		    DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static MailInfo DeserializeLength(Stream stream, int length)
		{
		    MailInfo instance = new MailInfo();
		    DeserializeLength(stream, length, instance);
			return instance;
		}

		public static MailInfo Deserialize(byte[] buffer)
		{
			var instance = new MailInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Merges into the given instance: fields absent from the buffer keep their current values,
		/// and the same instance is returned.
		/// </summary>
		public static MailInfo Deserialize(byte[] buffer, MailInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		public static MailInfo Deserialize(global::System.IO.Stream stream, MailInfo instance)
		{
			while (true)
			{
				// Each key byte is field number shifted left three bits, OR the wire type; for
				// example 8 is field 1 varint (1<<3|0) and 34 is field 4 length-delimited
				// (4<<3|2).
				int i = stream.ReadByte();
				// End of stream is the only normal stop for this loop, because a top-level message
				// carries no length of its own.
				if (i == -1)
					break;
				switch (i)
				{
					case 8: /* 1.MailId */
						instance.MailId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16: /* 2.Type */
						// The cast keeps only the low 32 bits of the varint; an int written as -1
						// goes out as ten 0xFF-style bytes (0xFFFFFFFFFFFFFFFF) and comes back as
						// -1.
						instance.Type = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24: /* 3.PlayerId */
						instance.PlayerId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 34: /* 4.PlayerName */
						instance.PlayerName = ProtocolParser.ReadString(stream);
						continue;
					case 42: /* 5.PlayerNickName */
						instance.PlayerNickName = ProtocolParser.ReadString(stream);
						continue;
					case 48: /* 6.AllianceId */
						instance.AllianceId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 58: /* 7.AllianceShortName */
						instance.AllianceShortName = ProtocolParser.ReadString(stream);
						continue;
					case 66: /* 8.MailTitleAndCon */
						// A repeated nested field merges into the object already present instead
						// of replacing it, as protobuf merge rules require.
						if (instance.MailTitleAndCon == null)
							instance.MailTitleAndCon = Client2server.MailTitleAndCon.DeserializeLengthDelimited(stream);
						else
							Client2server.MailTitleAndCon.DeserializeLengthDelimited(stream, instance.MailTitleAndCon);
						continue;
					case 74: /* 9.Attach */
						instance.Attach = ProtocolParser.ReadString(stream);
						continue;
					case 80: /* 10.IsRead */
						instance.IsRead = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 88: /* 11.IsDraw */
						instance.IsDraw = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 96: /* 12.SendTime */
						instance.SendTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					// Key 112 is 14<<3|0. Field 13 has no case, so it is skipped like any other
					// unknown key.
					case 112: /* 14.IsSign */
						instance.IsSign = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 122: /* 15.Report */
						if (instance.Report == null)
							instance.Report = BattleReportInfo.DeserializeLengthDelimited(stream);
						else
							BattleReportInfo.DeserializeLengthDelimited(stream, instance.Report);
						continue;
				}

				// Any key the switch did not match, including multi-byte keys whose first byte is
				// 128 or more, is decoded in full here so its value can be skipped.
				Key key = ProtocolParser.ReadKey((byte)i, stream);
				// Field number 0 is never valid in protobuf, so it signals corrupt or misaligned
				// input.
				if (key.Field == 0U)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static MailInfo DeserializeLengthDelimited(Stream stream, MailInfo instance)
		{
			// The length prefix is a varint read as 32-bit, then cast to int for
			// DeserializeLength.
			long length = ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		public static MailInfo DeserializeLength(Stream stream, int length, MailInfo instance)
		{
			// Needs a stream that reports Position. The message ends at the start position plus
			// length; for example, starting at 10 with length 25 gives a limit of 35.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					// Landing exactly on the limit is a clean end. Passing it means a field's
					// value ran across the message boundary.
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
                int i = stream.ReadByte();
                // Running out of bytes before the limit means the data was cut short, unlike the
                // unbounded loop, where end of stream is normal.
                if (i == -1)
	                throw new System.IO.EndOfStreamException();
				switch (i)
				{
					case 8: /* 1.MailId */
						instance.MailId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16: /* 2.Type */
						instance.Type = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24: /* 3.PlayerId */
						instance.PlayerId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 34: /* 4.PlayerName */
						instance.PlayerName = ProtocolParser.ReadString(stream);
						continue;
					case 42: /* 5.PlayerNickName */
						instance.PlayerNickName = ProtocolParser.ReadString(stream);
						continue;
					case 48: /* 6.AllianceId */
						instance.AllianceId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 58: /* 7.AllianceShortName */
						instance.AllianceShortName = ProtocolParser.ReadString(stream);
						continue;
					case 66: /* 8.MailTitleAndCon */
						if (instance.MailTitleAndCon == null)
							instance.MailTitleAndCon = Client2server.MailTitleAndCon.DeserializeLengthDelimited(stream);
						else
							Client2server.MailTitleAndCon.DeserializeLengthDelimited(stream, instance.MailTitleAndCon);
						continue;
					case 74: /* 9.Attach */
						instance.Attach = ProtocolParser.ReadString(stream);
						continue;
					case 80: /* 10.IsRead */
						instance.IsRead = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 88: /* 11.IsDraw */
						instance.IsDraw = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 96: /* 12.SendTime */
						instance.SendTime = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 112: /* 14.IsSign */
						instance.IsSign = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 122: /* 15.Report */
						if (instance.Report == null)
							instance.Report = BattleReportInfo.DeserializeLengthDelimited(stream);
						else
							BattleReportInfo.DeserializeLengthDelimited(stream, instance.Report);
						continue;
				}

				Key key = ProtocolParser.ReadKey((byte)i, stream);
				if (key.Field == 0U)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}

			return instance;
		}

		public static void Serialize(global::System.IO.Stream stream, MailInfo instance)
		{
			// Borrows a reusable buffer for nested messages, whose length must be known before
			// their bytes can be written.
			var msField = ProtocolParser.Stack.Pop();

			// Scalar fields are written even when zero, so every message carries them.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.MailId);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Type);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
			// The three string fields are required. A null one throws after the earlier fields
			// have already been written to the stream.
			if(instance.PlayerName == null)
				throw new ArgumentNullException("PlayerName", "Required by proto specification.");

			stream.WriteByte(34);
			// Strings go out as UTF-8 with a varint byte-length prefix, so multi-byte characters
			// count by bytes, not chars.
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
			if(instance.PlayerNickName == null)
				throw new ArgumentNullException("PlayerNickName", "Required by proto specification.");

			stream.WriteByte(42);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PlayerNickName));
			stream.WriteByte(48);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
			if(instance.AllianceShortName == null)
				throw new ArgumentNullException("AllianceShortName", "Required by proto specification.");

			stream.WriteByte(58);
			ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AllianceShortName));
			if(instance.MailTitleAndCon != null)
			{
				stream.WriteByte(66);
				// Clears whatever the previous use left, because the same buffer serves both
				// nested fields.
				msField.SetLength(0);
				Client2server.MailTitleAndCon.Serialize(msField, instance.MailTitleAndCon);
				uint length7 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length7);
				// GetBuffer exposes the whole internal array, which can be larger than the data,
				// so only length7 bytes are copied.
				stream.Write(msField.GetBuffer(), 0, (int)length7);
			}
			// Attach is optional: when null, neither its key nor a value is written.
			if(instance.Attach != null)
			{
				stream.WriteByte(74);
				ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Attach));
			}
			stream.WriteByte(80);
			// Casting an int to ulong sign-extends it, so negative flags or times encode as
			// ten-byte varints.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.IsRead);
			stream.WriteByte(88);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.IsDraw);
			stream.WriteByte(96);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.SendTime);
			stream.WriteByte(112);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.IsSign);
			if(instance.Report != null)
			{
				stream.WriteByte(122);
				msField.SetLength(0);
				Client2server.BattleReportInfo.Serialize(msField, instance.Report);
				uint length15 = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length15);
				stream.Write(msField.GetBuffer(), 0, (int)length15);
			}
			// Returns the buffer to the shared pool so later Serialize calls can reuse it.
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(MailInfo instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray copies only the bytes written, not the stream's spare capacity.
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, MailInfo instance)
		{
			// The message is serialized fully first, because its byte count must be written before
			// its body.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
	
}
