/*
 * Holds a nineteen-field message (integers, one string, nested messages and lists of nested
 * messages) and converts it to and from the protocol buffers wire format with the SilentOrbit
 * ProtocolParser helpers. The static Deserialize overloads either create an instance or reuse one,
 * then fill it key by key. The three stream readers differ only in where they stop: at the end of
 * the stream, after a varint length prefix, or after a length the caller gives. Serialize writes
 * the fields in ascending field-number order and borrows a scratch MemoryStream from
 * ProtocolParser.Stack to measure each nested message before writing its length. Reading into an
 * existing instance merges: scalars are overwritten, single nested messages are merged in place,
 * and lists are appended to.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Client2server
{

    /// <summary>
    /// Marks the type for .NET runtime serialization. The protobuf methods below do not depend on
    /// this attribute.
    /// </summary>
    [global::System.Serializable]
    public class ScoutReport
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides each backing field in the debugger, so only the matching
        /// property is shown. This one is field 1, key byte 8 (varint).
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int result;
        /// <summary>
        /// Field 2, key byte 16 (varint). This key byte equals the field number 16 used for
        /// StationedForces, but the two are matched in different switches.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int cellType;
        /// <summary>
        /// Field 3, key byte 24 (varint).
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int relicId;
        /// <summary>
        /// Field 4, key byte 32 (varint).
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int strongholdLv;
        /// <summary>
        /// Field 5, key byte 40 (varint).
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int resType;
        /// <summary>
        /// Field 6, key byte 48 (varint).
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int resLv;
        /// <summary>
        /// Field 7, key byte 58 (length-delimited UTF-8). Null means the field is left off the
        /// wire, while an empty string is still written.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string reward;
        /// <summary>
        /// Field 8, key byte 66. A single nested message that stays null until a key-66 field is
        /// read or a caller sets it.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private TerritoryEffectInfo erritoryEffectInfo;
        /// <summary>
        /// Field 9, key byte 74. This field and the next two share the ScoutSoliderInfo nested
        /// type.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private ScoutSoliderInfo scoutTrapsInfo;
        /// <summary>
        /// Field 10, key byte 82.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private ScoutSoliderInfo scoutTrapsHospital;
        /// <summary>
        /// Field 11, key byte 90.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private ScoutSoliderInfo scoutSoliderHospital;
        /// <summary>
        /// Field 12, key byte 98, repeated. Every Deserialize overload replaces a null list with an
        /// empty one before reading, so after any read it is non-null.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<TerritoryBuilding> territoryBuilding;
        /// <summary>
        /// Field 13, key byte 104. It is repeated and written unpacked, one key per integer.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<int> castleBuffs;
        /// <summary>
        /// Field 14, key byte 114. The largest single nested message with a one-byte key.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private ScoutForceInfo defForce;
        /// <summary>
        /// Field 15, key byte 122, repeated. Field 15 is the highest field number whose key fits in
        /// one byte.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<ScoutForceInfo> reinforceForces;
        /// <summary>
        /// Field 16, repeated. From here on the keys take two bytes (130,1 for this field), so
        /// readers reach them through ProtocolParser.ReadKey.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<ScoutForceInfo> stationedForces;
        /// <summary>
        /// Field 17, repeated, two-byte key 138,1.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<ScoutForceInfo> massForces;
        /// <summary>
        /// Field 18, single nested message, two-byte key 146,1.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private ScoutForceInfo hideForce;
        /// <summary>
        /// Field 19, varint, two-byte key 152,1. Serialize writes it on every call, including when
        /// it is zero.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int haveData;

        public int Result
        {
            get { return result; }
            set { result = value; }
        }

        public int CellType
        {
            get { return cellType; }
            set { cellType = value; }
        }

        public int RelicId
        {
            get { return relicId; }
            set { relicId = value; }
        }

        public int StrongholdLv
        {
            get { return strongholdLv; }
            set { strongholdLv = value; }
        }

        public int ResType
        {
            get { return resType; }
            set { resType = value; }
        }

        public int ResLv
        {
            get { return resLv; }
            set { resLv = value; }
        }

        /// <summary>
        /// Setting null makes Serialize omit field 7. A later read of a key-58 field replaces
        /// whatever string is held here.
        /// </summary>
        public string Reward
        {
            get { return reward; }
            set { reward = value; }
        }

        public TerritoryEffectInfo ErritoryEffectInfo
        {
          get { return erritoryEffectInfo; }
          set { erritoryEffectInfo = value; }
        }

        public ScoutSoliderInfo ScoutTrapsInfo
        {
          get { return scoutTrapsInfo; }
          set { scoutTrapsInfo = value; }
        }

        public ScoutSoliderInfo ScoutTrapsHospital
        {
          get { return scoutTrapsHospital; }
          set { scoutTrapsHospital = value; }
        }

        public ScoutSoliderInfo ScoutSoliderHospital
        {
          get { return scoutSoliderHospital; }
          set { scoutSoliderHospital = value; }
        }

        /// <summary>
        /// The setter can install any list, including null. Serialize treats null like an empty
        /// list, and the next Deserialize call turns null into an empty list.
        /// </summary>
        public global::System.Collections.Generic.List<TerritoryBuilding> TerritoryBuilding
        {
          get { return territoryBuilding; }
          set { territoryBuilding = value; }
        }

        /// <summary>
        /// Elements are cast to ulong when written, so a negative buff value is sign-extended and
        /// takes ten varint bytes on the wire.
        /// </summary>
        public global::System.Collections.Generic.List<int> CastleBuffs
        {
          get { return castleBuffs; }
          set { castleBuffs = value; }
        }

        /// <summary>
        /// When this is non-null before a read, a key-114 field merges into this object instead of
        /// replacing it, so the caller's object reference survives the read.
        /// </summary>
        public ScoutForceInfo DefForce
        {
          get { return defForce; }
          set { defForce = value; }
        }

        public global::System.Collections.Generic.List<ScoutForceInfo> ReinforceForces
        {
          get { return reinforceForces; }
          set { reinforceForces = value; }
        }

        public global::System.Collections.Generic.List<ScoutForceInfo> StationedForces
        {
          get { return stationedForces; }
          set { stationedForces = value; }
        }

        public global::System.Collections.Generic.List<ScoutForceInfo> MassForces
        {
          get { return massForces; }
          set { massForces = value; }
        }

        public ScoutForceInfo HideForce
        {
          get { return hideForce; }
          set { hideForce = value; }
        }

        /// <summary>
        /// Written unconditionally by Serialize, so even a default instance carries field 19 with
        /// value 0.
        /// </summary>
        public int HaveData
        {
          get { return haveData; }
          set { haveData = value; }
        }
  
        /// <summary>
        /// Reads until the stream returns end-of-data, so the message must be the last thing in the
        /// stream. Any trailing bytes would be parsed as more fields.
        /// </summary>
        public static ScoutReport Deserialize(global::System.IO.Stream stream)
        {
            var instance = new ScoutReport();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count in front of the message and stops exactly there, so several
        /// messages can follow one another in one stream.
        /// </summary>
        public static ScoutReport DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            var instance = new ScoutReport();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// For callers that already know the message size from elsewhere. The stream must not be
        /// positioned on a length prefix here.
        /// </summary>
        public static ScoutReport DeserializeLength(global::System.IO.Stream stream, int length)
        {
            var instance = new ScoutReport();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Treats the whole array as one message. The MemoryStream ends where the array ends, so
        /// the unbounded reader stops cleanly at the last byte.
        /// </summary>
        public static ScoutReport Deserialize(byte[] buffer)
        {
            var instance = new ScoutReport();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Merges the buffer into the given instance instead of a fresh one. For example, an
        /// instance already holding two ReinforceForces entries, read against a buffer with one
        /// key-122 field, ends up with three entries.
        /// </summary>
        public static ScoutReport Deserialize(byte[] buffer, ScoutReport instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Core unbounded reader. An empty stream returns the instance with its scalars untouched
        /// and every list non-null, though possibly empty.
        /// </summary>
        public static ScoutReport Deserialize(global::System.IO.Stream stream, ScoutReport instance)
        {
            
            // The lists are created before the loop so the repeated-field cases below can Add
            // without null checks. Lists that already exist are kept, so their old elements stay
            // in front of the new ones.
            if(instance.TerritoryBuilding == null)
                instance.TerritoryBuilding = new global::System.Collections.Generic.List<TerritoryBuilding>();
            
            if(instance.CastleBuffs == null)
                instance.CastleBuffs = new global::System.Collections.Generic.List<int>();
            
            if(instance.ReinforceForces == null)
                instance.ReinforceForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            if(instance.StationedForces == null)
                instance.StationedForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            if(instance.MassForces == null)
                instance.MassForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            


            // The only exit is ReadByte returning -1. A stream that never ends, such as a socket,
            // keeps this loop reading.
            while (true)
            {
                // The first key byte is matched directly. Keys for fields 1 to 15 fit in one byte
                // (field << 3 | wire type), so they never need ReadKey.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch(keyByte)
                {
                    
                    
                    // 8 is field 1 with wire type 0. The value is read as 64 bits and cast to int,
                    // which in the default unchecked context keeps the low 32 bits. For example,
                    // -1 is written as 0xFFFFFFFFFFFFFFFF and comes back as -1.
                    case 8:
                        instance.Result = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // Key byte 16 is field 2, varint ((2 << 3) | 0). It is not field number 16,
                    // which arrives as two bytes and is handled in the inner switch.
                    case 16:
                        instance.CellType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.RelicId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.StrongholdLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.ResType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.ResLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 58 is (7 << 3) | 2, a length-delimited field. If field 7 appears twice, the
                    // later string replaces the earlier one.
                    case 58:
                        instance.Reward = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    // 66 is field 8, length-delimited. If the property is already set, the nested
                    // data is merged into the existing object, so repeated occurrences combine
                    // rather than the last one winning.
                    case 66:
                        if(instance.ErritoryEffectInfo == null)
                            instance.ErritoryEffectInfo = TerritoryEffectInfo.DeserializeLengthDelimited(stream);
                        else
                            TerritoryEffectInfo.DeserializeLengthDelimited(stream, instance.ErritoryEffectInfo);
                        continue;
                    // 74 is field 9. It follows the same create-or-merge rule as field 8.
                    case 74:
                        if(instance.ScoutTrapsInfo == null)
                            instance.ScoutTrapsInfo = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutTrapsInfo);
                        continue;
                    // 82 is field 10, with the same create-or-merge rule.
                    case 82:
                        if(instance.ScoutTrapsHospital == null)
                            instance.ScoutTrapsHospital = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutTrapsHospital);
                        continue;
                    // 90 is field 11, with the same create-or-merge rule.
                    case 90:
                        if(instance.ScoutSoliderHospital == null)
                            instance.ScoutSoliderHospital = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutSoliderHospital);
                        continue;
                    // 98 is field 12. Each occurrence adds one freshly read element, so the list
                    // keeps the order in which elements appear on the wire.
                    case 98:
                        instance.TerritoryBuilding.Add(Client2server.TerritoryBuilding.DeserializeLengthDelimited(stream));
                        continue;
                    // 104 is (13 << 3) | 0, one unpacked integer per key. A packed encoding would
                    // use key 106, which is not a case here, so it reaches the default branch and
                    // is skipped.
                    case 104:
                        instance.CastleBuffs.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                        continue;
                    // 114 is field 14, create-or-merge like the other single nested messages.
                    case 114:
                        if(instance.DefForce == null)
                            instance.DefForce = ScoutForceInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutForceInfo.DeserializeLengthDelimited(stream, instance.DefForce);
                        continue;
                    // 122 is field 15, appended like field 12.
                    case 122:
                        instance.ReinforceForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                        continue;
                    // Reached by the first byte of any two-byte key (fields 16 and above) and by
                    // one-byte keys with an unexpected wire type. For example, byte 10 (field 1,
                    // length-delimited) lands here and is skipped. ReadKey finishes decoding from
                    // the byte already consumed.
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        switch (key.Field)
                        {
                            // Field number 0 is not valid in protobuf, so reading it means the
                            // parser is no longer aligned on a key boundary and stops with an
                            // exception.
                            case 0:
                                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            // Field 16 arrives as bytes 130,1: the varint value is 2 + 1×128 =
                            // 130, 130 >> 3 = 16, and 130 & 7 = 2, which is length-delimited. The
                            // wire type is checked before the nested message is read.
                            case 16:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                    instance.StationedForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                                break;
                            // Field 17 arrives as 138,1: 138 >> 3 = 17 and 138 & 7 = 2. Each
                            // occurrence appends to MassForces.
                            case 17:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                    instance.MassForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                                break;
                            // Field 18 arrives as 146,1. It is a single message, so it is created
                            // on first sight and merged on later occurrences, like field 14.
                            case 18:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                {
                                    if(instance.HideForce == null)
                                        instance.HideForce = ScoutForceInfo.DeserializeLengthDelimited(stream);
                                    else
                                        ScoutForceInfo.DeserializeLengthDelimited(stream, instance.HideForce);
                                }
                                break;
                            // Field 19 arrives as 152,1: 152 >> 3 = 19 and 152 & 7 = 0, a varint.
                            // The value is truncated to int like the other scalars.
                            case 19:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                    instance.HaveData = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                break;
                            // Fields this type does not know are skipped according to their wire
                            // type, so extra fields from a newer sender do not stop the read.
                            // Their contents are dropped and will not be written back by
                            // Serialize.
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                break;
                        }
                        // Needed because the break statements above only leave the inner switch.
                        // This continue resumes the outer read loop.
                        continue;
                                                
                }
            }
            
            // Returns the same object that was passed in, which lets the wrapper overloads return
            // it directly.
            return instance;
        }
        
        /// <summary>
        /// Bounded variant of the core reader with identical field handling. It first reads a
        /// varint byte count, then reads fields only until that many bytes are consumed.
        /// </summary>
        public static ScoutReport DeserializeLengthDelimited(global::System.IO.Stream stream, ScoutReport instance)
        {
            
            if(instance.TerritoryBuilding == null)
                instance.TerritoryBuilding = new global::System.Collections.Generic.List<TerritoryBuilding>();
            
            if(instance.CastleBuffs == null)
                instance.CastleBuffs = new global::System.Collections.Generic.List<int>();
            
            if(instance.ReinforceForces == null)
                instance.ReinforceForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            if(instance.StationedForces == null)
                instance.StationedForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            if(instance.MassForces == null)
                instance.MassForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            // The prefix is converted to an absolute end offset. For example, if Position is 10
            // after a prefix of 25, then limit is 35. The stream must report Position, which
            // stream types that cannot seek do not support.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
limit += stream.Position;
            // A zero-length prefix makes limit equal Position, so the loop body never runs and the
            // instance only gets its empty lists.
            while (stream.Position < limit)
            {
                // Running out of data before limit is an error here, unlike in the unbounded
                // reader, where end-of-stream is the normal exit.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch(keyByte)
                {
                    
                    
                    case 8:
                        instance.Result = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.CellType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.RelicId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.StrongholdLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.ResType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.ResLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 58:
                        instance.Reward = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 66:
                        if(instance.ErritoryEffectInfo == null)
                            instance.ErritoryEffectInfo = TerritoryEffectInfo.DeserializeLengthDelimited(stream);
                        else
                            TerritoryEffectInfo.DeserializeLengthDelimited(stream, instance.ErritoryEffectInfo);
                        continue;
                    case 74:
                        if(instance.ScoutTrapsInfo == null)
                            instance.ScoutTrapsInfo = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutTrapsInfo);
                        continue;
                    case 82:
                        if(instance.ScoutTrapsHospital == null)
                            instance.ScoutTrapsHospital = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutTrapsHospital);
                        continue;
                    case 90:
                        if(instance.ScoutSoliderHospital == null)
                            instance.ScoutSoliderHospital = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutSoliderHospital);
                        continue;
                    case 98:
                        instance.TerritoryBuilding.Add(Client2server.TerritoryBuilding.DeserializeLengthDelimited(stream));
                        continue;
                    case 104:
                        instance.CastleBuffs.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                        continue;
                    case 114:
                        if(instance.DefForce == null)
                            instance.DefForce = ScoutForceInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutForceInfo.DeserializeLengthDelimited(stream, instance.DefForce);
                        continue;
                    case 122:
                        instance.ReinforceForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        switch (key.Field)
                        {
                            case 0:
                                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            case 16:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                    instance.StationedForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                                break;
                            case 17:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                    instance.MassForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                                break;
                            case 18:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                {
                                    if(instance.HideForce == null)
                                        instance.HideForce = ScoutForceInfo.DeserializeLengthDelimited(stream);
                                    else
                                        ScoutForceInfo.DeserializeLengthDelimited(stream, instance.HideForce);
                                }
                                break;
                            case 19:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                    instance.HaveData = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                break;
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                break;
                        }
                        continue;
                                            
                }
            }
            
            // If a nested field's declared length ran past the end offset, Position ends beyond
            // limit. For example, with limit 35 and a last nested message ending at 38, this
            // throws instead of returning a partly misread message.
            if(stream.Position != limit)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Same bounded loop as DeserializeLengthDelimited, but the byte count comes from the
        /// caller instead of the stream, so no prefix is read.
        /// </summary>
        public static ScoutReport DeserializeLength(global::System.IO.Stream stream, int length, ScoutReport instance)
        {
            
            if(instance.TerritoryBuilding == null)
                instance.TerritoryBuilding = new global::System.Collections.Generic.List<TerritoryBuilding>();
            
            if(instance.CastleBuffs == null)
                instance.CastleBuffs = new global::System.Collections.Generic.List<int>();
            
            if(instance.ReinforceForces == null)
                instance.ReinforceForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            if(instance.StationedForces == null)
                instance.StationedForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            if(instance.MassForces == null)
                instance.MassForces = new global::System.Collections.Generic.List<ScoutForceInfo>();
            
            // The length is relative to the current Position. Passing 0 reads nothing, and passing
            // more than remains leads to EndOfStreamException once the data runs out.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch(keyByte)
                {
                    
                    
                    case 8:
                        instance.Result = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.CellType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.RelicId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.StrongholdLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.ResType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.ResLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 58:
                        instance.Reward = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 66:
                        if(instance.ErritoryEffectInfo == null)
                            instance.ErritoryEffectInfo = TerritoryEffectInfo.DeserializeLengthDelimited(stream);
                        else
                            TerritoryEffectInfo.DeserializeLengthDelimited(stream, instance.ErritoryEffectInfo);
                        continue;
                    case 74:
                        if(instance.ScoutTrapsInfo == null)
                            instance.ScoutTrapsInfo = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutTrapsInfo);
                        continue;
                    case 82:
                        if(instance.ScoutTrapsHospital == null)
                            instance.ScoutTrapsHospital = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutTrapsHospital);
                        continue;
                    case 90:
                        if(instance.ScoutSoliderHospital == null)
                            instance.ScoutSoliderHospital = ScoutSoliderInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutSoliderInfo.DeserializeLengthDelimited(stream, instance.ScoutSoliderHospital);
                        continue;
                    case 98:
                        instance.TerritoryBuilding.Add(Client2server.TerritoryBuilding.DeserializeLengthDelimited(stream));
                        continue;
                    case 104:
                        instance.CastleBuffs.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
                        continue;
                    case 114:
                        if(instance.DefForce == null)
                            instance.DefForce = ScoutForceInfo.DeserializeLengthDelimited(stream);
                        else
                            ScoutForceInfo.DeserializeLengthDelimited(stream, instance.DefForce);
                        continue;
                    case 122:
                        instance.ReinforceForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        switch (key.Field)
                        {
                            case 0:
                                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            case 16:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                    instance.StationedForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                                break;
                            case 17:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                    instance.MassForces.Add(ScoutForceInfo.DeserializeLengthDelimited(stream));
                                break;
                            case 18:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
                                {
                                    if(instance.HideForce == null)
                                        instance.HideForce = ScoutForceInfo.DeserializeLengthDelimited(stream);
                                    else
                                        ScoutForceInfo.DeserializeLengthDelimited(stream, instance.HideForce);
                                }
                                break;
                            case 19:
                                if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                    instance.HaveData = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                break;
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                break;
                        }
                        continue;
                                            
                }
            }
            
            // Catches nested data that overran the caller's length, in the same way as the
            // length-delimited reader.
            if(stream.Position != limit)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }
        
  
        /// <summary>
        /// Writes fields in ascending field-number order. The six leading integers and field 19 are
        /// always written, even when they are zero. Strings and single nested messages are written
        /// only when they are non-null, and lists write one entry per element.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, ScoutReport instance)
        {

            // Takes a scratch MemoryStream from ProtocolParser.Stack and pushes it back at the
            // end, so it must not be kept past this method. Each nested message is written here
            // first so its byte length is known before the length prefix goes to the output.
            var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            
            
            // Key byte 8 followed by the varint. A Result of 0 still costs two bytes (8, 0). A
            // negative value is sign-extended by the ulong cast and takes ten varint bytes.
            stream.WriteByte(8);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Result);

            
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.CellType);

            
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.RelicId);

            
            stream.WriteByte(32);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.StrongholdLv);

            
            stream.WriteByte(40);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ResType);

            
            stream.WriteByte(48);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ResLv);

            // Only a null Reward is skipped. The string is encoded as UTF-8, so its byte length
            // can exceed its character count.
            if (instance.Reward != null)
            {
                stream.WriteByte(58);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Reward));
            }
            // Nested-message pattern: clear the scratch stream, serialize the child into it, write
            // the child's length as a varint, then copy its bytes. SetLength(0) matters because
            // the same stream is reused for every field, and leftover bytes from a previous field
            // would otherwise be sent.
            if(instance.ErritoryEffectInfo != null)
            {
                stream.WriteByte(66);
                msField.SetLength(0);
                TerritoryEffectInfo.Serialize(msField, instance.ErritoryEffectInfo);
                uint msField_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField_Length);
                // GetBuffer returns the internal array, which can be larger than the written data,
                // so the copy is bounded by Length rather than the array size.
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Field 9. The nested bytes are fully copied out before the scratch stream is cleared
            // again for the next field.
            if(instance.ScoutTrapsInfo != null)
            {
                stream.WriteByte(74);
                msField.SetLength(0);
                ScoutSoliderInfo.Serialize(msField, instance.ScoutTrapsInfo);
                uint msField_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Field 10, same pattern.
            if(instance.ScoutTrapsHospital != null)
            {
                stream.WriteByte(82);
                msField.SetLength(0);
                ScoutSoliderInfo.Serialize(msField, instance.ScoutTrapsHospital);
                uint msField_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Field 11, same pattern.
            if(instance.ScoutSoliderHospital != null)
            {
                stream.WriteByte(90);
                msField.SetLength(0);
                ScoutSoliderInfo.Serialize(msField, instance.ScoutSoliderHospital);
                uint msField_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Each element gets its own key and length prefix. A null list and an empty list both
            // write nothing, and both read back as an empty list.
            if(instance.TerritoryBuilding != null)
            foreach(var msgElem in instance.TerritoryBuilding)
            {
                stream.WriteByte(98);
                msField.SetLength(0);
                Client2server.TerritoryBuilding.Serialize(msField, msgElem);
                uint msgElem_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msgElem_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Unpacked encoding: the key byte is repeated before every element. For example, [5,
            // 7] becomes 104,5,104,7.
            if(instance.CastleBuffs != null)
            foreach(var i in instance.CastleBuffs)
            {
                stream.WriteByte(104);
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)i);
            }
            // Field 14, written only when it is non-null.
            if(instance.DefForce != null)
            {
                stream.WriteByte(114);
                msField.SetLength(0);
                ScoutForceInfo.Serialize(msField, instance.DefForce);
                uint msField_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Field 15, one keyed, length-prefixed entry per element, like field 12.
            if(instance.ReinforceForces != null)
            foreach(var msgElem in instance.ReinforceForces)
            {
                stream.WriteByte(122);
                msField.SetLength(0);
                ScoutForceInfo.Serialize(msField, msgElem);
                uint msgElem_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msgElem_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Field numbers of 16 and above need a two-byte key. 130 has its high bit set to
            // signal that a second byte follows, and the pair decodes to 130, which is field 16,
            // length-delimited.
            if(instance.StationedForces != null)
            foreach(var msgElem in instance.StationedForces)
            {
                stream.WriteByte(130);
                stream.WriteByte(1);
                msField.SetLength(0);
                ScoutForceInfo.Serialize(msField, msgElem);
                uint msgElem_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msgElem_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Field 17 with key 138,1, one entry per element.
            if(instance.MassForces != null)
            foreach(var msgElem in instance.MassForces)
            {
                stream.WriteByte(138);
                stream.WriteByte(1);
                msField.SetLength(0);
                ScoutForceInfo.Serialize(msField, msgElem);
                uint msgElem_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msgElem_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }
            // Field 18 with key 146,1, written only when it is non-null.
            if(instance.HideForce != null)
            {
                stream.WriteByte(146);
                stream.WriteByte(1);
                msField.SetLength(0);
                ScoutForceInfo.Serialize(msField, instance.HideForce);
                uint msField_Length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField_Length);
                stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
            }

            
            // Key 152,1 is field 19, varint. It is written even when HaveData is 0, as 152,1,0.
            stream.WriteByte(152);
            stream.WriteByte(1);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.HaveData);

            // Returns the scratch stream to the shared stack. Nothing in this method touches
            // msField after this line.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// ToArray copies only the bytes written, not the MemoryStream's spare capacity.
        /// </summary>
        public static byte[] SerializeToBytes(ScoutReport instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The whole message is serialized into an array first, so its length is known before any
        /// byte reaches the output. The varint length prefix is what DeserializeLengthDelimited
        /// reads back. For example, a 40-byte message is written as the single prefix byte 40
        /// followed by the 40 bytes.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, ScoutReport instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
    
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
