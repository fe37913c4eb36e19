/*
 * Holds two integers, RelicId and TileId, and converts them to and from protocol-buffer bytes with
 * SilentOrbit's ProtocolParser, following the same pattern as the other message classes. The
 * overloads that take no instance create one, and the byte-array overloads wrap the array in a
 * MemoryStream, before calling one of three readers. Those readers stop at end of stream, at a
 * varint length prefix, or at a caller-given length. Serialize writes both fields every time, and
 * SerializeLengthDelimited puts the encoded length before that output.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System.IO;
namespace Client2server
{
        /// <summary>
        /// The class only holds two values; all encoding and decoding is done by the static
        /// methods, which take the instance as an argument.
        /// </summary>
        [Serializable]
        public class RelicLandInfo
        {
                /// <summary>
                /// RelicId is protobuf field 13 and TileId is field 14, both as varints. This
                /// TileId uses a different field number from the TileId in BossLandInfo, which is
                /// field 100.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _RelicId;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _TileId;

                /// <summary>
                /// Both fields start at zero and stay zero when the input does not contain them.
                /// </summary>
                public RelicLandInfo()
                {
                }

                public int RelicId
                {
                        get { return _RelicId; }
                        set { _RelicId = value; }
                }

                public int TileId
                {
                        get { return _TileId; }
                        set { _TileId = value; }
                }


                /// <summary>
                /// Reads to the end of the stream, so the stream must hold this one message and
                /// nothing after it.
                /// </summary>
                public static RelicLandInfo Deserialize(Stream stream)
                {
                        RelicLandInfo instance = new RelicLandInfo();
                        Deserialize(stream, instance);
                        return instance;
                }

                /// <summary>
                /// Reads a varint length prefix first and then exactly that many bytes, as written
                /// by SerializeLengthDelimited.
                /// </summary>
                public static RelicLandInfo DeserializeLengthDelimited(Stream stream)
                {
                        RelicLandInfo instance = new RelicLandInfo();
                        DeserializeLengthDelimited(stream, instance);
                        return instance;
                }

                /// <summary>
                /// Reads exactly the given number of bytes, with no prefix read.
                /// </summary>
                public static RelicLandInfo DeserializeLength(Stream stream, int length)
                {
                        RelicLandInfo instance = new RelicLandInfo();
                        DeserializeLength(stream, length, instance);
                        return instance;
                }

                /// <summary>
                /// The MemoryStream is disposed after reading, and the whole buffer is treated as
                /// one message.
                /// </summary>
                public static RelicLandInfo Deserialize(byte[] buffer)
                {
                        RelicLandInfo instance = new RelicLandInfo();
                        using (var ms = new MemoryStream(buffer))
                                Deserialize(ms, instance);
                        return instance;
                }

                /// <summary>
                /// Merges into the given instance: only fields found in the buffer are overwritten.
                /// </summary>
                public static RelicLandInfo Deserialize(byte[] buffer, RelicLandInfo instance)
                {
                        using (var ms = new MemoryStream(buffer))
                                Deserialize(ms, instance);
                        return instance;
                }

                /// <summary>
                /// Dispatches on each key byte until ReadByte returns -1, and a repeated field
                /// overwrites the earlier value.
                /// </summary>
                public static RelicLandInfo Deserialize(Stream stream, RelicLandInfo instance)
                {
                        while (true)
                        {
                                int keyByte = stream.ReadByte();
                                if (keyByte == -1)
                                        break;
                                switch (keyByte)
                                {
                                        // 104 is field 13 with wire type 0 (13 << 3 = 104), which
                                        // fits in a single key byte.
                                        case 104:
                                                // The 64-bit varint is cast to int, which keeps only
                                                // the low 32 bits under the default unchecked
                                                // arithmetic, so negative values written by
                                                // Serialize read back unchanged.
                                                instance.RelicId = (int)ProtocolParser.ReadUInt64(stream);
                                                continue;
                                        // 112 is field 14 with wire type 0 (14 << 3 = 112).
                                        case 112:
                                                instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
                                                continue;
                                        // Other fields and other wire types are decoded fully by
                                        // ReadKey; field 0 is rejected because protocol buffers do
                                        // not allow it.
                                        default:
                                                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                                                switch(key.Field)
                                                {
                                                        case 0:
                                                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

                                                        default:
        
                                                                // Unknown fields are skipped by wire type, so a
                                                                // message with extra fields still decodes.
                                                                ProtocolParser.SkipKey(stream, key);
                                                                break;
                                                }
                                                // This break leaves the switch only, so the while
                                                // loop carries on with the next key.
                                                break;
                                }
                        }
                    
                        
                        
                        return instance;
                }
        
                public static RelicLandInfo DeserializeLengthDelimited(Stream stream, RelicLandInfo instance)
                {
                        long length = (long)ProtocolParser.ReadUInt32(stream);
                        // The prefix becomes an absolute end position; for example, prefix 4 with
                        // the stream then at position 20 gives an end of 24.
                        length += stream.Position;
                        while (stream.Position < length)
                        {
                                int keyByte = stream.ReadByte();
                                // End of stream before the declared length is reached is an error
                                // here, unlike in the unbounded reader.
                                if (keyByte == -1)
                                        throw new EndOfStreamException();
                                switch (keyByte)
                                {
                                        case 104:
                                                instance.RelicId = (int)ProtocolParser.ReadUInt64(stream);
                                                continue;
                                        case 112:
                                                instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
                                                continue;
                                        default:
                                                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                                                switch(key.Field)
                                                {
                                                        case 0:
                                                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

                                                        default:
        
                                                                ProtocolParser.SkipKey(stream, key);
                                                                break;
                                                }
                                                break;
                                }
                        }
                    
                        // A field whose value ran past the declared end leaves Position beyond it,
                        // and that is rejected.
                        if (stream.Position != length) 
                                throw new ProtocolBufferException("Read past max limit");
                        
                        return instance;
                }
        

                /// <summary>
                /// Same as the length-delimited reader, except the caller supplies the length, so
                /// no prefix is consumed.
                /// </summary>
                public static RelicLandInfo DeserializeLength(Stream stream, int length, RelicLandInfo instance)
                {
                        // The limit is absolute, so a length of 0 reads nothing and returns the
                        // instance as it is.
                        long limit = stream.Position + length;
                        while (stream.Position < limit)
                        {
                                int keyByte = stream.ReadByte();
                                if (keyByte == -1)
                                        throw new EndOfStreamException();
                                switch (keyByte)
                                {
                                        case 104:
                                                instance.RelicId = (int)ProtocolParser.ReadUInt64(stream);
                                                continue;
                                        case 112:
                                                instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
                                                continue;
                                        default:
                                                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                                                switch(key.Field)
                                                {
                                                        case 0:
                                                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");

                                                        default:
        
                                                                ProtocolParser.SkipKey(stream, key);
                                                                break;
                                                }
                                                break;
                                }
                        }
                    
                        if (stream.Position != limit) 
                                throw new ProtocolBufferException("Read past max limit");
                        
                        return instance;
                }

                /// <summary>
                /// Writes both fields, even when they are zero. For example, RelicId 5 and TileId
                /// 300 give the bytes 104, 5, 112, 172, 2, where 300 splits into the varint bytes
                /// 172 and 2.
                /// </summary>
                public static void Serialize(Stream stream, RelicLandInfo instance)
                {
                        var msField = ProtocolParser.Stack.Pop();
                        stream.WriteByte(104);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.RelicId);
                        stream.WriteByte(112);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.TileId);
                        ProtocolParser.Stack.Push(msField);

                }
                
                /// <summary>
                /// Returns the encoded bytes without any length prefix.
                /// </summary>
                public static byte[] SerializeToBytes(RelicLandInfo instance)
                {
                        using (var ms = new MemoryStream())
                        {
                                Serialize(ms, instance);
                                return ms.ToArray();
                        }
                }

                /// <summary>
                /// Encodes into a buffer first so that its length, written as a varint, can come
                /// before the bytes.
                /// </summary>
                public static void SerializeLengthDelimited(Stream stream, RelicLandInfo instance)
                {
                        byte[] buffer = SerializeToBytes(instance);
                        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
                        stream.Write(buffer, 0, buffer.Length);
                }
        }
}
