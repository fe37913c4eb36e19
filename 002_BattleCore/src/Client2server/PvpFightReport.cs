/*
 * Holds one PvP fight report as a protocol-buffers message and converts it to and from the wire
 * format with the SilentOrbit ProtocolBuffers helpers. Every instance-taking Deserialize overload
 * first makes sure the four lists exist, then reads key bytes and dispatches on them. They differ
 * only in where they stop: at end of stream, after a varint length prefix, or after a caller-given
 * byte count. Serialize writes the scalar fields every time and writes nested messages as
 * length-prefixed blobs, which it builds in a scratch MemoryStream borrowed from
 * ProtocolParser.Stack and hands back at the end. Repeated fields accumulate, so reading into an
 * existing instance appends to its lists instead of replacing them.
 */
namespace Client2server
{
    /// <summary>
    /// Each backing field is hidden from the debugger by its DebuggerBrowsable attribute, so only
    /// the public properties show up when inspecting an instance.
    /// </summary>
    [global::System.Serializable]
    public class PvpFightReport
    {
    
        /// <summary>
        /// FightType
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int fightType;
        /// <summary>
        /// Field 1 on the wire, sent as a varint with key byte 8 (field number shifted left three
        /// bits, plus wire type 0).
        /// </summary>
        public int FightType
        {
            get { return fightType; }
            set { fightType = value; }
        }

        /// <summary>
        /// FightResult
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int fightResult;
        public int FightResult
        {
            get { return fightResult; }
            set { fightResult = value; }
        }

        /// <summary>
        /// CityState
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int cityState;
        public int CityState
        {
            get { return cityState; }
            set { cityState = value; }
        }

        /// <summary>
        /// AtkIsMass
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int atkIsMass;
        /// <summary>
        /// AtkIsMass, DefIsMass, IsPrison and IsBePrison are plain ints on the wire, written and
        /// read as varints like every other scalar here, so no value range is enforced.
        /// </summary>
        public int AtkIsMass
        {
            get { return atkIsMass; }
            set { atkIsMass = value; }
        }

        /// <summary>
        /// DefIsMass
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int defIsMass;
        public int DefIsMass
        {
            get { return defIsMass; }
            set { defIsMass = value; }
        }

        /// <summary>
        /// WonderId
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int wonderId;
        public int WonderId
        {
            get { return wonderId; }
            set { wonderId = value; }
        }

        /// <summary>
        /// IsPrison
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int isPrison;
        public int IsPrison
        {
            get { return isPrison; }
            set { isPrison = value; }
        }

        /// <summary>
        /// IsBePrison
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int isBePrison;
        public int IsBePrison
        {
            get { return isBePrison; }
            set { isBePrison = value; }
        }

        /// <summary>
        /// AtkFightInfo
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<Client2server.FightInfoForReport> atkFightInfo;
        /// <summary>
        /// Repeated field 10. Each element is sent as its own length-delimited entry with key byte
        /// 82 (10 shifted left three bits, plus wire type 2). Null and empty lists both serialize
        /// to nothing.
        /// </summary>
        public global::System.Collections.Generic.List<Client2server.FightInfoForReport> AtkFightInfo
        {
            get { return atkFightInfo; }
            set { atkFightInfo = value; }
        }

        /// <summary>
        /// DefFightInfo
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<Client2server.FightInfoForReport> defFightInfo;
        public global::System.Collections.Generic.List<Client2server.FightInfoForReport> DefFightInfo
        {
            get { return defFightInfo; }
            set { defFightInfo = value; }
        }

        /// <summary>
        /// Reward
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private Client2server.RewardInfoForReport reward = null;
        /// <summary>
        /// Field 12, key byte 98. It starts out null and is written only when set, so a report
        /// without this field deserializes with Reward still null.
        /// </summary>
        public Client2server.RewardInfoForReport Reward
        {
            get { return reward; }
            set { reward = value; }
        }

        /// <summary>
        /// AtkHeros
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<Client2server.HeroInfoForReport> atkHeros;
        /// <summary>
        /// AtkHeros and DefHeros are repeated fields 13 and 14 (key bytes 106 and 114). The readers
        /// create them when null, so after any Deserialize call they are never null.
        /// </summary>
        public global::System.Collections.Generic.List<Client2server.HeroInfoForReport> AtkHeros
        {
            get { return atkHeros; }
            set { atkHeros = value; }
        }

        /// <summary>
        /// DefHeros
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<Client2server.HeroInfoForReport> defHeros;
        public global::System.Collections.Generic.List<Client2server.HeroInfoForReport> DefHeros
        {
            get { return defHeros; }
            set { defHeros = value; }
        }

        /// <summary>
        /// WorldWonderId
        ///</summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int worldWonderId;
        /// <summary>
        /// Field 15, key byte 120. Serialize writes it last, after all the nested messages.
        /// </summary>
        public int WorldWonderId
        {
            get { return worldWonderId; }
            set { worldWonderId = value; }
        }

        //Serialize and Deserialize
        public static PvpFightReport Deserialize(global::System.IO.Stream stream)
        {
            // Reads until the stream ends, so the stream must hold exactly one message. Any
            // trailing bytes would be parsed as more fields of this report.
            var item = new PvpFightReport();
            Deserialize(stream, item);
            return item;
        }

        /// <summary>
        /// Expects a varint byte count before the message body and consumes only that many bytes.
        /// This lets several reports sit back to back in one stream.
        /// </summary>
        public static PvpFightReport DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            var item = new PvpFightReport();
            DeserializeLengthDelimited(stream, item);
            return item;
        }

        /// <summary>
        /// Consumes exactly `length` bytes from the current position, for callers that already know
        /// the size from elsewhere.
        /// </summary>
        public static PvpFightReport DeserializeLength(global::System.IO.Stream stream, int length)
        {
            var item = new PvpFightReport();
            DeserializeLength(stream, length, item);
            return item;
        }

        /// <summary>
        /// Wraps the array in a MemoryStream, so the whole array is treated as a single message
        /// body with no length prefix.
        /// </summary>
        public static PvpFightReport Deserialize(byte[] buffer)
        {
            var item = new PvpFightReport();
            using(global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, item);
            return item;
        }

        /// <summary>
        /// Reads into the given instance instead of a fresh one. List fields are appended to and
        /// scalar fields overwritten, and the same instance is returned.
        /// </summary>
        public static PvpFightReport Deserialize(byte[] buffer, PvpFightReport instance)
        {
            using(global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
                return Deserialize(ms, instance);
        }

        /// <summary>
        /// Reads key bytes until ReadByte reports end of stream. Because the loop stops only there,
        /// end of stream is the normal way out, not an error.
        /// </summary>
        public static PvpFightReport Deserialize(global::System.IO.Stream stream, PvpFightReport instance)
        {
            // The list fields must be non-null before the loop so the repeated-field cases can
            // call Add directly. Lists that already exist are kept, and their contents stay ahead
            // of the new elements.
            if(null == instance.AtkFightInfo)
                instance.AtkFightInfo = new global::System.Collections.Generic.List<global::Client2server.FightInfoForReport>();
            if(null == instance.DefFightInfo)
                instance.DefFightInfo = new global::System.Collections.Generic.List<global::Client2server.FightInfoForReport>();
            if(null == instance.AtkHeros)
                instance.AtkHeros = new global::System.Collections.Generic.List<global::Client2server.HeroInfoForReport>();
            if(null == instance.DefHeros)
                instance.DefHeros = new global::System.Collections.Generic.List<global::Client2server.HeroInfoForReport>();
            while(true)
            {
                // ReadByte returns -1 at end of stream and otherwise a value from 0 to 255, which
                // is the first byte of the next key.
                int i = stream.ReadByte();
                if (i == -1)
                    break;
                // Every known key here is under 128, so it fits in one varint byte and can be
                // matched on the raw byte. Any other byte goes to default, where the full key is
                // decoded.
                switch (i)
                {
                    // For unknown fields, ReadKey finishes decoding the key from the byte already
                    // read, and SkipKey then moves past that field's value according to its wire
                    // type. This lets newer senders add fields without breaking this reader.
                    default:
                    {
                        global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
                        // Field number 0 is not valid in protocol buffers. It usually means the
                        // reader has lost its place in the data, so parsing stops here instead of
                        // skipping blindly.
                        if(key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                    }
                    case 8:
                    {
                        // The varint is read as 64 bits and then narrowed. A negative int that
                        // Serialize wrote as ten bytes comes back unchanged, for example -1 →
                        // 0xFFFFFFFFFFFFFFFF → -1. Larger values keep only their low 32 bits.
                        instance.FightType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 16:
                    {
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 24:
                    {
                        instance.CityState = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 32:
                    {
                        instance.AtkIsMass = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 40:
                    {
                        instance.DefIsMass = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 48:
                    {
                        instance.WonderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 56:
                    {
                        instance.IsPrison = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 64:
                    {
                        instance.IsBePrison = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    // Key 82 is field 10 with wire type 2. Each occurrence is one length-prefixed
                    // element, read with its own prefix and appended in the order it arrives.
                    case 82:
                    {
                        instance.AtkFightInfo.Add(global::Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 90:
                    {
                        instance.DefFightInfo.Add(global::Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    // Unlike the lists, a repeated occurrence of field 12 does not replace Reward.
                    // The existing object is passed in, so later bytes are read into it.
                    case 98:
                        if(instance.Reward == null)
                            instance.Reward = global::Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream);
                        else
                            global::Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream, instance.Reward);
                        continue;
                    // Hero entries are appended to AtkHeros or DefHeros the same way fight entries
                    // are, one length-prefixed element per key.
                    case 106:
                    {
                        instance.AtkHeros.Add(global::Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 114:
                    {
                        instance.DefHeros.Add(global::Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    // Key 120 is field 15 with wire type 0, read the same way as fields 1 through
                    // 8.
                    case 120:
                    {
                        instance.WorldWonderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                }
            }

            // Any field missing from the stream keeps whatever value the instance already had:
            // zero and null for a fresh object, or the earlier value when merging.
            return instance;
        }

        /// <summary>
        /// Same dispatch as the stream-to-end reader. The differences are that it reads a length
        /// prefix first and treats running out of data before the limit as an error.
        /// </summary>
        public static PvpFightReport DeserializeLengthDelimited(global::System.IO.Stream stream, PvpFightReport instance)
        {
            if(null == instance.AtkFightInfo)
                instance.AtkFightInfo = new global::System.Collections.Generic.List<global::Client2server.FightInfoForReport>();
            if(null == instance.DefFightInfo)
                instance.DefFightInfo = new global::System.Collections.Generic.List<global::Client2server.FightInfoForReport>();
            if(null == instance.AtkHeros)
                instance.AtkHeros = new global::System.Collections.Generic.List<global::Client2server.HeroInfoForReport>();
            if(null == instance.DefHeros)
                instance.DefHeros = new global::System.Collections.Generic.List<global::Client2server.HeroInfoForReport>();
            // The prefix is a varint byte count. The stream must support Position, since the bound
            // is kept as an absolute position.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            // For example, a prefix at position 100 holding the value 20 leaves Position at 101,
            // so the limit is 121 and the body fills bytes 101 through 120.
            limit += stream.Position;
            // Stopping at the limit keeps this message from reading into whatever follows it in
            // the stream.
            while(stream.Position < limit)
            {
                int i = stream.ReadByte();
                // End of stream before the limit means the body was shorter than its prefix
                // promised, so this is an error, unlike in the unbounded reader.
                if (i == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (i)
                {
                    default:
                    {
                        global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
                        if(key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                    }
                    case 8:
                    {
                        instance.FightType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 16:
                    {
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 24:
                    {
                        instance.CityState = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 32:
                    {
                        instance.AtkIsMass = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 40:
                    {
                        instance.DefIsMass = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 48:
                    {
                        instance.WonderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 56:
                    {
                        instance.IsPrison = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 64:
                    {
                        instance.IsBePrison = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 82:
                    {
                        instance.AtkFightInfo.Add(global::Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 90:
                    {
                        instance.DefFightInfo.Add(global::Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 98:
                        if(instance.Reward == null)
                            instance.Reward = global::Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream);
                        else
                            global::Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream, instance.Reward);
                        continue;
                    case 106:
                    {
                        instance.AtkHeros.Add(global::Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 114:
                    {
                        instance.DefHeros.Add(global::Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 120:
                    {
                        instance.WorldWonderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                }
            }
            // A nested read or a skipped field can run past the limit, because each one uses its
            // own length. Ending at 123 with a limit of 121 is caught here, rather than leaving
            // the stream out of step for the next message.
            if(stream.Position != limit)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");

            return instance;
        }

        /// <summary>
        /// Same as the length-delimited reader, except the byte count comes from the caller and not
        /// from the stream.
        /// </summary>
        public static PvpFightReport DeserializeLength(global::System.IO.Stream stream, int length, PvpFightReport instance)
        {
            if(null == instance.AtkFightInfo)
                instance.AtkFightInfo = new global::System.Collections.Generic.List<global::Client2server.FightInfoForReport>();
            if(null == instance.DefFightInfo)
                instance.DefFightInfo = new global::System.Collections.Generic.List<global::Client2server.FightInfoForReport>();
            if(null == instance.AtkHeros)
                instance.AtkHeros = new global::System.Collections.Generic.List<global::Client2server.HeroInfoForReport>();
            if(null == instance.DefHeros)
                instance.DefHeros = new global::System.Collections.Generic.List<global::Client2server.HeroInfoForReport>();
            // No prefix is read. For example, Position 0 with length 50 gives a limit of 50.
            long limit = stream.Position + length;
            while(stream.Position < limit)
            {
                int i = stream.ReadByte();
                // Running out of data before `length` bytes are read means the caller's length was
                // larger than the data available.
                if (i == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (i)
                {
                    default:
                    {
                        global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)i, stream);
                        if(key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                    }
                    case 8:
                    {
                        instance.FightType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 16:
                    {
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 24:
                    {
                        instance.CityState = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 32:
                    {
                        instance.AtkIsMass = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 40:
                    {
                        instance.DefIsMass = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 48:
                    {
                        instance.WonderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 56:
                    {
                        instance.IsPrison = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 64:
                    {
                        instance.IsBePrison = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                    case 82:
                    {
                        instance.AtkFightInfo.Add(global::Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 90:
                    {
                        instance.DefFightInfo.Add(global::Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 98:
                        if(instance.Reward == null)
                            instance.Reward = global::Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream);
                        else
                            global::Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream, instance.Reward);
                        continue;
                    case 106:
                    {
                        instance.AtkHeros.Add(global::Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 114:
                    {
                        instance.DefHeros.Add(global::Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    }
                    case 120:
                    {
                        instance.WorldWonderId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    }
                }
            }
            // Catches a nested message or a skipped field that ended past the caller's length.
            if(stream.Position != limit)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");

            return instance;
        }

        /// <summary>
        /// Writes the message body with no length prefix of its own. Fields go out in number order,
        /// and scalars are written even when they are zero, so the output never omits them.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, PvpFightReport instance)
        {
            // One scratch stream is reused for every nested message in this call. It is returned
            // to the shared stack at the end, so it must not be kept or used after this method.
            var msTemp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            // The int is widened to ulong first. Any negative value therefore takes the full ten
            // varint bytes, for example -1 becomes 0xFFFFFFFFFFFFFFFF.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.FightType);
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.FightResult);
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.CityState);
            stream.WriteByte(32);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AtkIsMass);
            stream.WriteByte(40);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.DefIsMass);
            stream.WriteByte(48);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.WonderId);
            stream.WriteByte(56);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.IsPrison);
            stream.WriteByte(64);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.IsBePrison);
            // A null list writes nothing, just like an empty one, so the receiver cannot tell the
            // two apart and will read back an empty list.
            if (instance.AtkFightInfo != null)
            {
                foreach(var elem in instance.AtkFightInfo)
                {
                    stream.WriteByte(82);
                    // The scratch stream is cleared before each element so it holds only this
                    // element's bytes and not those of the previous element or another field.
                    msTemp.SetLength(0);
                    global::Client2server.FightInfoForReport.Serialize(msTemp, elem);
                    // The nested message has to be fully written before its length is known. For
                    // example, a 7-byte element is sent as key 82, length byte 7, then the 7
                    // bytes.
                    var key = (uint)msTemp.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, key);
                    // GetBuffer returns the stream's internal array, which can be longer than the
                    // data, so only the first Length bytes are copied. This also avoids the copy
                    // that ToArray makes.
                    stream.Write(msTemp.GetBuffer(), 0, (int)msTemp.Length);
                }
            }
            if (instance.DefFightInfo != null)
            {
                foreach(var elem in instance.DefFightInfo)
                {
                    stream.WriteByte(90);
                    msTemp.SetLength(0);
                    global::Client2server.FightInfoForReport.Serialize(msTemp, elem);
                    var key = (uint)msTemp.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, key);
                    stream.Write(msTemp.GetBuffer(), 0, (int)msTemp.Length);
                }
            }
            // Reward is written only when present, so a null Reward leaves field 12 out and reads
            // back as null.
            if(instance.Reward != null)
            {
                stream.WriteByte(98);
                msTemp.SetLength(0);
                global::Client2server.RewardInfoForReport.Serialize(msTemp, instance.Reward);
                var key = (uint)msTemp.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, key);
                stream.Write(msTemp.GetBuffer(), 0, (int)msTemp.Length);
            }
            // Each hero entry goes through the same clear, serialize, prefix and copy steps as the
            // fight entries, with keys 106 and 114.
            if (instance.AtkHeros != null)
            {
                foreach(var elem in instance.AtkHeros)
                {
                    stream.WriteByte(106);
                    msTemp.SetLength(0);
                    global::Client2server.HeroInfoForReport.Serialize(msTemp, elem);
                    var key = (uint)msTemp.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, key);
                    stream.Write(msTemp.GetBuffer(), 0, (int)msTemp.Length);
                }
            }
            if (instance.DefHeros != null)
            {
                foreach(var elem in instance.DefHeros)
                {
                    stream.WriteByte(114);
                    msTemp.SetLength(0);
                    global::Client2server.HeroInfoForReport.Serialize(msTemp, elem);
                    var key = (uint)msTemp.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, key);
                    stream.Write(msTemp.GetBuffer(), 0, (int)msTemp.Length);
                }
            }
            // Field 15 comes after the nested messages. Readers here dispatch on each key as it
            // arrives, so this order does not affect deserialization.
            stream.WriteByte(120);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.WorldWonderId);
            // Returning the scratch stream to the shared stack lets later Serialize calls reuse it
            // instead of allocating a new one.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
        }

        /// <summary>
        /// Builds the whole message in a fresh MemoryStream. ToArray returns a copy trimmed to the
        /// bytes actually written.
        /// </summary>
        public static byte[] SerializeToBytes(PvpFightReport instance)
        {
            using(var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                // The result has no length prefix. Feed it to Deserialize(byte[]), not to
                // DeserializeLengthDelimited.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Produces the framing that DeserializeLengthDelimited expects: a varint byte count
        /// followed by the body.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, PvpFightReport instance)
        {
            // The body is serialized up front because its size must be known before the prefix can
            // be written.
            var data = SerializeToBytes(instance);

            // For example, a 30-byte body is written as the single prefix byte 30 followed by the
            // 30 bytes. Bodies of 128 bytes or more take a multi-byte prefix.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
