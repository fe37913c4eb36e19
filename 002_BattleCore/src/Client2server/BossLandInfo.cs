/*
 * Stores twelve values (ids, hit points, two times, player and alliance data, a count and a tile
 * id) and converts them to and from protocol-buffer bytes through SilentOrbit's ProtocolParser.
 * The convenience overloads either create a new instance or wrap a byte array in a MemoryStream,
 * then call one of three readers. The readers differ only in where they stop: at end of stream, at
 * a varint length prefix read first, or at a length the caller gives. Writing runs the other way:
 * Serialize emits the fields in field-number order, SerializeToBytes captures that in a buffer,
 * and SerializeLengthDelimited puts the buffer's length in front. Bytes written with
 * SerializeLengthDelimited must be read with DeserializeLengthDelimited, because only that reader
 * expects the prefix.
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
        /// [Serializable] only allows .NET runtime serialization; the protobuf methods below are
        /// static and take the instance as an argument, so the class itself holds nothing but the
        /// twelve values.
        /// </summary>
        [Serializable]
        public class BossLandInfo
        {
                /// <summary>
                /// The backing fields map to protobuf field numbers in declaration order: BossId is
                /// 1 and so on up to HelpMemberCount at 11, and TileId is 100. The three strings
                /// use wire type 2 (length-delimited) and all the others are varints.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _BossId;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _BossHp;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _DisappearTime;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _UnlockTime;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private long _PlayerId;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private string _PlayerName;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _PhotoId;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private long _AllianceId;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private string _AllianceName;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private string _AllianceShortName;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _HelpMemberCount;
                /// <summary>
                /// Field 100 needs a two-byte key, so it never matches the single-byte fast path in
                /// the readers and is handled in their ReadKey branch instead.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                private int _TileId;

                /// <summary>
                /// Fields start at zero or null, and any field missing from the input keeps that
                /// default after a read into a fresh instance.
                /// </summary>
                public BossLandInfo()
                {
                }

                public int BossId
                {
                        get { return _BossId; }
                        set { _BossId = value; }
                }

                public int BossHp
                {
                        get { return _BossHp; }
                        set { _BossHp = value; }
                }

                public int DisappearTime
                {
                        get { return _DisappearTime; }
                        set { _DisappearTime = value; }
                }

                public int UnlockTime
                {
                        get { return _UnlockTime; }
                        set { _UnlockTime = value; }
                }

                public long PlayerId
                {
                        get { return _PlayerId; }
                        set { _PlayerId = value; }
                }

                public string PlayerName
                {
                        get { return _PlayerName; }
                        set { _PlayerName = value; }
                }

                public int PhotoId
                {
                        get { return _PhotoId; }
                        set { _PhotoId = value; }
                }

                public long AllianceId
                {
                        get { return _AllianceId; }
                        set { _AllianceId = value; }
                }

                public string AllianceName
                {
                        get { return _AllianceName; }
                        set { _AllianceName = value; }
                }

                public string AllianceShortName
                {
                        get { return _AllianceShortName; }
                        set { _AllianceShortName = value; }
                }

                public int HelpMemberCount
                {
                        get { return _HelpMemberCount; }
                        set { _HelpMemberCount = value; }
                }

                public int TileId
                {
                        get { return _TileId; }
                        set { _TileId = value; }
                }


                /// <summary>
                /// Reads until the stream returns end of data, so it consumes everything left in
                /// the stream; it suits a stream that holds exactly one message.
                /// </summary>
                public static BossLandInfo Deserialize(Stream stream)
                {
                        BossLandInfo instance = new BossLandInfo();
                        Deserialize(stream, instance);
                        return instance;
                }

                /// <summary>
                /// Expects a varint length prefix before the message body, which is the form
                /// SerializeLengthDelimited writes.
                /// </summary>
                public static BossLandInfo DeserializeLengthDelimited(Stream stream)
                {
                        BossLandInfo instance = new BossLandInfo();
                        DeserializeLengthDelimited(stream, instance);
                        return instance;
                }

                /// <summary>
                /// The caller supplies the byte count, and no prefix is read from the stream.
                /// </summary>
                public static BossLandInfo DeserializeLength(Stream stream, int length)
                {
                        BossLandInfo instance = new BossLandInfo();
                        DeserializeLength(stream, length, instance);
                        return instance;
                }

                /// <summary>
                /// The MemoryStream is disposed once reading ends, and the buffer must contain only
                /// this message because reading runs to its end.
                /// </summary>
                public static BossLandInfo Deserialize(byte[] buffer)
                {
                        BossLandInfo instance = new BossLandInfo();
                        using (var ms = new MemoryStream(buffer))
                                Deserialize(ms, instance);
                        return instance;
                }

                /// <summary>
                /// Merges into an existing instance: fields present in the buffer overwrite, and
                /// the rest keep their current values.
                /// </summary>
                public static BossLandInfo Deserialize(byte[] buffer, BossLandInfo instance)
                {
                        using (var ms = new MemoryStream(buffer))
                                Deserialize(ms, instance);
                        return instance;
                }

                /// <summary>
                /// Reads one key at a time, dispatches on it, and stops only when ReadByte returns
                /// -1. If a field number appears more than once, the last value wins, because each
                /// case simply assigns.
                /// </summary>
                public static BossLandInfo Deserialize(Stream stream, BossLandInfo instance)
                {
                        while (true)
                        {
                                // In the encoding, a key is (field << 3) | wireType, written as a
                                // varint; any key below 128 fits in this one byte.
                                int keyByte = stream.ReadByte();
                                if (keyByte == -1) break;

                                // Fast path for the single-byte keys: for example, 8 is field 1 as
                                // a varint, and 50 is field 6 (6 << 3 = 48) with wire type 2, a
                                // length-prefixed string.
                                switch (keyByte) {
                                        // The varint is read as 64 bits and cast down to int. With
                                        // the default unchecked arithmetic only the low 32 bits
                                        // are kept, so a -1 written as ten 0xFF-style bytes reads
                                        // back as -1.
                                        case 8: instance.BossId = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 16: instance.BossHp = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 24: instance.DisappearTime = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 32: instance.UnlockTime = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 40: instance.PlayerId = unchecked((long)ProtocolParser.ReadUInt64(stream)); continue;
                                        // ReadString reads a varint byte length followed by that
                                        // many bytes, and the case pairs it with the wire-type-2
                                        // key that Serialize writes for PlayerName.
                                        case 50: instance.PlayerName = ProtocolParser.ReadString(stream); continue;
                                        case 56: instance.PhotoId = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 64: instance.AllianceId = unchecked((long)ProtocolParser.ReadUInt64(stream)); continue;
                                        case 74: instance.AllianceName = ProtocolParser.ReadString(stream); continue;
                                        case 82: instance.AllianceShortName = ProtocolParser.ReadString(stream); continue;
                                        case 88: instance.HelpMemberCount = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        // Anything that is not an exact fast-path byte arrives
                                        // here. That covers multi-byte keys (any byte of 128 or
                                        // more) and known fields sent with a different wire type.
                                        // ReadKey joins the first byte with the rest of the
                                        // varint.
                                        default:
                                                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                                                switch(key.Field) {
                                                        // Field number 0 is not allowed in protocol buffers,
                                                        // so finding it means the reader is out of step with
                                                        // the data.
                                                        case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                                                        // Field 100 encodes as key 800: its low seven bits
                                                        // give 32 | 128 = 160 and the remaining bits give 6,
                                                        // so the bytes are 160, 6. TileId is set only when
                                                        // the wire type is varint.
                                                        case 100:
                                                                if(key.WireType == Wire.Varint)
                                                                        instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
                                                                continue;
                                                        default:
                                                                // Unknown fields are skipped according to their wire
                                                                // type, so data carrying extra fields still decodes.
                                                                ProtocolParser.SkipKey(stream, key);
                                                                break;
                                                }
                                                // These breaks leave the switch statements only, not
                                                // the while loop, so reading goes on with the next
                                                // key.
                                                break;
                                }
                        }
                    
                        
                        
                        // Returns the same object it was given, so the call can be chained or used
                        // with a preallocated instance.
                        return instance;
                }
        
                /// <summary>
                /// For example, a prefix of 5 read so that the stream then stands at position 11
                /// gives an end of 16, and the loop reads keys while the position is below 16.
                /// </summary>
                public static BossLandInfo DeserializeLengthDelimited(Stream stream, BossLandInfo instance)
                {
                        long length = (long)ProtocolParser.ReadUInt32(stream);
                        // The prefix is turned into an absolute end position, which needs a stream
                        // whose Position can be read.
                        length += stream.Position;
                        while (stream.Position < length)
                        {
                                int keyByte = stream.ReadByte();
                                // Unlike the unbounded reader, reaching end of stream before the
                                // declared length counts as an error.
                                if (keyByte == -1)
                                        throw new EndOfStreamException();
                                switch (keyByte) {
                                        case 8: instance.BossId = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 16: instance.BossHp = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 24: instance.DisappearTime = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 32: instance.UnlockTime = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 40: instance.PlayerId = unchecked((long)ProtocolParser.ReadUInt64(stream)); continue;
                                        case 50: instance.PlayerName = ProtocolParser.ReadString(stream); continue;
                                        case 56: instance.PhotoId = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 64: instance.AllianceId = unchecked((long)ProtocolParser.ReadUInt64(stream)); continue;
                                        case 74: instance.AllianceName = ProtocolParser.ReadString(stream); continue;
                                        case 82: instance.AllianceShortName = ProtocolParser.ReadString(stream); continue;
                                        case 88: instance.HelpMemberCount = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        default:
                                                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                                                switch(key.Field) {
                                                        case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                                                        case 100:
                                                                if(key.WireType == Wire.Varint)
                                                                        instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
                                                                continue;
                                                        default:
                                                                ProtocolParser.SkipKey(stream, key);
                                                                break;
                                                }
                                                break;
                                }
                        }
                    
                        // The position can exceed the end when the last field's value runs past
                        // the declared length; landing exactly on the end is the only accepted
                        // result.
                        if (stream.Position != length) 
                                throw new ProtocolBufferException("Read past max limit");
                        
                        return instance;
                }
        

                /// <summary>
                /// Same loop and checks as DeserializeLengthDelimited, but the length comes from
                /// the caller. This lets an outer reader that has already parsed a length hand over
                /// the body.
                /// </summary>
                public static BossLandInfo DeserializeLength(Stream stream, int length, BossLandInfo instance)
                {
                        // A length of 0 gives a limit equal to the current position, so nothing is
                        // read and the instance is returned unchanged.
                        long limit = stream.Position + length;
                        while (stream.Position < limit)
                        {
                                int keyByte = stream.ReadByte();
                                if (keyByte == -1)
                                        throw new EndOfStreamException();
                                switch (keyByte) {
                                        case 8: instance.BossId = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 16: instance.BossHp = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 24: instance.DisappearTime = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 32: instance.UnlockTime = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 40: instance.PlayerId = unchecked((long)ProtocolParser.ReadUInt64(stream)); continue;
                                        case 50: instance.PlayerName = ProtocolParser.ReadString(stream); continue;
                                        case 56: instance.PhotoId = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        case 64: instance.AllianceId = unchecked((long)ProtocolParser.ReadUInt64(stream)); continue;
                                        case 74: instance.AllianceName = ProtocolParser.ReadString(stream); continue;
                                        case 82: instance.AllianceShortName = ProtocolParser.ReadString(stream); continue;
                                        case 88: instance.HelpMemberCount = (int)ProtocolParser.ReadUInt64(stream); continue;
                                        default:
                                                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                                                switch(key.Field) {
                                                        case 0: throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                                                        case 100:
                                                                if(key.WireType == Wire.Varint)
                                                                        instance.TileId = (int)ProtocolParser.ReadUInt64(stream);
                                                                continue;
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
                /// Writes the fields in ascending field-number order. Every numeric field is
                /// written even when it is zero, and the strings are written only when they are
                /// non-null.
                /// </summary>
                public static void Serialize(Stream stream, BossLandInfo instance)
                {
                        var msField = ProtocolParser.Stack.Pop();
                        stream.WriteByte(8);
                        // A negative int is sign-extended by the cast to ulong, so it takes the
                        // full ten-byte varint; DisappearTime = -1, for example, costs 11 bytes
                        // with its key.
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.BossId);
                        stream.WriteByte(16);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.BossHp);
                        stream.WriteByte(24);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.DisappearTime);
                        stream.WriteByte(32);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.UnlockTime);
                        stream.WriteByte(40);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
                        if (instance.PlayerName != null)
                        {
                                stream.WriteByte(50);
                                // The string is written as its UTF-8 byte count followed by the
                                // bytes, which is what ReadString expects under key 50.
                                ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
                        }
                        stream.WriteByte(56);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.PhotoId);
                        stream.WriteByte(64);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
                        if (instance.AllianceName != null)
                        {
                                stream.WriteByte(74);
                                ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AllianceName));
                        }
                        if (instance.AllianceShortName != null)
                        {
                                stream.WriteByte(82);
                                ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AllianceShortName));
                        }
                        // 88 is field 11 as a varint (11 << 3 = 88), the last single-byte key this
                        // class uses.
                        stream.WriteByte(88);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.HelpMemberCount);

                        // These two bytes are the varint of key 800, field 100 as a varint, which
                        // the readers pick up in their ReadKey branch.
                        stream.WriteByte(160);
                        stream.WriteByte(6);
                        ProtocolParser.WriteUInt64(stream, (ulong)instance.TileId);
                        ProtocolParser.Stack.Push(msField);

                }
                
                /// <summary>
                /// Serializes into a fresh MemoryStream and returns a copy of its contents; the
                /// result has no length prefix.
                /// </summary>
                public static byte[] SerializeToBytes(BossLandInfo instance)
                {
                        using (var ms = new MemoryStream())
                        {
                                Serialize(ms, instance);
                                return ms.ToArray();
                        }
                }

                /// <summary>
                /// The body is built in full first, because its length has to be written before it.
                /// </summary>
                public static void SerializeLengthDelimited(Stream stream, BossLandInfo instance)
                {
                        byte[] buffer = SerializeToBytes(instance);
                        // The length goes out as a varint, matching the ReadUInt32 at the start of
                        // DeserializeLengthDelimited.
                        ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
                        stream.Write(buffer, 0, buffer.Length);
                }
        }
}
