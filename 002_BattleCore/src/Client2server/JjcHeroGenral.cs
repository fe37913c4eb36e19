/*
 * Defines two protocol-buffer message classes that read and write themselves with SilentOrbit's
 * ProtocolParser: JjcHeroGenral carries eight integer fields plus a repeated nested HeroEquipVo
 * list, and InstanceFight carries two integers plus a repeated nested HeroFightReport list. Each
 * class offers three ways to read. One reads to the end of the stream, one reads a varint length
 * prefix and then that many bytes, and one reads a length the caller passes in. All three decode
 * keys in the same switch loop, and any key the switch does not match is skipped. Serialize writes
 * every scalar unconditionally, then writes each list element length-prefixed through a pooled
 * MemoryStream taken from ProtocolParser.Stack. Deserialization appends to any list already on the
 * instance, so reusing an instance accumulates elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Client2server
{
    /// <summary>
    /// Message with varint fields 1 to 8 (HeroProto through Skill4) and repeated embedded message
    /// field 9 (HeroEquipVos).
    /// </summary>
    [Serializable]
    public class JjcHeroGenral
    {
        /// <summary>
        /// Treats everything up to the end of the stream as one message, so it must not be used on
        /// a stream holding further data after this message.
        /// </summary>
        public static JjcHeroGenral Deserialize(Stream stream)
        {
            var instance = new JjcHeroGenral();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the message body, which is the framing
        /// SerializeLengthDelimited writes.
        /// </summary>
        public static JjcHeroGenral DeserializeLengthDelimited(Stream stream)
        {
            var instance = new JjcHeroGenral();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// For a body whose byte count the caller already knows; no length prefix is read from the
        /// stream.
        /// </summary>
        public static JjcHeroGenral DeserializeLength(Stream stream, int length)
        {
            var instance = new JjcHeroGenral();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static JjcHeroGenral Deserialize(byte[] buffer)
        {
            var instance = new JjcHeroGenral();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills the given instance: scalars present in the buffer overwrite its values, and
        /// HeroEquipVos entries are appended to whatever list it already holds.
        /// </summary>
        public static JjcHeroGenral Deserialize(byte[] buffer, JjcHeroGenral instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static JjcHeroGenral Deserialize(Stream stream, JjcHeroGenral instance)
        {
            // Guarantees the list exists so the Add below cannot fail; a decoded message therefore
            // never has a null HeroEquipVos, even with no field 9 on the wire.
            if(instance.HeroEquipVos == null)
                instance.HeroEquipVos = new List<HeroEquipVo>();
            while (true)
            {
                // Reads only the first key byte; every known field here has a single-byte key, so
                // the switch can match it directly without full varint decoding.
                var keyByte = stream.ReadByte();
                // Running out of bytes at a key boundary is the normal end of the message for this
                // unbounded reader.
                if(keyByte == -1) break;
                switch (keyByte)
                {
                    // Keys are (field << 3) | wire type, so 8 is field 1 with wire type 0
                    // (varint), 16 is field 2, and so on up to 64 for field 8.
                    case 8:
                        // Serialize sign-extends an int to 64 bits, so -1 travels as ten 0xFF-ish
                        // varint bytes, and casting the decoded ulong back to int keeps the low 32
                        // bits and restores -1.
                        instance.HeroProto = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.HeroLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.HeroStarLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Awake = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.Skill1 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.Skill2 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.Skill3 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 64:
                        instance.Skill4 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 74 is (9 << 3) | 2: field 9 with wire type 2, a length-delimited embedded
                    // message.
                    case 74:
                        // The nested reader consumes its own length prefix and stops at its end,
                        // leaving the stream at the next key of this message.
                        instance.HeroEquipVos.Add(HeroEquipVo.DeserializeLengthDelimited(stream));
                        continue;
                }
                // Any other key, such as 80 for an unknown varint field 10 or a multi-byte key, is
                // fully decoded here and its value skipped, so data this class does not know is
                // ignored rather than rejected.
                var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                // Field number 0 cannot appear in a valid message, so hitting it means the reader
                // has lost alignment with the data.
                if(key.Field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        /// <summary>
        /// Bounded reader: stops exactly at the end given by the length prefix, so it can sit
        /// inside a larger stream; it needs a stream that reports Position.
        /// </summary>
        public static JjcHeroGenral DeserializeLengthDelimited(Stream stream, JjcHeroGenral instance)
        {
            if (instance.HeroEquipVos == null)
                instance.HeroEquipVos = new List<HeroEquipVo>();
            // The prefix is relative; adding the position after it gives an absolute end. Example:
            // prefix 5 read, leaving Position at 10, gives limit 15.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Landing past the limit means the last field ran over the declared length, which
                // is reported as an error instead of a clean stop.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                // Unlike the unbounded reader, running out of bytes before the limit is an error,
                // because the prefix promised more data.
                if( keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.HeroProto = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.HeroLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.HeroStarLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Awake = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.Skill1 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.Skill2 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.Skill3 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 64:
                        instance.Skill4 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 74:
                        instance.HeroEquipVos.Add(HeroEquipVo.DeserializeLengthDelimited(stream));
                        continue;
                }
                var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                if(key.Field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        /// <summary>
        /// Same loop as the length-delimited reader, but the byte count comes from the caller and
        /// nothing is read before the first key.
        /// </summary>
        public static JjcHeroGenral DeserializeLength(Stream stream, int length, JjcHeroGenral instance)
        {
            if (instance.HeroEquipVos == null)
                instance.HeroEquipVos = new List<HeroEquipVo>();
            // The end position is fixed before reading starts; a length of 0 returns at once with
            // only the empty list set.
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                if( keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.HeroProto = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.HeroLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.HeroStarLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Awake = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.Skill1 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.Skill2 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.Skill3 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 64:
                        instance.Skill4 = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 74:
                        instance.HeroEquipVos.Add(HeroEquipVo.DeserializeLengthDelimited(stream));
                        continue;
                }
                var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                if(key.Field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        /// <summary>
        /// Writes fields in key order without a length prefix; the result is what
        /// Deserialize(Stream) and DeserializeLength expect to read.
        /// </summary>
        public static void Serialize(Stream stream, JjcHeroGenral instance)
        {
            // Takes a reusable MemoryStream from the shared pool; it is returned on the last line,
            // so both calls must stay paired.
            var buffer = ProtocolParser.Stack.Pop();
            // Every scalar is written even when zero, so a default-valued message still produces
            // eight key/value pairs.
            stream.WriteByte(8);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.HeroProto);
            stream.WriteByte(16);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.HeroLv);
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.HeroStarLv);
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Awake);
            stream.WriteByte(40);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Skill1);
            stream.WriteByte(48);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Skill2);
            stream.WriteByte(56);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Skill3);
            stream.WriteByte(64);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Skill4);
            // A null list writes nothing, just like an empty one, and reading either back yields
            // an empty list.
            if (instance.HeroEquipVos != null)
            {
                foreach (var i in instance.HeroEquipVos)
                {
                    stream.WriteByte(74);
                    // Clears the pooled buffer so the previous element's bytes do not leak into
                    // this one.
                    buffer.SetLength(0);
                    HeroEquipVo.Serialize(buffer, i);
                    // The length comes from Length, not from the array returned by GetBuffer,
                    // which may be larger than the data written.
                    var data = (uint)buffer.Length;
                    ProtocolParser.WriteUInt32(stream, data);
                    // Writes the length prefix, then exactly that many bytes, matching the
                    // DeserializeLengthDelimited framing the reader uses for field 9.
                    stream.Write(buffer.GetBuffer(), 0, (int)data);
                }
            }
            ProtocolParser.Stack.Push(buffer);
        }

        /// <summary>
        /// Serializes into a fresh MemoryStream and returns a copy of exactly the written bytes.
        /// </summary>
        public static byte[] SerializeToBytes(JjcHeroGenral instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The whole message is serialized first because its byte count must be written before the
        /// body.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, JjcHeroGenral instance)
        {
            var data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Backing fields for the properties below; the attribute only hides them from the
        /// debugger's variable view.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _heroProto;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _heroLv;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _heroStarLv;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _awake;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _skill1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _skill2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _skill3;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _skill4;

        /// <summary>
        /// Starts null on a new instance; the deserializers create it, while Serialize accepts it
        /// being null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<HeroEquipVo> _heroEquipVos;

        /// <summary>
        /// All properties here are plain get/set wrappers with no validation, so any int, including
        /// negatives, is accepted and serialized.
        /// </summary>
        public int HeroProto
        {
            get
            {
                return _heroProto;
            }
            set
            {
                _heroProto = value;
            }
        }

        public int HeroLv
        {
            get
            {
                return _heroLv;
            }
            set
            {
                _heroLv = value;
            }
        }

        public int HeroStarLv
        {
            get
            {
                return _heroStarLv;
            }
            set
            {
                _heroStarLv = value;
            }
        }

        public int Awake
        {
            get
            {
                return _awake;
            }
            set
            {
                _awake = value;
            }
        }

        public int Skill1
        {
            get
            {
                return _skill1;
            }
            set
            {
                _skill1 = value;
            }
        }

        public int Skill2
        {
            get
            {
                return _skill2;
            }
            set
            {
                _skill2 = value;
            }
        }

        public int Skill3
        {
            get
            {
                return _skill3;
            }
            set
            {
                _skill3 = value;
            }
        }

        public int Skill4
        {
            get
            {
                return _skill4;
            }
            set
            {
                _skill4 = value;
            }
        }

        /// <summary>
        /// The setter stores the caller's list reference, so later changes to that list show up in
        /// this instance and in what it serializes.
        /// </summary>
        public List<HeroEquipVo> HeroEquipVos
        {
            get
            {
                return _heroEquipVos;
            }
            set
            {
                _heroEquipVos = value;
            }
        }
    }

    /// <summary>
    /// Message with varint fields 1 (FloorId) and 3 (FightResult) and repeated embedded message
    /// field 5 (Report).
    /// </summary>
    [Serializable]
    public class InstanceFight
    {
        public static InstanceFight Deserialize(Stream stream)
        {
            var instance = new InstanceFight();
            Deserialize(stream, instance);
            return instance;
        }

        public static InstanceFight DeserializeLengthDelimited(Stream stream)
        {
            var instance = new InstanceFight();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static InstanceFight DeserializeLength(Stream stream, int length)
        {
            var instance = new InstanceFight();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static InstanceFight Deserialize(byte[] buffer)
        {
            var instance = new InstanceFight();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Reuses the given instance: FloorId and FightResult are overwritten only if present, and
        /// Report entries are appended.
        /// </summary>
        public static InstanceFight Deserialize(byte[] buffer, InstanceFight instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Unbounded reader: consumes the stream until ReadByte returns -1, then returns the filled
        /// instance.
        /// </summary>
        public static InstanceFight Deserialize(Stream stream, InstanceFight instance)
        {
            // Report is created here if absent, so a decoded InstanceFight never has a null
            // Report.
            if(instance.Report == null)
                instance.Report = new List<HeroFightReport>();
            while (true)
            {
                var keyByte = stream.ReadByte();
                if(keyByte == -1) break;
                switch (keyByte)
                {
                    // 8 is field 1 as a varint; the int cast keeps the low 32 bits, so negative
                    // values survive the round trip.
                    case 8:
                        instance.FloorId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 24 is (3 << 3) | 0, field 3 as a varint.
                    case 24:
                        instance.FightResult = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 42 is (5 << 3) | 2, field 5 length-delimited; each occurrence adds one
                    // HeroFightReport in wire order.
                    case 42:
                        instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
                        continue;
                }
                // Keys for field numbers other than 1, 3 and 5 reach this point and are skipped
                // according to their wire type.
                var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                if(key.Field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        public static InstanceFight DeserializeLengthDelimited(Stream stream, InstanceFight instance)
        {
            if (instance.Report == null)
                instance.Report = new List<HeroFightReport>();
            // Reads the varint byte count, then turns it into an absolute end position; a prefix
            // of 0 means an empty body.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Exact arrival at the limit ends the message; being beyond it means a field
                // overran the declared length.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                // Ending the stream before the limit is an error here, because the length prefix
                // promised more bytes.
                if( keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.FloorId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.FightResult = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 42:
                        instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
                        continue;
                }
                var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                if(key.Field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        /// <summary>
        /// Bounded by the caller's length instead of a prefix read from the stream; otherwise
        /// decodes exactly like the length-delimited reader.
        /// </summary>
        public static InstanceFight DeserializeLength(Stream stream, int length, InstanceFight instance)
        {
            if (instance.Report == null)
                instance.Report = new List<HeroFightReport>();
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                if( keyByte == -1)
                    throw new EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.FloorId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.FightResult = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 42:
                        instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
                        continue;
                }
                var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                if(key.Field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }

        /// <summary>
        /// FloorId and FightResult are always written; each Report entry is then written with key
        /// 42, a length prefix and its bytes.
        /// </summary>
        public static void Serialize(Stream stream, InstanceFight instance)
        {
            // The pooled buffer is shared through ProtocolParser.Stack and must be pushed back
            // after use, as the last line does.
            var buffer = ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.FloorId);
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.FightResult);
            if (instance.Report != null)
            {
                foreach (var i in instance.Report)
                {
                    stream.WriteByte(42);
                    // Truncating the buffer before each report keeps each length prefix equal to
                    // that report's own encoded size.
                    buffer.SetLength(0);
                    HeroFightReport.Serialize(buffer, i);
                    // Uses the written Length because the array from GetBuffer can be longer than
                    // the data it holds.
                    var data = (uint)buffer.Length;
                    ProtocolParser.WriteUInt32(stream, data);
                    stream.Write(buffer.GetBuffer(), 0, (int)data);
                }
            }
            ProtocolParser.Stack.Push(buffer);
        }

        /// <summary>
        /// Returns a new array sized to the encoded message.
        /// </summary>
        public static byte[] SerializeToBytes(InstanceFight instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Produces the framing DeserializeLengthDelimited reads: varint byte count, then the body
        /// from SerializeToBytes.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, InstanceFight instance)
        {
            var data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _floorId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _fightResult;

        /// <summary>
        /// Null until assigned or until any Deserialize overload runs; Serialize treats null as no
        /// reports.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<HeroFightReport> _report;

        public int FloorId
        {
            get
            {
                return _floorId;
            }
            set
            {
                _floorId = value;
            }
        }

        public int FightResult
        {
            get
            {
                return _fightResult;
            }
            set
            {
                _fightResult = value;
            }
        }

        /// <summary>
        /// Holds the caller's list by reference; the deserializers append to it rather than
        /// replacing it.
        /// </summary>
        public List<HeroFightReport> Report
        {
            get
            {
                return _report;
            }
            set
            {
                _report = value;
            }
        }
    }
}
