namespace Client2server {
    /// <summary>
    /// Plain data holder for one land record whose values travel as a protocol buffer message;
    /// every field is an int or long written as a varint, and the static methods below read and
    /// write that wire form.
    /// </summary>
    [global::System.Serializable]
    public class ResLandInfo {
    
        /// <summary>
        /// Backing fields are hidden from the debugger so only the matching public properties show
        /// there; a new instance leaves all of them at zero until a decoder or caller assigns them.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Lv;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _ResType;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _ResNum;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _ForceState;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _PlayerId;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _AllianceId;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _DisappearTime;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _TileId;
        
        /// <summary>
        /// The decoders below build instances through this constructor, so any field absent from
        /// the input keeps its zero default.
        /// </summary>
        public ResLandInfo() {
        }
        
        public int Lv { 
            get {
                return this._Lv;
            }
            set {
                this._Lv = value;
            }
        }
        
        public int ResType { 
            get {
                return this._ResType;
            }
            set {
                this._ResType = value;
            }
        }
        
        public int ResNum { 
            get {
                return this._ResNum;
            }
            set {
                this._ResNum = value;
            }
        }
        
        public int ForceState { 
            get {
                return this._ForceState;
            }
            set {
                this._ForceState = value;
            }
        }
        
        public long PlayerId { 
            get {
                return this._PlayerId;
            }
            set {
                this._PlayerId = value;
            }
        }
        
        public long AllianceId { 
            get {
                return this._AllianceId;
            }
            set {
                this._AllianceId = value;
            }
        }
        
        public int DisappearTime { 
            get {
                return this._DisappearTime;
            }
            set {
                this._DisappearTime = value;
            }
        }
        
        public int TileId { 
            get {
                return this._TileId;
            }
            set {
                this._TileId = value;
            }
        }
        
        /// <summary>
        /// Reads fields until the stream ends, so the stream must hold exactly one message with no
        /// length prefix and nothing after it.
        /// </summary>
        public static ResLandInfo Deserialize(global::System.IO.Stream stream) {
            ResLandInfo instance = new ResLandInfo();
            ResLandInfo.Deserialize(stream, instance);
            return instance;
        }
        
        /// <summary>
        /// Expects a varint byte count before the message body, as written by
        /// SerializeLengthDelimited.
        /// </summary>
        public static ResLandInfo DeserializeLengthDelimited(global::System.IO.Stream stream) {
            ResLandInfo instance = new ResLandInfo();
            ResLandInfo.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        /// <summary>
        /// The caller supplies the body length, so the stream holds no prefix and decoding stops
        /// after exactly that many bytes.
        /// </summary>
        public static ResLandInfo DeserializeLength(global::System.IO.Stream stream, int length) {
            ResLandInfo instance = new ResLandInfo();
            ResLandInfo.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        /// <summary>
        /// Wraps the array in a MemoryStream, so the whole array is taken as one message body.
        /// </summary>
        public static ResLandInfo Deserialize(byte[] buffer) {
            ResLandInfo instance = new ResLandInfo();
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
                ResLandInfo.Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// Decodes into an existing instance, so fields missing from the buffer keep the values the
        /// instance already had.
        /// </summary>
        public static ResLandInfo Deserialize(byte[] buffer, ResLandInfo instance) {
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
                ResLandInfo.Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// Merges into the given instance: each field found overwrites its property, and a field
        /// repeated in the input keeps the last value read.
        /// </summary>
        public static ResLandInfo Deserialize(global::System.IO.Stream stream, ResLandInfo instance) {
            while (true)
            {
                int keyByte = stream.ReadByte();
                // End of stream is the only normal exit here, so an empty stream gives back the
                // instance unchanged.
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
                    // Single-byte keys are handled directly: a key is field number times eight
                    // plus wire type, so 8 is field 1 as a varint and 56 is field 7.
                    case 8:
                        // The varint is read as 64 bits and cast down; a negative Lv written as
                        // the ten-byte sign-extended varint comes back as the same int after
                        // truncation.
                        instance.Lv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.ResType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.ResNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.ForceState = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        // Ids are cast to long directly, so the full 64-bit varint fits without
                        // truncation.
                        instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.DisappearTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        // Any other first byte is passed to ReadKey, which treats it as the start
                        // of a varint key that may span more bytes, such as the two-byte key of
                        // field 100.
                        global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        switch (key.Field) {
                            // Field number 0 cannot appear in a valid message, so reading it means
                            // the stream is out of step or corrupt.
                            case 0:
                                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            // Unknown fields are skipped according to their wire type, so input
                            // from a message with extra fields still decodes.
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                continue;
                            case 100:
                                // Field 100 is only read when its wire type is varint; any other
                                // wire type for it goes no further than the break below.
                                if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                    break;
                                instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                break;
                        }
                        break;
                }
            }
            // Reached only after the loop sees end of stream.
            return instance;
        }
        
        /// <summary>
        /// Same field handling as the unprefixed decoder, but bounded by a byte count read from the
        /// stream first.
        /// </summary>
        public static ResLandInfo DeserializeLengthDelimited(global::System.IO.Stream stream, ResLandInfo instance) {
            // The prefix is read as a 32-bit varint, so a message body cannot be longer than what
            // a uint can count.
            long limit = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            // Turns the byte count into an absolute stop position; this uses Position, so the
            // stream has to report its position.
            limit += stream.Position;
            while (true)
            {
                // Checked before each key so decoding stops exactly at the end of this message and
                // leaves any following bytes for the caller.
                if (stream.Position >= limit)
                {
                    // Landing past the limit means the last field ran over the message's end,
                    // which is treated as an error and not trimmed.
                    if (stream.Position == limit)
                        break;
                    else
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                // Unlike the unprefixed decoder, hitting end of stream before the limit is an
                // error, since the prefix promised more bytes.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.Lv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.ResType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.ResNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.ForceState = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.DisappearTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        switch (key.Field) {
                            case 0:
                                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                continue;
                            case 100:
                                if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                    break;
                                instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                break;
                        }
                        break;
                }
            }
            return instance;
        }
        
        /// <summary>
        /// Same bounded loop as DeserializeLengthDelimited, with the length passed in by the caller
        /// in place of a prefix read from the stream.
        /// </summary>
        public static ResLandInfo DeserializeLength(global::System.IO.Stream stream, int length, ResLandInfo instance) {
            // For example, with Position 10 and length 5, decoding must end with Position exactly
            // 15.
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.Lv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.ResType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.ResNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.ForceState = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.DisappearTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        switch (key.Field) {
                            case 0:
                                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            default:
                                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                                continue;
                            case 100:
                                if (key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                                    break;
                                instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                                break;
                        }
                        break;
                }
            }
            return instance;
        }
        
        /// <summary>
        /// Writes all eight fields in field-number order, including zeros, so every encoded message
        /// carries every field and decoding always overwrites each property.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, ResLandInfo instance) {
            global::System.IO.MemoryStream msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            // Each one-byte key is field number times eight with wire type 0, matching the cases
            // the decoders check.
            stream.WriteByte(8);
            // Values are cast to ulong, so a negative int is sign-extended and takes ten varint
            // bytes on the wire.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Lv);
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ResType);
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ResNum);
            stream.WriteByte(32);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ForceState);
            stream.WriteByte(40);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
            stream.WriteByte(48);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
            stream.WriteByte(56);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.DisappearTime);
            // The key for field 100 is 800, which does not fit one varint byte: its low seven bits
            // with the continuation bit give 160, and the remaining 800 >> 7 gives 6.
            stream.WriteByte(160);
            stream.WriteByte(6);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.TileId);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }
        
        /// <summary>
        /// Encodes into a fresh MemoryStream and returns its contents, with no length prefix.
        /// </summary>
        public static byte[] SerializeToBytes(ResLandInfo instance) {
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
            {
                ResLandInfo.Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        /// <summary>
        /// Has to encode the message to bytes first, because the length prefix comes before the
        /// body and its value is only known after encoding.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, ResLandInfo instance) {
            byte[] data = ResLandInfo.SerializeToBytes(instance);
            // The byte count is written as a varint, which is the prefix that
            // DeserializeLengthDelimited reads back with ReadUInt32.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
