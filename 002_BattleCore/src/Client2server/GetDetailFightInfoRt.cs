/*
 * Holds five fields (Rt, ReportId, ReportType, the SoliderFightReport string and a list of
 * HeroFightReport entries) and converts them to and from protocol buffers wire format with the
 * SilentOrbit ProtocolParser helpers. The static Deserialize overloads all lead to three readers
 * that share one field switch and differ only in where they stop: at end of stream, at a varint
 * length prefix read first, or at a length the caller passes. Serialize writes the fields in
 * field-number order. It borrows a scratch MemoryStream from the shared ProtocolParser.Stack to
 * measure each nested entry, then returns it. SerializeToBytes and SerializeLengthDelimited wrap
 * Serialize.
 */
namespace Client2server
{
    /// <summary>
    /// [Serializable] only affects .NET runtime serialization and is separate from the protobuf
    /// methods below. The constructor sets nothing, so a new instance has a null HeroFightReport
    /// list until a reader or the caller fills it.
    /// </summary>
    [global::System.Serializable]
    public class GetDetailFightInfoRt
    {
    
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int _Rt;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        long _ReportId;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int _ReportType;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        string _SoliderFightReport;
        /// <summary>
        /// Stays null after construction. Every reader replaces null with an empty list before
        /// parsing, and Serialize writes nothing for it while it is null.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        global::System.Collections.Generic.List<HeroFightReport> _HeroFightReport;

        public GetDetailFightInfoRt()
        {
        }

        public int Rt
        {
            get { return _Rt; }
            set { _Rt = value; }
        }

        public long ReportId
        {
            get { return _ReportId; }
            set { _ReportId = value; }
        }

        public int ReportType
        {
            get { return _ReportType; }
            set { _ReportType = value; }
        }

        public string SoliderFightReport
        {
            get { return _SoliderFightReport; }
            set { _SoliderFightReport = value; }
        }

        public global::System.Collections.Generic.List<HeroFightReport> HeroFightReport
        {
            get { return _HeroFightReport; }
            set { _HeroFightReport = value; }
        }

        /// <summary>
        /// Reads until the stream ends, so the stream must hold exactly this one message and
        /// nothing after it. When messages are packed one after another, use
        /// DeserializeLengthDelimited instead.
        /// </summary>
        public static GetDetailFightInfoRt Deserialize(global::System.IO.Stream stream)
        {
            var instance = new GetDetailFightInfoRt();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the body, which is the layout
        /// SerializeLengthDelimited writes.
        /// </summary>
        public static GetDetailFightInfoRt DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            var instance = new GetDetailFightInfoRt();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// The caller already knows the body size, so no prefix is read from the stream.
        /// </summary>
        public static GetDetailFightInfoRt DeserializeLength(global::System.IO.Stream stream, int length)
        {
            var instance = new GetDetailFightInfoRt();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Wraps the whole array in a MemoryStream, so every byte of the buffer is treated as part
        /// of one message.
        /// </summary>
        public static GetDetailFightInfoRt Deserialize(byte[] buffer)
        {
            var instance =  new GetDetailFightInfoRt();
            using(var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        /// <summary>
        /// Merges into an existing instance rather than replacing it. Scalar fields found in the
        /// buffer overwrite the current values, fields not found keep theirs, and HeroFightReport
        /// entries are appended after any the list already holds.
        /// </summary>
        public static GetDetailFightInfoRt Deserialize(byte[] buffer, GetDetailFightInfoRt instance)
        {
            using(var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static GetDetailFightInfoRt Deserialize(global::System.IO.Stream stream, GetDetailFightInfoRt instance)
        {
            // Created before the loop so case 42 can call Add directly. As a result, a parsed
            // instance always has a list, possibly empty.
            if(instance.HeroFightReport == null)
                instance.HeroFightReport = new global::System.Collections.Generic.List<HeroFightReport>();
            while (true)
            {
                // Each field starts with a key, (field number << 3) | wire type. One byte covers
                // field numbers 1 to 15, which is every field here, so known fields are matched on
                // that single byte.
                int keyByte = stream.ReadByte();
                switch(keyByte)
                {
                    // End of stream is checked only here, between fields, so this overload treats
                    // the end of the stream as the end of the message.
                    case -1: //end of stream
                        return instance;
                    // 8 = field 1, varint. The value is read as 64 bits and narrowed. Serialize
                    // writes -1 as (ulong)-1, a ten-byte varint of all ones, and the (int) cast
                    // keeps the low 32 bits, giving -1 back.
                    case 8:
                        instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 16 = field 2, varint; the full 64 bits fit the long, so nothing is lost.
                    case 16:
                        instance.ReportId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.ReportType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 34 = (4 << 3) | 2, field 4 with a length-delimited value read as a UTF-8
                    // string. A later occurrence replaces an earlier one.
                    case 34:
                        instance.SoliderFightReport = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    // 42 = (5 << 3) | 2. Each occurrence carries one nested entry with its own
                    // length prefix, and entries are appended in stream order.
                    case 42:
                        instance.HeroFightReport.Add(global::Client2server.HeroFightReport.DeserializeLengthDelimited(stream));
                        continue;
                    // Any other byte begins a key that may span several bytes. ReadKey finishes
                    // decoding it from the byte already consumed, and SkipKey discards the value
                    // according to its wire type, so unknown fields are ignored. Field number 0 is
                    // never valid in the format, so parsing stops with an exception.
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
                    
            }
        }
        public static GetDetailFightInfoRt DeserializeLengthDelimited(global::System.IO.Stream stream, GetDetailFightInfoRt instance)
        {
            if(instance.HeroFightReport == null)
                instance.HeroFightReport = new global::System.Collections.Generic.List<HeroFightReport>();
            // The varint length prefix comes first, and the end offset is counted from where the
            // body starts. For example, a prefix of 20 that leaves Position at 100 gives a limit
            // of 120. The stream must support Position.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // Inside a bounded message, end of stream before the limit means the data is
                // truncated, unlike in Deserialize where it marks the end of the message.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch(keyByte)
                {
                    case 8:
                        instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.ReportId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.ReportType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        instance.SoliderFightReport = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 42:
                        instance.HeroFightReport.Add(global::Client2server.HeroFightReport.DeserializeLengthDelimited(stream));
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
                    
            }
        
            // The loop exits once Position reaches or passes the limit. If the last value crossed
            // the boundary, for example ending at 123 with a limit of 120, the overrun is reported
            // here rather than accepted.
            if (stream.Position != limit)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }
        /// <summary>
        /// Behaves like DeserializeLengthDelimited, but the caller supplies the body length and no
        /// prefix is read, so the limit is the current position plus length.
        /// </summary>
        public static GetDetailFightInfoRt DeserializeLength(global::System.IO.Stream stream, int length, GetDetailFightInfoRt instance)
        {
            if(instance.HeroFightReport == null)
                instance.HeroFightReport = new global::System.Collections.Generic.List<HeroFightReport>();
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch(keyByte)
                {
                    case 8:
                        instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.ReportId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.ReportType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        instance.SoliderFightReport = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 42:
                        instance.HeroFightReport.Add(global::Client2server.HeroFightReport.DeserializeLengthDelimited(stream));
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
                    
            }
        
            if (stream.Position != limit)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }
        /// <summary>
        /// Rt, ReportId and ReportType are written on every call, even when zero. The string and
        /// the list are written only when not null.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, GetDetailFightInfoRt instance)
        {
            // Borrows a scratch stream from the parser's shared stack. It is pushed back at the
            // end so later Serialize calls can reuse it.
            var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            // The cast turns a negative value into a large unsigned number, so a negative Rt takes
            // ten bytes on the wire; the readers narrow it back.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Rt);
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ReportId);
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ReportType);
            if(instance.SoliderFightReport != null)
            {
                stream.WriteByte(34);
                // The string's UTF-8 bytes go out as a length-delimited value, the form ReadString
                // expects under key 34.
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.SoliderFightReport));
            }
            if(instance.HeroFightReport != null)
            {
                foreach(var item in instance.HeroFightReport)
                {
                    stream.WriteByte(42);
                    // Each entry is serialized separately first because its length must be written
                    // before its bytes. Clearing the scratch stream resets Length for the next
                    // entry and keeps its buffer.
                    msField.SetLength(0);
                    global::Client2server.HeroFightReport.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    // GetBuffer returns the whole internal array, which can be longer than the
                    // data, so only the first length bytes are copied. For example, a 7-byte entry
                    // goes out as 42, 7 and then those 7 bytes.
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }        

        /// <summary>
        /// ToArray copies only the written bytes, so the result is exactly the message with no
        /// prefix, and Deserialize(byte[]) reads it back.
        /// </summary>
        public static byte[] SerializeToBytes(GetDetailFightInfoRt instance)
        {
            using(var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }    
        }

        /// <summary>
        /// The whole body is built first because its size must be known before the varint prefix is
        /// written. DeserializeLengthDelimited expects exactly this layout.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, GetDetailFightInfoRt instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
    
}
