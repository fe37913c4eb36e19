/*
 * Carries a fight result message (ranks, score, up to three challenge entries, hero reports, hero
 * info, experience, a points string and star values) and converts it to and from the protocol
 * buffer wire format through ProtocolParser. The three instance-filling readers share one loop. It
 * reads a key byte, matches it against fixed field keys, stores scalars, merges nested challenge
 * messages, appends to the three lists and skips any unmatched field. The readers differ only in
 * where they stop: at end of stream, at a varint length prefix, or at a caller-given length. The
 * static factories create a fresh instance and hand it to those readers. Serialize writes fields
 * in field-number order, borrowing a scratch stream from ProtocolParser.Stack to measure each
 * nested message before writing its length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using SilentOrbit.ProtocolBuffers;

namespace Client2server {
	/// <summary>
	/// Each wire key is the field number shifted left three bits, ORed with the wire type (0 for
	/// varint, 2 for length-delimited). For example, FightResult is field 2 varint, so its key is 2
	/// &lt;&lt; 3 | 0 = 16.
	/// </summary>
	[global::System.Serializable]
	public class JjcFightRt {

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int rt_;
		/// <summary>
		/// Field 1, key 8. It is read as a 64-bit varint and truncated to int, and written after a
		/// cast to ulong. A negative value such as -1 is therefore written as a ten-byte varint and
		/// reads back as -1 after the int cast.
		/// </summary>
		public int Rt	{
			get { return rt_; }
			set { rt_ = value;  }
		}

		/// <summary>
		/// 战斗结果
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int fightResult_;
		public int FightResult	{
			get { return fightResult_; }
			set { fightResult_ = value;  }
		}
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int nowRank_;
		public int NowRank	{
			get { return nowRank_; }
			set { nowRank_ = value;  }
		}
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int maxRank_;
		public int MaxRank	{
			get { return maxRank_; }
			set { maxRank_ = value;  }
		}

		/// <summary>
		///  得分
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int score_;
		public int Score	{
			get { return score_; }
			set { score_ = value;  }
		}
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private JjcChallengeInfo challenge1_;
		/// <summary>
		/// Field 7, key 58 (7 &lt;&lt; 3 | 2). It stays null unless the field is present on the
		/// wire, and Serialize omits it when null. The int fields, by contrast, are written even
		/// when zero. Challenge2 and Challenge3 follow the same pattern with fields 8 and 9.
		/// </summary>
		public JjcChallengeInfo Challenge1	{
			get { return challenge1_; }
			set { challenge1_ = value;  }
		}
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private JjcChallengeInfo challenge2_;
		public JjcChallengeInfo Challenge2	{
			get { return challenge2_; }
			set { challenge2_ = value;  }
		}
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private JjcChallengeInfo challenge3_;
		public JjcChallengeInfo Challenge3	{
			get { return challenge3_; }
			set { challenge3_ = value;  }
		}

		/// <summary>
		///  报告
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<HeroFightReport> report_;
		/// <summary>
		/// Field 10, key 82, with each element written as its own length-delimited entry. The
		/// readers create this list only if it is null and then append to it. Reusing an instance
		/// therefore adds to its earlier entries rather than replacing them.
		/// </summary>
		public List<HeroFightReport> Report	{
			get { return report_; }
			set { report_ = value;  }
		}

		/// <summary>
		/// 本次战斗的英雄信息
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<HeroInfoForReport> heroInfos_;
		/// <summary>
		/// Field 11, key 90. It is repeated and appended to on read, the same as Report.
		/// </summary>
		public List<HeroInfoForReport> HeroInfos	{
			get { return heroInfos_; }
			set { heroInfos_ = value;  }
		}

		/// <summary>
		///  战斗前的排名
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int oldRank_;
		/// <summary>
		/// Field 12, key 96. It is written even when zero.
		/// </summary>
		public int OldRank	{
			get { return oldRank_; }
			set { oldRank_ = value;  }
		}

		/// <summary>
		///  经验
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long exp_;
		/// <summary>
		/// Field 13, key 104. The ulong-to-long casts on read and write keep the full 64-bit range
		/// intact, including negative values.
		/// </summary>
		public long Exp	{
			get { return exp_; }
			set { exp_ = value;  }
		}

		/// <summary>
		/// 竞技场积分
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string coinArenaNum_;
		/// <summary>
		/// Field 14, key 114. It is a UTF-8 string with a varint length prefix, and a null value
		/// means the field is not written at all.
		/// </summary>
		public string CoinArenaNum	{
			get { return coinArenaNum_; }
			set { coinArenaNum_ = value;  }
		}

		/// <summary>
		/// 对战关卡star数值
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<int> star_;
		/// <summary>
		/// Field 15, key 120. Each int is written under its own key, one entry per element, and
		/// reading appends one element per key found.
		/// </summary>
		public List<int> Star	{
			get { return star_; }
			set { star_ = value;  }
		}
		
		/// <summary>
		/// Reads until the stream reports end, so the stream must hold this message and nothing
		/// after it.
		/// </summary>
		public static JjcFightRt Deserialize(Stream stream) {
			JjcFightRt instance = new JjcFightRt();
			Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Expects a varint byte count before the message body and stops after that many bytes, so
		/// further data may follow in the stream.
		/// </summary>
		public static JjcFightRt DeserializeLengthDelimited(Stream stream)
		{
			JjcFightRt instance = new JjcFightRt();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Like the length-delimited form, but the caller supplies the byte count instead of it
		/// being read from the stream.
		/// </summary>
		public static JjcFightRt DeserializeLength(Stream stream, int length)
		{
			JjcFightRt instance = new JjcFightRt();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// The buffer must contain exactly one message with no length prefix.
		/// </summary>
		public static JjcFightRt Deserialize(byte[] buffer)
		{
			JjcFightRt instance = new JjcFightRt();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Merges into the given instance: scalars are overwritten, challenges merged and lists
		/// appended.
		/// </summary>
		public static JjcFightRt Deserialize(byte[] buffer, JjcFightRt instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static JjcFightRt Deserialize(Stream stream, JjcFightRt instance)
		{

			// The lists are created before the loop so that the repeated-field cases can call Add
			// without null checks.
			if(instance.Report == null)
				instance.Report = new List<HeroFightReport>();
			if(instance.HeroInfos == null)
				instance.HeroInfos = new List<HeroInfoForReport>();
			if(instance.Star == null)
				instance.Star = new List<int>();
			while (true)
			{
				// A -1 here means the stream ended between fields, which finishes the message
				// normally. The bounded readers treat the same value as a truncated message
				// instead.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Every known key fits in a single byte because all field numbers are 15 or below.
				// A field number of 16 or above would need a second key byte and would land in the
				// default branch.
				switch(keyByte)
				{
					case 8:
						instance.Rt = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.FightResult = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.NowRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.MaxRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.Score = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 58:
						// A repeated occurrence of the field is merged into the existing object
						// rather than replacing it, following protobuf's rule for embedded
						// messages.
						if(instance.Challenge1 == null)
							instance.Challenge1 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge1);
						continue;
					case 66:
						if(instance.Challenge2 == null)
							instance.Challenge2 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge2);
						continue;
					case 74:
						if(instance.Challenge3 == null)
							instance.Challenge3 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge3);
						continue;
					case 82:
						instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
						continue;
					case 90:
						instance.HeroInfos.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
						continue;
					case 96:
						instance.OldRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 104:
						instance.Exp = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 114:
						instance.CoinArenaNum = ProtocolParser.ReadString(stream);
						continue;
					case 120:
						instance.Star.Add((int)ProtocolParser.ReadUInt64(stream));
						continue;
					default:
						// The byte read is the first byte of a key that matched no case. ReadKey
						// finishes decoding it, reading more bytes if the varint continues, into a
						// field number and a wire type.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						// Field number 0 is not valid in protobuf, so a zero here means reading is
						// misaligned with the field boundaries.
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						// SkipKey consumes the value according to its wire type, so fields this
						// class does not list are passed over without stopping the read.
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}

			
			return instance;
		}
		
		public static JjcFightRt DeserializeLengthDelimited(Stream stream, JjcFightRt instance)
		{

			if(instance.Report == null)
				instance.Report = new List<HeroFightReport>();
			if(instance.HeroInfos == null)
				instance.HeroInfos = new List<HeroInfoForReport>();
			if(instance.Star == null)
				instance.Star = new List<int>();
			// The limit is the position just after the prefix plus the prefix value. For example,
			// a one-byte prefix 0x05 read at position 10 leaves Position at 11, so the limit is
			// 16. This requires a stream that supports Position.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				// Running out of data before the limit means the message is truncated, so this is
				// an error rather than a normal end.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch(keyByte)
				{
					case 8:
						instance.Rt = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.FightResult = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.NowRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.MaxRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.Score = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 58:
						if(instance.Challenge1 == null)
							instance.Challenge1 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge1);
						continue;
					case 66:
						if(instance.Challenge2 == null)
							instance.Challenge2 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge2);
						continue;
					case 74:
						if(instance.Challenge3 == null)
							instance.Challenge3 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge3);
						continue;
					case 82:
						instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
						continue;
					case 90:
						instance.HeroInfos.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
						continue;
					case 96:
						instance.OldRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 104:
						instance.Exp = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 114:
						instance.CoinArenaNum = ProtocolParser.ReadString(stream);
						continue;
					case 120:
						instance.Star.Add((int)ProtocolParser.ReadUInt64(stream));
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			// Position can end beyond the limit when the last field's value ran across it. That
			// case is rejected rather than accepted.
			if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");

			
			return instance;
		}
		
		public static JjcFightRt DeserializeLength(Stream stream, int length, JjcFightRt instance)
		{

			if(instance.Report == null)
				instance.Report = new List<HeroFightReport>();
			if(instance.HeroInfos == null)
				instance.HeroInfos = new List<HeroInfoForReport>();
			if(instance.Star == null)
				instance.Star = new List<int>();
			// For example, a length of 20 with Position at 100 gives a limit of 120.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch(keyByte)
				{
					case 8:
						instance.Rt = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.FightResult = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.NowRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.MaxRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.Score = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 58:
						if(instance.Challenge1 == null)
							instance.Challenge1 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge1);
						continue;
					case 66:
						if(instance.Challenge2 == null)
							instance.Challenge2 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge2);
						continue;
					case 74:
						if(instance.Challenge3 == null)
							instance.Challenge3 = JjcChallengeInfo.DeserializeLengthDelimited(stream);
						else
							JjcChallengeInfo.DeserializeLengthDelimited(stream, instance.Challenge3);
						continue;
					case 82:
						instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
						continue;
					case 90:
						instance.HeroInfos.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
						continue;
					case 96:
						instance.OldRank = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 104:
						instance.Exp = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 114:
						instance.CoinArenaNum = ProtocolParser.ReadString(stream);
						continue;
					case 120:
						instance.Star.Add((int)ProtocolParser.ReadUInt64(stream));
						continue;
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			if(stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");

			
			return instance;
		}

		public static void Serialize(Stream stream, JjcFightRt instance)
		{
			// The scratch stream receives each nested message first, because that message's length
			// prefix has to be written before its bytes. It is pushed back at the end so later
			// calls can reuse it.
			var msField = ProtocolParser.Stack.Pop();

			// Scalar fields are written unconditionally, so a zero value still costs two bytes:
			// the key and a 0x00 varint.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Rt);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.FightResult);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.NowRank);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.MaxRank);
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Score);
			if(instance.Challenge1 != null)
			{
				stream.WriteByte(58);
				// Resetting the length discards whatever the previous nested field left in the
				// shared scratch stream.
				msField.SetLength(0);
				JjcChallengeInfo.Serialize(msField, instance.Challenge1);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				// GetBuffer returns the underlying array, which can be longer than the data
				// written, so only length bytes are copied.
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			if(instance.Challenge2 != null)
			{
				stream.WriteByte(66);
				msField.SetLength(0);
				JjcChallengeInfo.Serialize(msField, instance.Challenge2);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			if(instance.Challenge3 != null)
			{
				stream.WriteByte(74);
				msField.SetLength(0);
				JjcChallengeInfo.Serialize(msField, instance.Challenge3);
				uint length = (uint)msField.Length;
				ProtocolParser.WriteUInt32(stream, length);
				stream.Write(msField.GetBuffer(), 0, (int)length);
			}
			if (instance.Report != null)
			{
				foreach (var item in instance.Report)
				{
					stream.WriteByte(82);
					msField.SetLength(0);
					HeroFightReport.Serialize(msField, item);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
			}
			if (instance.HeroInfos != null)
			{
				foreach (var item in instance.HeroInfos)
				{
					stream.WriteByte(90);
					msField.SetLength(0);
					HeroInfoForReport.Serialize(msField, item);
					uint length = (uint)msField.Length;
					ProtocolParser.WriteUInt32(stream, length);
					stream.Write(msField.GetBuffer(), 0, (int)length);
				}
			}
			stream.WriteByte(96);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.OldRank);
			stream.WriteByte(104);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Exp);
			if(instance.CoinArenaNum != null)
			{
				stream.WriteByte(114);
				// WriteBytes writes the byte count as a varint and then the UTF-8 bytes. The
				// reader's ReadString on key 114 reverses this.
				ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.CoinArenaNum));
			}	
			if (instance.Star != null)
			{
				// Elements are written in list order, and reading appends them in the same order.
				foreach (var item in instance.Star)
				{
					stream.WriteByte(120);
					ProtocolParser.WriteUInt64(stream, (ulong)item);
				}
			}
			// The scratch stream is returned only after the last nested field has been copied out
			// of it.
			ProtocolParser.Stack.Push(msField);
		}
		
		/// <summary>
		/// ToArray copies exactly the bytes written, not the stream's larger internal buffer.
		/// </summary>
		public static byte[] SerializeToBytes(JjcFightRt instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The whole message is serialized to an array first because the size prefix has to come
		/// before the body. For example, a 300-byte message gets the two-byte prefix 0xAC 0x02 (300
		/// &amp; 0x7F = 0x2C, plus the 0x80 continuation bit, then 300 &gt;&gt; 7 = 2).
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, JjcFightRt instance)
		{
			byte[] buffer = JjcFightRt.SerializeToBytes(instance);
			uint length = (uint)buffer.Length;
			ProtocolParser.WriteUInt32(stream, length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
}
