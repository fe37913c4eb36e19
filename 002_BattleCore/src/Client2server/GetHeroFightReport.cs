/*
 * Carries two lists of nested records, AtkHeros of HeroFightHeroInfo and DefHerosInOnceFight of
 * HeroInfoInOnceFight, and converts them to and from protocol buffers wire format through the
 * SilentOrbit ProtocolParser helpers. Both fields are repeated nested messages. Reading appends
 * one length-prefixed entry per key, and writing serializes each entry into a borrowed scratch
 * stream to learn its size. The three readers share the same field switch and differ only in how
 * they find the end of the message, while the Serialize family writes the layout they expect.
 */
namespace Client2server
{
    /// <summary>
    /// The constructor leaves both lists null. Every reader fills them with empty lists before
    /// parsing, and Serialize skips a null list.
    /// </summary>
    [global::System.Serializable]
    public class GetHeroFightReport
    {
    
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            global::System.Collections.Generic.List<HeroFightHeroInfo> _AtkHeros;
        /// <summary>
        /// Each element holds its own list of HeroFightHeroInfo. Defenders therefore come grouped
        /// per element, while attackers form one flat list.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            global::System.Collections.Generic.List<HeroInfoInOnceFight> _DefHerosInOnceFight;

        public GetHeroFightReport()
        {
        }

        public global::System.Collections.Generic.List<HeroFightHeroInfo> AtkHeros
        {
            get { return _AtkHeros; }
            set { _AtkHeros = value; }
        }

        public global::System.Collections.Generic.List<HeroInfoInOnceFight> DefHerosInOnceFight
        {
            get { return _DefHerosInOnceFight; }
            set { _DefHerosInOnceFight = value; }
        }

        /// <summary>
        /// Reads until the stream ends, so it suits a stream that holds this message alone.
        /// </summary>
        public static GetHeroFightReport Deserialize(global::System.IO.Stream stream)
        {
            var instance = new GetHeroFightReport();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the body, as SerializeLengthDelimited writes it.
        /// </summary>
        public static GetHeroFightReport DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            var instance = new GetHeroFightReport();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static GetHeroFightReport DeserializeLength(global::System.IO.Stream stream, int length)
        {
            var instance = new GetHeroFightReport();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static GetHeroFightReport Deserialize(byte[] buffer)
        {
            var instance =  new GetHeroFightReport();
            using(var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        /// <summary>
        /// Reuses the given instance. Entries read are added after any already in its lists, so
        /// passing a filled instance yields the combined lists.
        /// </summary>
        public static GetHeroFightReport Deserialize(byte[] buffer, GetHeroFightReport instance)
        {
            using(var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static GetHeroFightReport Deserialize(global::System.IO.Stream stream, GetHeroFightReport instance)
        {
            // Both lists are created before the loop so the cases can call Add directly. A parsed
            // instance therefore always has two lists, possibly empty.
            if(instance.AtkHeros == null)
                instance.AtkHeros = new global::System.Collections.Generic.List<HeroFightHeroInfo>();
            if(instance.DefHerosInOnceFight == null)
                instance.DefHerosInOnceFight = new global::System.Collections.Generic.List<HeroInfoInOnceFight>();
            while (true)
            {
                int keyByte = stream.ReadByte();
                switch(keyByte)
                {
                    case -1: //end of stream
                        return instance;
                    // 10 = (1 << 3) | 2, field 1 with a length-delimited value. Each occurrence
                    // carries one attacker entry.
                    case 10:
                        instance.AtkHeros.Add(HeroFightHeroInfo.DeserializeLengthDelimited(stream));
                        continue;
                    // 18 = (2 << 3) | 2, field 2. Attacker and defender keys may interleave, and
                    // each list keeps its own arrival order.
                    case 18:
                        instance.DefHerosInOnceFight.Add(HeroInfoInOnceFight.DeserializeLengthDelimited(stream));
                        continue;
                    // Any other byte starts a possibly multi-byte key. ReadKey completes it and
                    // SkipKey discards its value, so unknown fields are ignored, but field number
                    // 0 stops parsing.
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
                    
            }
        }
        public static GetHeroFightReport DeserializeLengthDelimited(global::System.IO.Stream stream, GetHeroFightReport instance)
        {
            if(instance.AtkHeros == null)
                instance.AtkHeros = new global::System.Collections.Generic.List<HeroFightHeroInfo>();
            if(instance.DefHerosInOnceFight == null)
                instance.DefHerosInOnceFight = new global::System.Collections.Generic.List<HeroInfoInOnceFight>();
            // The limit is the varint prefix plus the position just after it. For example, a
            // prefix of 12 read leaving Position at 40 gives a limit of 52.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // End of stream before the limit means the body is shorter than its prefix
                // claimed.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch(keyByte)
                {
                    case 10:
                        instance.AtkHeros.Add(HeroFightHeroInfo.DeserializeLengthDelimited(stream));
                        continue;
                    case 18:
                        instance.DefHerosInOnceFight.Add(HeroInfoInOnceFight.DeserializeLengthDelimited(stream));
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
                    
            }
        
            // A nested entry that ran past the limit leaves Position beyond it, and that overrun
            // is rejected here.
            if (stream.Position != limit)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }
        /// <summary>
        /// The caller gives the body length, so no prefix is read and the limit is the current
        /// position plus length.
        /// </summary>
        public static GetHeroFightReport DeserializeLength(global::System.IO.Stream stream, int length, GetHeroFightReport instance)
        {
            if(instance.AtkHeros == null)
                instance.AtkHeros = new global::System.Collections.Generic.List<HeroFightHeroInfo>();
            if(instance.DefHerosInOnceFight == null)
                instance.DefHerosInOnceFight = new global::System.Collections.Generic.List<HeroInfoInOnceFight>();
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch(keyByte)
                {
                    case 10:
                        instance.AtkHeros.Add(HeroFightHeroInfo.DeserializeLengthDelimited(stream));
                        continue;
                    case 18:
                        instance.DefHerosInOnceFight.Add(HeroInfoInOnceFight.DeserializeLengthDelimited(stream));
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
        /// Writes all attackers first and then all defenders. An empty or null list contributes no
        /// bytes, and the reader sees an empty list either way.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, GetHeroFightReport instance)
        {
            // Borrowed from the shared stack and pushed back at the end so later calls reuse the
            // same buffer.
            var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            if(instance.AtkHeros != null)
            {
                foreach(var item in instance.AtkHeros)
                {
                    stream.WriteByte(10);
                    // Cleared before every entry because the scratch stream is shared across all
                    // entries of both lists.
                    msField.SetLength(0);
                    HeroFightHeroInfo.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    // Only the first length bytes of the internal buffer hold this entry. For
                    // example, a 5-byte attacker entry is written as 10, 5 and then the 5 bytes.
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }
            if(instance.DefHerosInOnceFight != null)
            {
                foreach(var item in instance.DefHerosInOnceFight)
                {
                    stream.WriteByte(18);
                    msField.SetLength(0);
                    HeroInfoInOnceFight.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    // Same layout under key 18: key byte, varint size, body.
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }        

        /// <summary>
        /// ToArray yields exactly the written bytes, with no length prefix.
        /// </summary>
        public static byte[] SerializeToBytes(GetHeroFightReport instance)
        {
            using(var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }    
        }

        /// <summary>
        /// The body is built first so its size can be written as a varint before it, matching
        /// DeserializeLengthDelimited.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, GetHeroFightReport instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
    
}
