/*
 * Wraps a single repeated field, a list of HeroFightHeroInfo entries, and converts it to and from
 * protocol buffers wire format with the SilentOrbit ProtocolParser helpers; GetHeroFightReport
 * keeps a list of these for its defender side. Each entry travels under key 10 with its own length
 * prefix. Reading appends one entry per key, and writing serializes each entry into a scratch
 * stream borrowed from the shared ProtocolParser.Stack to learn its size first.
 */
namespace Client2server
{
    [global::System.Serializable]
    public class HeroInfoInOnceFight
    {
    
        /// <summary>
        /// Null after construction. The readers set it to an empty list first, and Serialize writes
        /// nothing for a null list.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        global::System.Collections.Generic.List<HeroFightHeroInfo> _Heros;

        public HeroInfoInOnceFight()
        {
        }

        public global::System.Collections.Generic.List<HeroFightHeroInfo> Heros
        {
            get { return _Heros; }
            set { _Heros = value; }
        }

        /// <summary>
        /// Reads until the stream ends, so the stream must contain only this message.
        /// </summary>
        public static HeroInfoInOnceFight Deserialize(global::System.IO.Stream stream)
        {
            var instance = new HeroInfoInOnceFight();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Reads a varint length first and stops at that many bytes, the layout this class's
        /// SerializeLengthDelimited produces.
        /// </summary>
        public static HeroInfoInOnceFight DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            var instance = new HeroInfoInOnceFight();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static HeroInfoInOnceFight DeserializeLength(global::System.IO.Stream stream, int length)
        {
            var instance = new HeroInfoInOnceFight();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static HeroInfoInOnceFight Deserialize(byte[] buffer)
        {
            var instance =  new HeroInfoInOnceFight();
            using(var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        /// <summary>
        /// Keeps the given instance, so entries from the buffer are appended after any already in
        /// Heros.
        /// </summary>
        public static HeroInfoInOnceFight Deserialize(byte[] buffer, HeroInfoInOnceFight instance)
        {
            using(var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static HeroInfoInOnceFight Deserialize(global::System.IO.Stream stream, HeroInfoInOnceFight instance)
        {
            // Created before the loop so case 10 can call Add directly. A parsed instance never
            // has a null list.
            if(instance.Heros == null)
                instance.Heros = new global::System.Collections.Generic.List<HeroFightHeroInfo>();
            while (true)
            {
                int keyByte = stream.ReadByte();
                switch(keyByte)
                {
                    case -1: //end of stream
                        return instance;
                    // 10 = (1 << 3) | 2, field 1 with a length-delimited value. Each occurrence is
                    // one entry, appended in stream order.
                    case 10:
                        instance.Heros.Add(HeroFightHeroInfo.DeserializeLengthDelimited(stream));
                        continue;
                    // Other bytes start a key that ReadKey decodes and SkipKey passes over, so
                    // unknown fields are ignored. Field number 0 is rejected as invalid in the
                    // format.
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
                    
            }
        }
        public static HeroInfoInOnceFight DeserializeLengthDelimited(global::System.IO.Stream stream, HeroInfoInOnceFight instance)
        {
            if(instance.Heros == null)
                instance.Heros = new global::System.Collections.Generic.List<HeroFightHeroInfo>();
            // The end offset is the varint prefix plus the position after it. For example, a
            // prefix of 30 read leaving Position at 8 gives a limit of 38, and the loop reads
            // entries until Position reaches 38.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // Running out of data before the limit means the message was cut short.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch(keyByte)
                {
                    case 10:
                        instance.Heros.Add(HeroFightHeroInfo.DeserializeLengthDelimited(stream));
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
                    
             }
         
             // Catches a last entry whose bytes crossed the limit, which the loop condition alone
             // would let through.
             if (stream.Position != limit)
                 throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
             return instance;
         }
         /// <summary>
         /// The caller supplies the body length, so no prefix is read.
         /// </summary>
         public static HeroInfoInOnceFight DeserializeLength(global::System.IO.Stream stream, int length, HeroInfoInOnceFight instance)
         {
             if(instance.Heros == null)
                 instance.Heros = new global::System.Collections.Generic.List<HeroFightHeroInfo>();
             long limit = stream.Position + length;
             while (stream.Position < limit)
             {
                 int keyByte = stream.ReadByte();
                 if (keyByte == -1)
                     throw new global::System.IO.EndOfStreamException();
                 switch(keyByte)
                 {
                     case 10:
                         instance.Heros.Add(HeroFightHeroInfo.DeserializeLengthDelimited(stream));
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
         public static void Serialize(global::System.IO.Stream stream, HeroInfoInOnceFight instance)
         {
             // Borrowed from the parser's shared stack and returned at the end so the next
             // Serialize call can reuse it.
             var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
             if(instance.Heros != null)
             {
                 foreach(var item in instance.Heros)
                 {
                     stream.WriteByte(10);
                     // Reset before each entry so the measured length covers only that entry.
                     msField.SetLength(0);
                     HeroFightHeroInfo.Serialize(msField, item);
                     uint length = (uint)msField.Length;
                     global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                     // GetBuffer can be longer than the data, so only length bytes are copied. For
                     // example, a 9-byte entry is written as 10, 9 and then the 9 bytes.
                     stream.Write(msField.GetBuffer(), 0, (int)length);
                 }
             }
             global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
         }        
 
         /// <summary>
         /// ToArray returns only the written bytes, which Deserialize(byte[]) can read back.
         /// </summary>
         public static byte[] SerializeToBytes(HeroInfoInOnceFight instance)
         {
             using(var ms = new global::System.IO.MemoryStream())
             {
                 Serialize(ms, instance);
                 return ms.ToArray();
             }    
         }
 
         /// <summary>
         /// The body is built in full first because its size has to precede it as a varint, the
         /// layout DeserializeLengthDelimited reads.
         /// </summary>
         public static void SerializeLengthDelimited(global::System.IO.Stream stream, HeroInfoInOnceFight instance)
         {
             byte[] buffer = SerializeToBytes(instance);
             global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
             stream.Write(buffer, 0, buffer.Length);
         }
     }
     
 }
