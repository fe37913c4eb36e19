/*
 * Holds a fight result message and converts it to and from Protocol Buffers wire format using the
 * SilentOrbit ProtocolParser helpers. The message has three integer fields, a list of condition
 * integers, a reward string and a list of nested HeroInfoForReport records. The static Deserialize
 * variants differ only in where a message ends: at end of stream, after a varint length prefix, or
 * after a byte count the caller gives, and the byte-array overloads wrap the buffer in a
 * MemoryStream. Serialize writes the fields in field-number order, and SerializeLengthDelimited
 * builds the whole body first so it can write its length ahead of it. Hero records are read and
 * written through HeroInfoForReport's own methods.
 */
namespace Client2server
{
    [global::System.Serializable]
    public class InstanceFightRt
    {
        /// <summary>
        /// Leaves both lists null, and every Deserialize overload creates them before reading. An
        /// instance built directly has null MeetCondition and HeroInfos until they are set.
        /// </summary>
        public InstanceFightRt() {}
        
        private int _Rt;
        /// <summary>
        /// Wire field 1 with key byte 8, which is the field number shifted left three bits plus
        /// varint wire type 0.
        /// </summary>
        public int Rt
        {
            get { return _Rt; }
            set { _Rt = value; }
        }
        private int _FloorId;
        /// <summary>
        /// Wire field 2 with key byte 16.
        /// </summary>
        public int FloorId
        {
            get { return _FloorId; }
            set { _FloorId = value; }
        }
        private int _FightResult;
        /// <summary>
        /// Wire field 3 with key byte 24.
        /// </summary>
        public int FightResult
        {
            get { return _FightResult; }
            set { _FightResult = value; }
        }
        private global::System.Collections.Generic.List<int> _MeetCondition;
        /// <summary>
        /// Repeated field 4. Each element has its own key 32 plus a varint, so reading appends one
        /// entry per key and writing puts the key before every element.
        /// </summary>
        public global::System.Collections.Generic.List<int> MeetCondition
        {
            get { return _MeetCondition; }
            set { _MeetCondition = value; }
        }
            
        private string _Reward;
        /// <summary>
        /// Field 6 is length-delimited (6 &lt;&lt; 3 | 2 = 50). A null value is not written at all,
        /// while an empty string is written as the key plus a zero length.
        /// </summary>
        public string Reward
        {
            get { return _Reward; }
            set { _Reward = value; }
        }
        private global::System.Collections.Generic.List<HeroInfoForReport> _HeroInfos;
        /// <summary>
        /// Field 7 is length-delimited with key 58, and each entry is one nested record.
        /// </summary>
        public global::System.Collections.Generic.List<HeroInfoForReport> HeroInfos
        {
            get { return _HeroInfos; }
            set { _HeroInfos = value; }
        }

        /// <summary>
        /// Reads until the stream reports its end, so the stream must hold exactly one message with
        /// nothing after it.
        /// </summary>
        public static InstanceFightRt Deserialize(global::System.IO.Stream stream)
        {
            InstanceFightRt instance = new InstanceFightRt();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the message body.
        /// </summary>
        public static InstanceFightRt DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            InstanceFightRt instance = new InstanceFightRt();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// The caller supplies the body length, so no prefix is read from the stream.
        /// </summary>
        public static InstanceFightRt DeserializeLength(global::System.IO.Stream stream, int length)
        {
            InstanceFightRt instance = new InstanceFightRt();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// The whole array is treated as one message.
        /// </summary>
        public static InstanceFightRt Deserialize(byte[] buffer)
        {
            InstanceFightRt instance = new InstanceFightRt();
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        public static InstanceFightRt Deserialize(byte[] buffer, InstanceFightRt instance)
        {
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        public static InstanceFightRt Deserialize(global::System.IO.Stream stream, InstanceFightRt instance)
        {
            // Lists are created only when null, so entries already in a passed-in instance are
            // kept and new ones are appended. Scalar fields are overwritten, so the last
            // occurrence wins.
            if (instance.MeetCondition == null)
                instance.MeetCondition = new global::System.Collections.Generic.List<int>();
            if (instance.HeroInfos == null)
                instance.HeroInfos = new global::System.Collections.Generic.List<HeroInfoForReport>();
            while (true)
            {
                // Every field this class knows has a number from 1 to 15, so its key fits in one
                // byte and is matched here directly. A result of -1 at this point ends the message
                // cleanly and is not an error.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
                    case 8:
                        // Varints are read as 64-bit values and truncated to int. A negative value
                        // written by Serialize as a sign-extended varint, such as -1 as
                        // 0xFFFFFFFFFFFFFFFF, casts back to -1.
                        instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.FloorId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.MeetCondition.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                        continue;
                    case 50:
                        instance.Reward = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 58:
                        // The nested record carries its own length prefix, which
                        // HeroInfoForReport.DeserializeLengthDelimited consumes, so the outer loop
                        // resumes right after the record.
                        instance.HeroInfos.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                }

                // Any other byte may start a multi-byte key, so ReadKey keeps reading from the
                // stream. Field number 0 is never valid in the format and stops parsing, while
                // other unknown fields are skipped according to their wire type.
                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        public static InstanceFightRt DeserializeLengthDelimited(global::System.IO.Stream stream, InstanceFightRt instance)
        {
            if (instance.MeetCondition == null)
                instance.MeetCondition = new global::System.Collections.Generic.List<int>();
            if (instance.HeroInfos == null)
                instance.HeroInfos = new global::System.Collections.Generic.List<HeroInfoForReport>();
            // The prefix is a varint byte count, and adding the position after it gives the
            // absolute end offset. For example, a prefix of 12 that ends at position 40 gives a
            // limit of 52. The stream's Position must be readable.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Reaching the limit exactly ends the message. Landing past it means a field
                // crossed the boundary, which throws.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                // Unlike the unbounded reader, running out of bytes before the limit is an error
                // here.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.FloorId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.MeetCondition.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                        continue;
                    case 50:
                        instance.Reward = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 58:
                        instance.HeroInfos.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                }

                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        public static InstanceFightRt DeserializeLength(global::System.IO.Stream stream, int length, InstanceFightRt instance)
        {
            if (instance.MeetCondition == null)
                instance.MeetCondition = new global::System.Collections.Generic.List<int>();
            if (instance.HeroInfos == null)
                instance.HeroInfos = new global::System.Collections.Generic.List<HeroInfoForReport>();
            // Uses the same bounded loop as the length-delimited reader, but the end offset comes
            // from the caller's length instead of a prefix in the stream.
            long limit = stream.Position + length;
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
                switch (keyByte)
                {
                    case 8:
                        instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.FloorId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.MeetCondition.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                        continue;
                    case 50:
                        instance.Reward = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 58:
                        instance.HeroInfos.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                }

                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        public static void Serialize(global::System.IO.Stream stream, InstanceFightRt instance)
        {
            // Borrows a scratch MemoryStream from the parser's shared stack. It is reused for
            // every hero record and pushed back at the end of the method.
            global::System.IO.MemoryStream msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            // Fields 1 to 3 are written every time, even when zero. A negative int cast to ulong
            // becomes a ten-byte varint.
            stream.WriteByte(8);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Rt);
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.FloorId);
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.FightResult);
            if (instance.MeetCondition != null)
            {
                foreach (int condition in instance.MeetCondition)
                {
                    stream.WriteByte(32);
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)condition);
                }
            }
            if (instance.Reward != null)
            {
                stream.WriteByte(50);
                // WriteBytes writes the UTF-8 byte count before the bytes, which matches
                // ReadString on the read side.
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Reward));
            }
            if (instance.HeroInfos != null)
            {
                foreach (HeroInfoForReport heroInfo in instance.HeroInfos)
                {
                    stream.WriteByte(58);
                    // Truncating the scratch stream clears the previous hero's bytes, so each
                    // record's length is measured on its own.
                    msField.SetLength(0);
                    HeroInfoForReport.Serialize(msField, heroInfo);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    // GetBuffer returns the whole backing array, which can be longer than the
                    // data, so only the first length bytes are copied.
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        public static byte[] SerializeToBytes(InstanceFightRt instance)
        {
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
            {
                // ToArray copies only the bytes written, not the stream's spare capacity.
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        public static void SerializeLengthDelimited(global::System.IO.Stream stream, InstanceFightRt instance)
        {
            // The body is built first because its varint length prefix has to come before it. The
            // output matches what DeserializeLengthDelimited expects.
            byte[] data = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
