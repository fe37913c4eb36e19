/*
 * Holds one scout-report message of ten fields and converts it to and from protocol buffer wire
 * format using the SilentOrbit ProtocolParser helpers. Readers come in three framings: read until
 * the stream ends, read a varint length prefix and then that many bytes, or read a length the
 * caller supplies. The byte-array overloads wrap the input in a MemoryStream. Each overload that
 * creates a new object delegates to the matching instance overload, which merges the incoming
 * fields into whatever that object already holds. Serialize writes every field in field-number
 * order and requires PlayerInfo, which is buffered in a scratch MemoryStream borrowed from
 * ProtocolParser.Stack so that its length can be written before it. SerializeToBytes and
 * SerializeLengthDelimited are built on Serialize.
 */
namespace Client2server {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using SilentOrbit.ProtocolBuffers;
    
    
    /// <summary>
    /// Marks the type for .NET runtime serialization; none of the protobuf methods below refer to
    /// this attribute.
    /// </summary>
    [global::System.Serializable()]
    public class BeScoutReport {
        
        /// <summary>
        /// Field 1 (key byte 8 = field 1 &lt;&lt; 3 | varint type 0). The int is sent as a ulong
        /// varint and cut back to int when read, so -1 goes out as ten varint bytes and comes back
        /// as -1.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int result;
        
        /// <summary>
        /// Field 2, an embedded message (key byte 18 = 2 &lt;&lt; 3 | length-delimited type 2).
        /// Serialize refuses to run while this is null, and the readers merge into an existing
        /// object instead of replacing it.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private FightPlayerInfo playerInfo;
        
        /// <summary>
        /// Fields 3 to 10 are plain varint ints with key bytes 24, 32 and so on up to 80, each key
        /// being the field number times eight. Each holds 0 until it is read or set.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int cellType;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int relicId;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int strongholdLv;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int resType;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int resLv;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int beScoutTime;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int beScoutAddressX;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int beScoutAddressY;
        
        /// <summary>
        /// Leaves PlayerInfo null, so PlayerInfo must be assigned before Serialize will accept the
        /// instance.
        /// </summary>
        public BeScoutReport() {
        }
        
        public int Result {
            get {
                return result;
            }
            set {
                result = value;
            }
        }
        
        public FightPlayerInfo PlayerInfo {
            get {
                return playerInfo;
            }
            set {
                playerInfo = value;
            }
        }
        
        public int CellType {
            get {
                return cellType;
            }
            set {
                cellType = value;
            }
        }
        
        public int RelicId {
            get {
                return relicId;
            }
            set {
                relicId = value;
            }
        }
        
        public int StrongholdLv {
            get {
                return strongholdLv;
            }
            set {
                strongholdLv = value;
            }
        }
        
        public int ResType {
            get {
                return resType;
            }
            set {
                resType = value;
            }
        }
        
        public int ResLv {
            get {
                return resLv;
            }
            set {
                resLv = value;
            }
        }
        
        public int BeScoutTime {
            get {
                return beScoutTime;
            }
            set {
                beScoutTime = value;
            }
        }
        
        public int BeScoutAddressX {
            get {
                return beScoutAddressX;
            }
            set {
                beScoutAddressX = value;
            }
        }
        
        public int BeScoutAddressY {
            get {
                return beScoutAddressY;
            }
            set {
                beScoutAddressY = value;
            }
        }
        
        /// <summary>
        /// Reads an unframed message that runs to the end of the stream, so the stream must hold
        /// nothing after this message.
        /// </summary>
        public static Client2server.BeScoutReport Deserialize(global::System.IO.Stream stream) {
            Client2server.BeScoutReport instance = new Client2server.BeScoutReport();
            Client2server.BeScoutReport.Deserialize(stream, instance);
            return instance;
        }
        
        /// <summary>
        /// Expects a varint byte count before the message, as SerializeLengthDelimited writes it,
        /// and stops exactly after that many bytes.
        /// </summary>
        public static Client2server.BeScoutReport DeserializeLengthDelimited(global::System.IO.Stream stream) {
            Client2server.BeScoutReport instance = new Client2server.BeScoutReport();
            Client2server.BeScoutReport.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        /// <summary>
        /// For callers that already know the body size from outside the stream, so no prefix is
        /// read.
        /// </summary>
        public static Client2server.BeScoutReport DeserializeLength(global::System.IO.Stream stream, int length) {
            Client2server.BeScoutReport instance = new Client2server.BeScoutReport();
            Client2server.BeScoutReport.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        /// <summary>
        /// The buffer must contain exactly one unprefixed message, because reading stops only when
        /// the MemoryStream runs out.
        /// </summary>
        public static Client2server.BeScoutReport Deserialize(byte[] buffer) {
            Client2server.BeScoutReport instance = new Client2server.BeScoutReport();
            using (var ms = new global::System.IO.MemoryStream(buffer)) {
                Client2server.BeScoutReport.Deserialize(ms, instance);
            }
            return instance;
        }
        
        /// <summary>
        /// Merges the buffer's fields into the given instance. Fields present in the buffer
        /// overwrite, fields absent keep their current values, and the same instance is returned.
        /// </summary>
        public static Client2server.BeScoutReport Deserialize(byte[] buffer, Client2server.BeScoutReport instance) {
            using (var ms = new global::System.IO.MemoryStream(buffer)) {
                Client2server.BeScoutReport.Deserialize(ms, instance);
            }
            return instance;
        }
        
        /// <summary>
        /// Reads one key byte per field and dispatches on it. End of stream (ReadByte returning -1)
        /// is the only normal exit, so the stream should hold just this message.
        /// </summary>
        public static Client2server.BeScoutReport Deserialize(global::System.IO.Stream stream, Client2server.BeScoutReport instance) {
            for (; ; ) {
                int key = stream.ReadByte();
                if ((key == -1)) {
                    break;
                }
                switch (key) {
                    // Each case pairs a key byte with one field. If the same scalar field appears
                    // twice, the later value wins, as protobuf parsing expects.
                    case 8:
                        // ReadUInt64 decodes a varint and the int cast keeps the low 32 bits. For
                        // example, the bytes AC 02 decode to 300.
                        instance.Result = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 18:
                        // A repeated field 2 merges into the object already present instead of
                        // discarding it. The nested reader consumes its own length prefix.
                        if ((instance.PlayerInfo == null)) {
                            instance.PlayerInfo = FightPlayerInfo.DeserializeLengthDelimited(stream);
                        }
                        else {
                            FightPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
                        }
                        continue;
                    case 24:
                        instance.CellType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 32:
                        instance.RelicId = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 40:
                        instance.StrongholdLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 48:
                        instance.ResType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 56:
                        instance.ResLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 64:
                        instance.BeScoutTime = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 72:
                        instance.BeScoutAddressX = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 80:
                        instance.BeScoutAddressY = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    // Unknown keys, including multi-byte keys or other wire types, are rebuilt
                    // from the byte already read and then skipped, so messages carrying fields
                    // this class does not define can still be read.
                    default:
                        Key key1 = ProtocolParser.ReadKey(((byte)(key)), stream);
                        // Field number 0 is never valid in protobuf, so it signals a misaligned or
                        // corrupt stream rather than an unknown field.
                        if ((key1.Field == 0)) {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key1);
                        continue;
                }
            }
            return instance;
        }
        
        public static Client2server.BeScoutReport DeserializeLengthDelimited(global::System.IO.Stream stream, Client2server.BeScoutReport instance) {
            // The limit becomes an absolute stream position: a prefix of 5 read when the position
            // has reached 100 gives limit 105. This requires a stream that reports Position.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            for (; ; ) {
                // Landing exactly on the limit ends the message. Going beyond it means a field
                // straddled the boundary, which is reported as an error instead of reading on into
                // the next message.
                if ((stream.Position >= limit)) {
                    if ((stream.Position == limit)) {
                        break;
                    }
                    throw new ProtocolBufferException("Read past max limit");
                }
                int key = stream.ReadByte();
                switch (key) {
                    // Inside a framed message, running out of bytes before the limit is an error,
                    // unlike the unframed reader, where end of stream is the normal stop.
                    case -1:
                        throw new System.IO.EndOfStreamException();
                    case 8:
                        instance.Result = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 18:
                        if ((instance.PlayerInfo == null)) {
                            instance.PlayerInfo = FightPlayerInfo.DeserializeLengthDelimited(stream);
                        }
                        else {
                            FightPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
                        }
                        continue;
                    case 24:
                        instance.CellType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 32:
                        instance.RelicId = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 40:
                        instance.StrongholdLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 48:
                        instance.ResType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 56:
                        instance.ResLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 64:
                        instance.BeScoutTime = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 72:
                        instance.BeScoutAddressX = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 80:
                        instance.BeScoutAddressY = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    default:
                        Key key1 = ProtocolParser.ReadKey(((byte)(key)), stream);
                        if ((key1.Field == 0)) {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key1);
                        continue;
                }
            }
            return instance;
        }
        
        public static Client2server.BeScoutReport DeserializeLength(global::System.IO.Stream stream, int length, Client2server.BeScoutReport instance) {
            // Works like the prefixed reader except that the length comes from the caller. A
            // length of 0 returns the instance unchanged at once, since the position already
            // equals the limit.
            long limit = (stream.Position + length);
            for (; ; ) {
                if ((stream.Position >= limit)) {
                    if ((stream.Position == limit)) {
                        break;
                    }
                    throw new ProtocolBufferException("Read past max limit");
                }
                int key = stream.ReadByte();
                switch (key) {
                    case -1:
                        throw new System.IO.EndOfStreamException();
                    case 8:
                        instance.Result = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 18:
                        if ((instance.PlayerInfo == null)) {
                            instance.PlayerInfo = FightPlayerInfo.DeserializeLengthDelimited(stream);
                        }
                        else {
                            FightPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
                        }
                        continue;
                    case 24:
                        instance.CellType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 32:
                        instance.RelicId = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 40:
                        instance.StrongholdLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 48:
                        instance.ResType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 56:
                        instance.ResLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 64:
                        instance.BeScoutTime = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 72:
                        instance.BeScoutAddressX = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 80:
                        instance.BeScoutAddressY = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    default:
                        Key key1 = ProtocolParser.ReadKey(((byte)(key)), stream);
                        if ((key1.Field == 0)) {
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        }
                        ProtocolParser.SkipKey(stream, key1);
                        continue;
                }
            }
            return instance;
        }
        
        /// <summary>
        /// Writes all ten fields in field-number order, zero values included, so default values
        /// still take bytes. A scratch MemoryStream is popped from ProtocolParser.Stack for the
        /// embedded message and pushed back at the end.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, Client2server.BeScoutReport instance) {
            MemoryStream ms = ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.Result)));
            // PlayerInfo is treated as required. A null value throws ArgumentNullException after
            // field 1 has already been written to the stream.
            if ((instance.PlayerInfo == null)) {
                throw new System.ArgumentNullException("PlayerInfo", "Required by proto specification.");
            }
            stream.WriteByte(18);
            // Clears the reused scratch stream so that bytes from an earlier use are not counted
            // in this length.
            ms.SetLength(0);
            FightPlayerInfo.Serialize(ms, instance.PlayerInfo);
            // The nested message is buffered first because its byte count must come before its
            // bytes. For a 40-byte PlayerInfo the output is 18, then varint 40, then the 40 bytes.
            uint pbos_Size_instance_PlayerInfo = ((uint)(ms.Length));
            ProtocolParser.WriteUInt32(stream, pbos_Size_instance_PlayerInfo);
            // GetBuffer returns the whole internal array, which may be longer than the data, so
            // the write is bounded by the measured size.
            stream.Write(ms.GetBuffer(), 0, ((int)(pbos_Size_instance_PlayerInfo)));
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.CellType)));
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.RelicId)));
            stream.WriteByte(40);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.StrongholdLv)));
            stream.WriteByte(48);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.ResType)));
            stream.WriteByte(56);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.ResLv)));
            stream.WriteByte(64);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.BeScoutTime)));
            stream.WriteByte(72);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.BeScoutAddressX)));
            stream.WriteByte(80);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.BeScoutAddressY)));
            ProtocolParser.Stack.Push(ms);
        }
        
        /// <summary>
        /// Uses a fresh MemoryStream and ToArray, so the result holds exactly the written bytes.
        /// </summary>
        public static byte[] SerializeToBytes(Client2server.BeScoutReport instance) {
            using (var ms = new global::System.IO.MemoryStream()) {
                Client2server.BeScoutReport.Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        /// <summary>
        /// Serializes fully first so the varint length prefix can precede the body.
        /// DeserializeLengthDelimited reads this layout back.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Client2server.BeScoutReport instance) {
            byte[] protobuf = Client2server.BeScoutReport.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, ((uint)(protobuf.Length)));
            stream.Write(protobuf, 0, protobuf.Length);
        }
    }
}
