/*
 * Holds one collection-report message of seven fields and converts it to and from protocol buffer
 * wire format, with the same reader and writer layout as BeScoutReport. Two fields differ: ResVo
 * is a required UTF-8 string, and Heros is a repeated embedded message whose entries are each
 * encoded as a separate key-18 record. Every instance reader first makes sure Heros is a list and
 * then appends each hero it meets, so reading into an instance that already has heroes adds to
 * them. Serialize requires ResVo, writes each hero through a scratch stream borrowed from
 * ProtocolParser.Stack, and then writes the five ints in field order.
 */
namespace Client2server {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using SilentOrbit.ProtocolBuffers;
    
    
    [global::System.Serializable()]
    public class CollectReport {
        
        /// <summary>
        /// Field 1 (key byte 10 = field 1, length-delimited type 2). Serialize throws if this is
        /// null, while the readers leave it null when the field is absent.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string resVo;
        
        /// <summary>
        /// Field 2, repeated. It stays null until a Deserialize overload replaces null with an
        /// empty list, and Serialize treats null the same as an empty list.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<HeroInfoForReport> heros;
        
        /// <summary>
        /// Fields 3 to 7 are varint ints with key bytes 24 to 56, each the field number times
        /// eight. A negative value survives the round trip because the ulong varint is cast back to
        /// int on read.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int resType;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int resLv;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int farmTime;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int farmAddressX;
        
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int farmAddressY;
        
        /// <summary>
        /// Leaves ResVo and Heros null. ResVo must be set before Serialize, while Heros may stay
        /// null.
        /// </summary>
        public CollectReport() {
        }
        
        public string ResVo {
            get {
                return resVo;
            }
            set {
                resVo = value;
            }
        }
        
        public global::System.Collections.Generic.List<HeroInfoForReport> Heros {
            get {
                return heros;
            }
            set {
                heros = value;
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
        
        public int FarmTime {
            get {
                return farmTime;
            }
            set {
                farmTime = value;
            }
        }
        
        public int FarmAddressX {
            get {
                return farmAddressX;
            }
            set {
                farmAddressX = value;
            }
        }
        
        public int FarmAddressY {
            get {
                return farmAddressY;
            }
            set {
                farmAddressY = value;
            }
        }
        
        /// <summary>
        /// Reads an unframed message until the stream ends.
        /// </summary>
        public static Client2server.CollectReport Deserialize(global::System.IO.Stream stream) {
            Client2server.CollectReport instance = new Client2server.CollectReport();
            Client2server.CollectReport.Deserialize(stream, instance);
            return instance;
        }
        
        public static Client2server.CollectReport DeserializeLengthDelimited(global::System.IO.Stream stream) {
            Client2server.CollectReport instance = new Client2server.CollectReport();
            Client2server.CollectReport.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static Client2server.CollectReport DeserializeLength(global::System.IO.Stream stream, int length) {
            Client2server.CollectReport instance = new Client2server.CollectReport();
            Client2server.CollectReport.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        /// <summary>
        /// Wraps the buffer in a MemoryStream, so the buffer must hold exactly one unprefixed
        /// message.
        /// </summary>
        public static Client2server.CollectReport Deserialize(byte[] buffer) {
            Client2server.CollectReport instance = new Client2server.CollectReport();
            using (var ms = new global::System.IO.MemoryStream(buffer)) {
                Client2server.CollectReport.Deserialize(ms, instance);
            }
            return instance;
        }
        
        /// <summary>
        /// Merges into the given instance. Any heroes in the buffer are appended to its existing
        /// list rather than replacing it.
        /// </summary>
        public static Client2server.CollectReport Deserialize(byte[] buffer, Client2server.CollectReport instance) {
            using (var ms = new global::System.IO.MemoryStream(buffer)) {
                Client2server.CollectReport.Deserialize(ms, instance);
            }
            return instance;
        }
        
        public static Client2server.CollectReport Deserialize(global::System.IO.Stream stream, Client2server.CollectReport instance) {
            // Created before the loop so that case 18 can always call Add. A message with no
            // heroes therefore still yields an empty, non-null list.
            if ((instance.Heros == null)) {
                instance.Heros = new global::System.Collections.Generic.List<HeroInfoForReport>();
            }
            for (; ; ) {
                int key = stream.ReadByte();
                if ((key == -1)) {
                    break;
                }
                switch (key) {
                    case 10:
                        // ReadString decodes a length-delimited UTF-8 string. A second field-1
                        // record replaces the first.
                        instance.ResVo = ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        // Every key-18 record is one hero. Three such records give a list of
                        // three, kept in stream order.
                        instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 24:
                        instance.ResType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 32:
                        instance.ResLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 40:
                        instance.FarmTime = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 48:
                        instance.FarmAddressX = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 56:
                        instance.FarmAddressY = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    default:
                        // Unknown fields are rebuilt from the byte already read and then skipped.
                        // Field number 0 means the stream is misaligned and is rejected.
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
        
        public static Client2server.CollectReport DeserializeLengthDelimited(global::System.IO.Stream stream, Client2server.CollectReport instance) {
            if ((instance.Heros == null)) {
                instance.Heros = new global::System.Collections.Generic.List<HeroInfoForReport>();
            }
            // The varint prefix becomes an absolute end position: prefix 12 read at position 50
            // gives limit 62.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            for (; ; ) {
                // Stopping exactly at the limit ends the message. Overshooting means a field
                // crossed the boundary, which is an error.
                if ((stream.Position >= limit)) {
                    if ((stream.Position == limit)) {
                        break;
                    }
                    throw new ProtocolBufferException("Read past max limit");
                }
                int key = stream.ReadByte();
                switch (key) {
                    // End of stream before the limit is an error here, because the prefix promised
                    // more bytes.
                    case -1:
                        throw new System.IO.EndOfStreamException();
                    case 10:
                        instance.ResVo = ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 24:
                        instance.ResType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 32:
                        instance.ResLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 40:
                        instance.FarmTime = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 48:
                        instance.FarmAddressX = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 56:
                        instance.FarmAddressY = ((int)(ProtocolParser.ReadUInt64(stream)));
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
        
        public static Client2server.CollectReport DeserializeLength(global::System.IO.Stream stream, int length, Client2server.CollectReport instance) {
            if ((instance.Heros == null)) {
                instance.Heros = new global::System.Collections.Generic.List<HeroInfoForReport>();
            }
            // A caller-supplied length replaces the prefix. A length of 0 still creates the Heros
            // list but reads nothing.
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
                    case 10:
                        instance.ResVo = ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 24:
                        instance.ResType = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 32:
                        instance.ResLv = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 40:
                        instance.FarmTime = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 48:
                        instance.FarmAddressX = ((int)(ProtocolParser.ReadUInt64(stream)));
                        continue;
                    case 56:
                        instance.FarmAddressY = ((int)(ProtocolParser.ReadUInt64(stream)));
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
        /// Writes fields in number order. ResVo and the five ints are always written, and heroes
        /// only when there are any.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, Client2server.CollectReport instance) {
            MemoryStream ms = ProtocolParser.Stack.Pop();
            // ResVo is required. A null value throws before any byte is written to the output
            // stream.
            if ((instance.ResVo == null)) {
                throw new System.ArgumentNullException("ResVo", "Required by proto specification.");
            }
            stream.WriteByte(10);
            // The string is turned into UTF-8 first, so its payload size is the encoded byte
            // count, not the character count.
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.ResVo));
            if ((instance.Heros != null)) {
                // Each hero gets its own key byte 18 and length prefix. A null or empty list
                // writes nothing for field 2, and readers then see an empty list.
                foreach (HeroInfoForReport i in instance.Heros) {
                    stream.WriteByte(18);
                    // Reset for each hero so the scratch stream holds only the current entry.
                    // Without the reset, the sizes would accumulate across heroes.
                    ms.SetLength(0);
                    HeroInfoForReport.Serialize(ms, i);
                    uint pbos_Size_i = ((uint)(ms.Length));
                    ProtocolParser.WriteUInt32(stream, pbos_Size_i);
                    // Bounded by the measured size because GetBuffer exposes the whole internal
                    // array.
                    stream.Write(ms.GetBuffer(), 0, ((int)(pbos_Size_i)));
                }
            }
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.ResType)));
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.ResLv)));
            stream.WriteByte(40);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.FarmTime)));
            stream.WriteByte(48);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.FarmAddressX)));
            stream.WriteByte(56);
            ProtocolParser.WriteUInt64(stream, ((ulong)(instance.FarmAddressY)));
            // Returns the borrowed scratch stream to ProtocolParser.Stack so later Serialize calls
            // can pop it again.
            ProtocolParser.Stack.Push(ms);
        }
        
        /// <summary>
        /// Uses its own MemoryStream, and ToArray copies only the written bytes.
        /// </summary>
        public static byte[] SerializeToBytes(Client2server.CollectReport instance) {
            using (var ms = new global::System.IO.MemoryStream()) {
                Client2server.CollectReport.Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        /// <summary>
        /// Serializes the body first so its byte count can be written as the varint prefix that
        /// DeserializeLengthDelimited expects.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, Client2server.CollectReport instance) {
            byte[] protobuf = Client2server.CollectReport.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, ((uint)(protobuf.Length)));
            stream.Write(protobuf, 0, protobuf.Length);
        }
    }
}
