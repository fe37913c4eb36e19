/*
 * Protocol Buffers message classes built on the SilentOrbit ProtocolParser: each class keeps its
 * fields as properties and turns them to and from a stream. All Deserialize overloads feed one of
 * two loops. One reads until the stream ends. The other stops at a byte limit taken from a length
 * argument or a varint prefix. Each loop matches known one-byte keys and skips unknown fields.
 * Serialize writes each field as a key byte followed by a varint, and WalkRobotShow stages its
 * nested WalkRobot in a MemoryStream borrowed from ProtocolParser.Stack so that the length can be
 * written before the bytes.
 */
#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0414
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Client2server {
	/// <summary>
	/// Message with field 1 as a varint int (ShowTye) and field 2 as a nested length-delimited
	/// WalkRobot (WalkRobots); Serialize treats field 2 as required.
	/// </summary>
	[global::System.Serializable]
	public class WalkRobotShow {
		
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int showType;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private WalkRobot walkRobots;
		public WalkRobotShow() {}
		
		public int ShowTye {
			get { return showType; }
			set { showType = value; }
		}

		public WalkRobot WalkRobots {
			get { return walkRobots; }
			set { walkRobots = value; }
		}

		/// <summary>
		/// Creates a fresh instance and reads the rest of the stream into it; use
		/// DeserializeLengthDelimited instead when other data follows this message in the same
		/// stream.
		/// </summary>
		public static WalkRobotShow Deserialize(global::System.IO.Stream stream) {
			WalkRobotShow instance = new WalkRobotShow();
			Deserialize(stream, instance);
			return instance;
		}

		/// <summary>
		/// Reads a varint byte count first and then exactly that many bytes, so the stream is left
		/// positioned just after this message.
		/// </summary>
		public static WalkRobotShow DeserializeLengthDelimited(global::System.IO.Stream stream) {
			WalkRobotShow instance = new WalkRobotShow();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static WalkRobotShow DeserializeLength(global::System.IO.Stream stream, int length) {
			WalkRobotShow instance = new WalkRobotShow();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		/// <summary>
		/// Wraps the array in a MemoryStream, so the whole array is read as a single message.
		/// </summary>
		public static WalkRobotShow Deserialize(byte[] buffer) {
			WalkRobotShow instance = new WalkRobotShow();
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills the given instance rather than a new one; fields that do not appear in the buffer
		/// keep their current values.
		/// </summary>
		public static WalkRobotShow Deserialize(byte[] buffer, WalkRobotShow instance) {
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Parses key/value pairs until ReadByte reports end of stream; a field that appears twice
		/// keeps the last value read, except field 2, which is handed to the existing WalkRobot.
		/// </summary>
		public static WalkRobotShow Deserialize(global::System.IO.Stream stream, WalkRobotShow instance) {

			while (true)
			{
				// -1 is the only normal exit here, so a stream that holds more than one message is
				// read to its end as if it were one.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					// Key byte 8 is (1 << 3) | 0, meaning field 1 with varint wire type; the
					// 64-bit value is truncated to 32 bits, so 0xFFFFFFFFFFFFFFFF comes back as
					// -1.
					case 8:
						instance.ShowTye = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					// Key byte 18 is (2 << 3) | 2, meaning field 2 with length-delimited wire
					// type; an existing WalkRobot is passed to the instance overload instead of
					// being replaced by a new object.
					case 18:
					if(instance.WalkRobots == null) {
					instance.WalkRobots = WalkRobot.DeserializeLengthDelimited(stream);
					} else {
						WalkRobot.DeserializeLengthDelimited(stream, instance.WalkRobots);
					}
						continue;
				}

				// A byte that matches no case is the first byte of a key; ReadKey may read further
				// varint bytes for larger field numbers, and SkipKey discards the value by its
				// wire type so unknown fields do not stop the parse.
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				// Field number 0 cannot be encoded by a valid writer, so it means the reader has
				// lost its place in the data.
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}



		public static WalkRobotShow DeserializeLengthDelimited(global::System.IO.Stream stream, WalkRobotShow instance) {
			// The prefix is a varint byte count, the same kind of value SerializeLengthDelimited
			// writes.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		public static WalkRobotShow DeserializeLength(global::System.IO.Stream stream, int length, WalkRobotShow instance) {
			// The limit is absolute. With Position 10 and length 4, parsing stops at position 14.
			// This requires a stream that reports Position.
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					// Position can pass the limit when the last field's value runs past the
					// declared length. For example, a value ending at 15 when the limit is 14
					// causes this exception instead of silently reading the next message.
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// The stream ended before the declared length was consumed, so the message is
				// truncated.
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.ShowTye = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
					if(instance.WalkRobots == null) {
					instance.WalkRobots = WalkRobot.DeserializeLengthDelimited(stream);
					} else {
						WalkRobot.DeserializeLengthDelimited(stream, instance.WalkRobots);
					}
						continue;
				}

				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}


		public static void Serialize(global::System.IO.Stream stream, WalkRobotShow instance) {
			// Borrows a scratch stream from the shared pool; it is pushed back once the nested
			// message has been copied out.
			MemoryStream ms1 = ProtocolParser.Stack.Pop();
			// Field 1 is written on every call, even when it is zero.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.ShowTye);
			// A null WalkRobots throws here, because field 2 has no encoding for an absent value
			// in this writer.
			if (instance.WalkRobots == null)
				throw new ArgumentNullException("WalkRobots", "Required by proto specification.");
			stream.WriteByte(18);
			// Pooled streams keep their old contents, so the length is reset before the nested
			// message is written into it.
			ms1.SetLength(0);
		WalkRobot.Serialize(ms1, instance.WalkRobots);
			// The nested size is known only after WalkRobot has been written to the scratch
			// stream, which is why it is staged there instead of being written directly to the
			// output.
			uint ms1Length = (uint) ms1.Length;
			ProtocolParser.WriteUInt32(stream, ms1Length);
			// GetBuffer returns the underlying array, which can be longer than Length, so only
			// ms1Length bytes are copied.
			stream.Write(ms1.GetBuffer(), 0, (int)ms1Length);
			ProtocolParser.Stack.Push(ms1);

		}

		public static byte[] SerializeToBytes(WalkRobotShow instance) {
			using(MemoryStream ms = new MemoryStream())
			{
				Serialize(ms, instance);
				// ToArray copies only the bytes that were written, not the spare capacity of the
				// stream.
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Serializes into a separate array first so the byte count can be written as a varint
		/// prefix ahead of the body; DeserializeLengthDelimited reads this layout.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, WalkRobotShow instance) {
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
	}
	
	/// <summary>
	/// Message with no fields: deserializing validates each key and skips it, and serializing
	/// writes no bytes, so the length-delimited form is only a zero prefix.
	/// </summary>
	[global::System.Serializable]
	public class BigMapRef {
		public BigMapRef() {}
		
		public static BigMapRef Deserialize(global::System.IO.Stream stream) {
			BigMapRef instance = new BigMapRef();
			Deserialize(stream, instance);
			return instance;
		}

		public static BigMapRef DeserializeLengthDelimited(global::System.IO.Stream stream) {
			BigMapRef instance = new BigMapRef();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static BigMapRef DeserializeLength(global::System.IO.Stream stream, int length) {
			BigMapRef instance = new BigMapRef();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		public static BigMapRef Deserialize(byte[] buffer) {
			BigMapRef instance = new BigMapRef();
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static BigMapRef Deserialize(byte[] buffer, BigMapRef instance) {
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Every key is read and skipped, so the instance comes back unchanged; the loop still
		/// checks the data for field 0.
		/// </summary>
		public static BigMapRef Deserialize(global::System.IO.Stream stream, BigMapRef instance) {

			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}



		public static BigMapRef DeserializeLengthDelimited(global::System.IO.Stream stream, BigMapRef instance) {
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		/// <summary>
		/// Same bounded loop as WalkRobotShow.DeserializeLength, except that every field is
		/// skipped.
		/// </summary>
		public static BigMapRef DeserializeLength(global::System.IO.Stream stream, int length, BigMapRef instance) {
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}


		public static void Serialize(global::System.IO.Stream stream, BigMapRef instance) {
			MemoryStream ms1 = ProtocolParser.Stack.Pop();
			ProtocolParser.Stack.Push(ms1);

		}

		public static byte[] SerializeToBytes(BigMapRef instance) {
			using(MemoryStream ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, BigMapRef instance) {
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
	}
	
	/// <summary>
	/// Message whose five fields are all varints: PosX, PosY, BossId and CostHp as int on fields 1
	/// to 4, and GroupId as long on field 5.
	/// </summary>
	[global::System.Serializable]
	public class MonsterDamageInfo {
		
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int posX;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int posY;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int bossId;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int costHp;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long groupId;
		public MonsterDamageInfo() {}
		
		public int PosX {
			get { return posX; }
			set { posX = value; }
		}

		public int PosY {
			get { return posY; }
			set { posY = value; }
		}

		public int BossId {
			get { return bossId; }
			set { bossId = value; }
		}

		public int CostHp {
			get { return costHp; }
			set { costHp = value; }
		}

		public long GroupId {
			get { return groupId; }
			set { groupId = value; }
		}

		public static MonsterDamageInfo Deserialize(global::System.IO.Stream stream) {
			MonsterDamageInfo instance = new MonsterDamageInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static MonsterDamageInfo DeserializeLengthDelimited(global::System.IO.Stream stream) {
			MonsterDamageInfo instance = new MonsterDamageInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static MonsterDamageInfo DeserializeLength(global::System.IO.Stream stream, int length) {
			MonsterDamageInfo instance = new MonsterDamageInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		public static MonsterDamageInfo Deserialize(byte[] buffer) {
			MonsterDamageInfo instance = new MonsterDamageInfo();
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static MonsterDamageInfo Deserialize(byte[] buffer, MonsterDamageInfo instance) {
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Key bytes 8, 16, 24, 32 and 40 are fields 1 to 5 shifted left by 3, with wire type 0 for
		/// varint.
		/// </summary>
		public static MonsterDamageInfo Deserialize(global::System.IO.Stream stream, MonsterDamageInfo instance) {

			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					case 8:
						// The cast keeps the low 32 bits, so a negative PosX written as a ten-byte
						// varint comes back as the same negative int.
						instance.PosX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.PosY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.BossId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.CostHp = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						// GroupId keeps all 64 bits, so the cast from ulong to long reverses the
						// writer's cast exactly.
						instance.GroupId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
				}

				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}



		public static MonsterDamageInfo DeserializeLengthDelimited(global::System.IO.Stream stream, MonsterDamageInfo instance) {
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		/// <summary>
		/// Bounded variant of the loop above, using the same limit and overshoot rules as
		/// WalkRobotShow.DeserializeLength.
		/// </summary>
		public static MonsterDamageInfo DeserializeLength(global::System.IO.Stream stream, int length, MonsterDamageInfo instance) {
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.PosX = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.PosY = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.BossId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.CostHp = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.GroupId = (long)ProtocolParser.ReadUInt64(stream);
						continue;
				}

				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}


		/// <summary>
		/// Writes all five fields in order 1 to 5, including zeros, so the output always holds five
		/// key/value pairs.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, MonsterDamageInfo instance) {
			MemoryStream ms1 = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			// A negative int cast to ulong is sign-extended. For example, -1 becomes
			// 0xFFFFFFFFFFFFFFFF and is written as a ten-byte varint.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PosX);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PosY);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.BossId);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.CostHp);
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.GroupId);
			ProtocolParser.Stack.Push(ms1);

		}

		public static byte[] SerializeToBytes(MonsterDamageInfo instance) {
			using(MemoryStream ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, MonsterDamageInfo instance) {
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
	}
	
	/// <summary>
	/// Message with one varint int field, Reason, on field 1.
	/// </summary>
	[global::System.Serializable]
	public class KickPlayerOffline {
		
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int reason;
		public KickPlayerOffline() {}
		
		public int Reason {
			get { return reason; }
			set { reason = value; }
		}
	
		public static KickPlayerOffline Deserialize(global::System.IO.Stream stream) {
			KickPlayerOffline instance = new KickPlayerOffline();
			Deserialize(stream, instance);
			return instance;
		}

		public static KickPlayerOffline DeserializeLengthDelimited(global::System.IO.Stream stream) {
			KickPlayerOffline instance = new KickPlayerOffline();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static KickPlayerOffline DeserializeLength(global::System.IO.Stream stream, int length) {
			KickPlayerOffline instance = new KickPlayerOffline();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		public static KickPlayerOffline Deserialize(byte[] buffer) {
			KickPlayerOffline instance = new KickPlayerOffline();
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static KickPlayerOffline Deserialize(byte[] buffer, KickPlayerOffline instance) {
			using(MemoryStream ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Only key byte 8 is recognised; any other field is skipped, and a repeated field 1 leaves
		/// the last value read.
		/// </summary>
		public static KickPlayerOffline Deserialize(global::System.IO.Stream stream, KickPlayerOffline instance) {

			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					case 8:
						instance.Reason = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}

				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}



		public static KickPlayerOffline DeserializeLengthDelimited(global::System.IO.Stream stream, KickPlayerOffline instance) {
			long length = (long)ProtocolParser.ReadUInt32(stream);
			return DeserializeLength(stream, (int)length, instance);
		}

		/// <summary>
		/// Same bounded loop as the other classes; the stream must expose Position for the limit
		/// check.
		/// </summary>
		public static KickPlayerOffline DeserializeLength(global::System.IO.Stream stream, int length, KickPlayerOffline instance) {
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Reason = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}

				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}


		/// <summary>
		/// Writes key byte 8 followed by Reason as a varint, even when Reason is zero.
		/// </summary>
		public static void Serialize(global::System.IO.Stream stream, KickPlayerOffline instance) {
			MemoryStream ms1 = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Reason);
			ProtocolParser.Stack.Push(ms1);

		}

		public static byte[] SerializeToBytes(KickPlayerOffline instance) {
			using(MemoryStream ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Writes the varint byte count and then the body. For example, a Reason of 3 gives body
		/// bytes 8, 3 and prefix 2.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, KickPlayerOffline instance) {
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
		
	}
	
}
