/*
 * Converts two report records to and from the protocol buffers wire format through SilentOrbit's
 * ProtocolParser: one record holds an experience amount and a string, the other holds eight
 * integer hero values. Each class decodes in three ways: read to the end of the stream, read a
 * varint length prefix and stop there, or stop after a byte count the caller gives. The byte-array
 * and parameterless overloads create an instance or wrap a MemoryStream, then delegate to the
 * stream versions. For encoding, Serialize writes the fields, SerializeToBytes collects them in
 * memory, and SerializeLengthDelimited adds the length prefix that DeserializeLengthDelimited
 * expects. Serialize borrows an entry from the shared ProtocolParser.Stack and pushes it back
 * before it returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;
namespace Client2server
{
    /// <summary>
    /// Holds two fields: field 1 is an integer sent as a varint, and field 2 is a string sent as
    /// length-delimited UTF-8 bytes. A freshly built instance has KingExp 0 and ResVo null until
    /// decoding or a setter fills them.
    /// </summary>
    [global::System.Serializable]
    public class RewardInfoForReport
    {
        
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _KingExp;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ResVo;
        public RewardInfoForReport() {}
        public int KingExp
        {
            get { return this._KingExp; }
            set { this._KingExp = value;  }
        }
        public string ResVo
        {
            get { return this._ResVo; }
            set { this._ResVo = value;  }
        }
        /// <summary>
        /// Treats everything left in the stream as one message, so the stream must end exactly
        /// where this record ends.
        /// </summary>
        public static RewardInfoForReport Deserialize(Stream stream)
        {
            RewardInfoForReport instance = new RewardInfoForReport();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the fields, as written by SerializeLengthDelimited.
        /// </summary>
        public static RewardInfoForReport DeserializeLengthDelimited(Stream stream)
        {
            RewardInfoForReport instance = new RewardInfoForReport();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        /// <summary>
        /// The caller supplies the byte count, so no prefix is read from the stream.
        /// </summary>
        public static RewardInfoForReport DeserializeLength(Stream stream, int length)
        {
            RewardInfoForReport instance = new RewardInfoForReport();
            DeserializeLength(stream, length, instance);
            return instance;
        }
        
        public static RewardInfoForReport Deserialize(byte[] buffer)
        {
            RewardInfoForReport instance = new RewardInfoForReport();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// Decodes into an existing instance, so fields missing from the buffer keep their earlier
        /// values; fields present overwrite them.
        /// </summary>
        public static RewardInfoForReport Deserialize(byte[] buffer, RewardInfoForReport instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// Reads one tag byte at a time until ReadByte reports end of stream, and dispatches on the
        /// whole byte, which is (field number &lt;&lt; 3) | wire type. A field that repeats simply
        /// overwrites the earlier value, so the last occurrence wins.
        /// </summary>
        public static RewardInfoForReport Deserialize(Stream stream, RewardInfoForReport instance)
        {
            while (true)
            {
                int i = stream.ReadByte();
                // Reaching the end of the stream here is the normal exit, because this overload
                // has no length limit.
                if (i == -1)
                    break;
                switch (i)
                {
                    
                    // Tag 8 is field 1 with wire type 0 (varint). The cast keeps the low 32 bits,
                    // so -1, written as the ten-byte varint 0xFFFFFFFFFFFFFFFF, reads back as -1.
                    case 8:
                        instance.KingExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    // Tag 18 is (2 << 3) | 2: field 2 with wire type 2, a varint length followed
                    // by UTF-8 bytes.
                    case 18:
                        instance.ResVo = ProtocolParser.ReadString(stream);
                        continue;
                    // Any other byte may be the first byte of a multi-byte key or an unknown
                    // field, so ReadKey finishes decoding the key and SkipKey jumps over its
                    // payload according to the wire type.
                    default:
                         Key key = ProtocolParser.ReadKey((byte)i, stream);
                         // Field number 0 is never valid in the wire format, so meeting it means
                         // the reader has lost its place in the bytes.
                         if (key.Field == 0)
                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                         ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }
            return instance;
        }
        
        /// <summary>
        /// Same field dispatch as the unbounded overload, but it stops at a byte boundary taken
        /// from the stream, so several records can sit back to back in one stream. It relies on
        /// stream.Position, so the stream must report its position.
        /// </summary>
        public static RewardInfoForReport DeserializeLengthDelimited(Stream stream, RewardInfoForReport instance)
        {
            // The prefix counts only the bytes that follow it. For example, prefix 5 read from
            // position 0 leaves Position at 1, so limit becomes 6.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while(stream.Position < limit)
            {
                int i = stream.ReadByte();
                // Here, unlike the unbounded overload, running out of data before the limit is an
                // error, because the prefix promised more bytes.
                if (i == -1)
                    throw new EndOfStreamException();
                switch (i)
                {
                    
                    case 8:
                        instance.KingExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.ResVo = ProtocolParser.ReadString(stream);
                        continue;
                    default:
                         Key key = ProtocolParser.ReadKey((byte)i, stream);
                         if (key.Field == 0)
                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                         ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }

            // Position can pass the limit when the last field's value runs across the boundary.
            // That is reported as an error instead of accepting bytes that belong to the next
            // record.
            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Works like DeserializeLengthDelimited, except the limit is the current Position plus the
        /// given length. With Position 10 and length 4, it reads bytes 10 to 13 and stops at 14.
        /// </summary>
        public static RewardInfoForReport DeserializeLength(Stream stream, int length, RewardInfoForReport instance)
        {
            long limit = stream.Position + length;
            while(stream.Position < limit)
            {
                int i = stream.ReadByte();
                if (i == -1)
                    throw new EndOfStreamException();
                switch (i)
                {
                    
                    case 8:
                        instance.KingExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.ResVo = ProtocolParser.ReadString(stream);
                        continue;
                    default:
                         Key key = ProtocolParser.ReadKey((byte)i, stream);
                         if (key.Field == 0)
                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                         ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }

            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Writes both fields every time, including a KingExp of 0, in field-number order: tag 8
        /// and its varint, then tag 18 and the string.
        /// </summary>
        public static void Serialize(Stream stream, RewardInfoForReport instance)
        {
            // Takes an entry from the shared stack and returns it at the end, so this Pop and the
            // Push below must stay paired.
            var msField = ProtocolParser.Stack.Pop();
            
            stream.WriteByte(8);
            // A negative KingExp is sign-extended to 64 bits, which always takes ten varint bytes.
            // The int cast in the decoders turns it back into the same negative number.
            ProtocolParser.WriteUInt64(stream, (ulong)instance.KingExp);
            // The check runs after KingExp is already in the stream, so a caller's stream holds
            // those bytes when this exception is thrown.
            if (instance.ResVo == null)
                throw new ArgumentNullException("ResVo", "Required by proto specification.");
            
            stream.WriteByte(18);
            // WriteBytes writes the UTF-8 byte count as a varint before the bytes, matching what
            // ReadString expects for tag 18.
            ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.ResVo));
            ProtocolParser.Stack.Push(msField);
        }
        /// <summary>
        /// Collects the Serialize output in a fresh MemoryStream and returns only the bytes
        /// written. An exception from Serialize passes straight through.
        /// </summary>
        public static byte[] SerializeToBytes(RewardInfoForReport instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        /// <summary>
        /// Serializes to an array first so the exact length is known before anything reaches the
        /// target stream; the varint length is then written ahead of the bytes.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, RewardInfoForReport instance)
        {
            var data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint) data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
namespace Client2server
{
    /// <summary>
    /// Holds eight integer fields, numbered 1 to 8, all sent as varints; the decode and encode
    /// methods follow the same pattern as RewardInfoForReport. Any field that decoding does not see
    /// stays 0 on a new instance.
    /// </summary>
    [global::System.Serializable]
    public class HeroInfoForReport
    {
        
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ProtoId;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Lv;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _StarLv;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Grade;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IsLarid;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _CurExp;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _AddExp;
        [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ExpOverFlow;
        public HeroInfoForReport() {}
        public int ProtoId
        {
            get { return this._ProtoId; }
            set { this._ProtoId = value;  }
        }
        public int Lv
        {
            get { return this._Lv; }
            set { this._Lv = value;  }
        }
        public int StarLv
        {
            get { return this._StarLv; }
            set { this._StarLv = value;  }
        }
        public int Grade
        {
            get { return this._Grade; }
            set { this._Grade = value;  }
        }
        public int IsLarid
        {
            get { return this._IsLarid; }
            set { this._IsLarid = value;  }
        }
        public int CurExp
        {
            get { return this._CurExp; }
            set { this._CurExp = value;  }
        }
        public int AddExp
        {
            get { return this._AddExp; }
            set { this._AddExp = value;  }
        }
        public int ExpOverFlow
        {
            get { return this._ExpOverFlow; }
            set { this._ExpOverFlow = value;  }
        }
        public static HeroInfoForReport Deserialize(Stream stream)
        {
            HeroInfoForReport instance = new HeroInfoForReport();
            Deserialize(stream, instance);
            return instance;
        }

        public static HeroInfoForReport DeserializeLengthDelimited(Stream stream)
        {
            HeroInfoForReport instance = new HeroInfoForReport();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static HeroInfoForReport DeserializeLength(Stream stream, int length)
        {
            HeroInfoForReport instance = new HeroInfoForReport();
            DeserializeLength(stream, length, instance);
            return instance;
        }
        
        public static HeroInfoForReport Deserialize(byte[] buffer)
        {
            HeroInfoForReport instance = new HeroInfoForReport();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// Fills the given instance, so any of the eight fields missing from the buffer keep the
        /// values the instance already had.
        /// </summary>
        public static HeroInfoForReport Deserialize(byte[] buffer, HeroInfoForReport instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        
        /// <summary>
        /// Reads tag bytes until end of stream. Because every field number is below 16, each key
        /// fits in a single byte: (field &lt;&lt; 3) | 0.
        /// </summary>
        public static HeroInfoForReport Deserialize(Stream stream, HeroInfoForReport instance)
        {
            while (true)
            {
                int i = stream.ReadByte();
                if (i == -1)
                    break;
                switch (i)
                {
                    
                    // Tags 8, 16, 24 and so on up to 64 are fields 1 through 8, each with wire
                    // type 0, so every case reads a varint and keeps its low 32 bits.
                    case 8:
                        instance.ProtoId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Lv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.StarLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Grade = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.IsLarid = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.CurExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.AddExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 64:
                        instance.ExpOverFlow = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    // Any tag not listed, such as a field added later or a key longer than one
                    // byte, is decoded in full and its payload skipped.
                    default:
                         Key key = ProtocolParser.ReadKey((byte)i, stream);
                         if (key.Field == 0)
                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                         ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }
            return instance;
        }
        
        /// <summary>
        /// Reads the varint length prefix, adds the current Position to get the end boundary, and
        /// decodes fields until it is reached. Ending short of the boundary throws
        /// EndOfStreamException, and overshooting it throws ProtocolBufferException.
        /// </summary>
        public static HeroInfoForReport DeserializeLengthDelimited(Stream stream, HeroInfoForReport instance)
        {
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while(stream.Position < limit)
            {
                int i = stream.ReadByte();
                if (i == -1)
                    throw new EndOfStreamException();
                switch (i)
                {
                    
                    case 8:
                        instance.ProtoId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Lv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.StarLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Grade = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.IsLarid = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.CurExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.AddExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 64:
                        instance.ExpOverFlow = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                         Key key = ProtocolParser.ReadKey((byte)i, stream);
                         if (key.Field == 0)
                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                         ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }

            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Uses a boundary the caller gives instead of a prefix: limit is Position plus length, and
        /// the same checks against the boundary apply.
        /// </summary>
        public static HeroInfoForReport DeserializeLength(Stream stream, int length, HeroInfoForReport instance)
        {
            long limit = stream.Position + length;
            while(stream.Position < limit)
            {
                int i = stream.ReadByte();
                if (i == -1)
                    throw new EndOfStreamException();
                switch (i)
                {
                    
                    case 8:
                        instance.ProtoId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Lv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.StarLv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Grade = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.IsLarid = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.CurExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.AddExp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 64:
                        instance.ExpOverFlow = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                         Key key = ProtocolParser.ReadKey((byte)i, stream);
                         if (key.Field == 0)
                                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                         ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }

            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Writes all eight fields in field order, including zeros, so a record is never shorter
        /// than sixteen bytes (eight one-byte tags plus at least one varint byte each).
        /// </summary>
        public static void Serialize(Stream stream, HeroInfoForReport instance)
        {
            // Balances with the Push at the end, which returns the borrowed entry to the shared
            // stack.
            var msField = ProtocolParser.Stack.Pop();
            
            stream.WriteByte(8);
            // Each (ulong) cast sign-extends, so a negative value takes ten varint bytes, while a
            // value from 0 to 127 takes one.
            ProtocolParser.WriteUInt64(stream, (ulong)instance.ProtoId);
            
            stream.WriteByte(16);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Lv);
            
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.StarLv);
            
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Grade);
            
            stream.WriteByte(40);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.IsLarid);
            
            stream.WriteByte(48);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.CurExp);
            
            stream.WriteByte(56);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.AddExp);
            
            stream.WriteByte(64);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.ExpOverFlow);
            ProtocolParser.Stack.Push(msField);
        }
        /// <summary>
        /// Returns only the bytes written, as a new array, from a MemoryStream that is disposed
        /// when the method ends.
        /// </summary>
        public static byte[] SerializeToBytes(HeroInfoForReport instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        /// <summary>
        /// Writes the record's byte count as a varint and then the bytes, which is the layout
        /// DeserializeLengthDelimited reads back.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, HeroInfoForReport instance)
        {
            var data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint) data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
