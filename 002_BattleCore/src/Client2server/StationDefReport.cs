/*
 * Holds one attack report between two players (each side's id, name, alliance short name and X/Y
 * position) and converts it to and from protocol buffer bytes. Every read entry point ends in one
 * of three loops that differ only in where a message stops: the end of the stream, a varint length
 * prefix, or a length given by the caller. Each loop matches the first key byte against the ten
 * known keys and hands any other key to ProtocolParser to be skipped. Serialize writes the fields
 * in ascending field order, and SerializeLengthDelimited puts the body's byte count in front so
 * DeserializeLengthDelimited can find where it ends.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System.Diagnostics;

namespace Client2server
{
    [global::System.Serializable]
    public class StationDefReport
    {
        /// <summary>
        /// Backing fields for the attacking side. A fresh instance leaves the strings null and the
        /// numbers 0 until a setter or a deserializer fills them.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _AtkPlayerId;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _AtkPlayerName;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _AtkAllianceShortName;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _AtkPosX;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _AtkPosY;

        /// <summary>
        /// Backing fields for the defending side. They mirror the attacker fields and use protobuf
        /// field numbers 6 to 10 instead of 1 to 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _DefPlayerId;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DefPlayerName;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _DefAllianceShortName;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _DefPosX;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _DefPosY;
        
        public StationDefReport()
        {
        }

        /// <summary>
        /// Plain pass-through properties with no validation. The deserializers assign through them,
        /// so any check added to a setter also runs on incoming data.
        /// </summary>
        public long AtkPlayerId
        {
            get { return _AtkPlayerId; }
            set { _AtkPlayerId = value; }
        }
        public string AtkPlayerName
        {
            get { return _AtkPlayerName; }
            set { _AtkPlayerName = value; }
        }
        public string AtkAllianceShortName
        {
            get { return _AtkAllianceShortName; }
            set { _AtkAllianceShortName = value; }
        }
        public int AtkPosX
        {
            get { return _AtkPosX; }
            set { _AtkPosX = value; }
        }
        public int AtkPosY
        {
            get { return _AtkPosY; }
            set { _AtkPosY = value; }
        }
        public long DefPlayerId
        {
            get { return _DefPlayerId; }
            set { _DefPlayerId = value; }
        }
        public string DefPlayerName
        {
            get { return _DefPlayerName; }
            set { _DefPlayerName = value; }
        }
        public string DefAllianceShortName
        {
            get { return _DefAllianceShortName; }
            set { _DefAllianceShortName = value; }
        }
        public int DefPosX
        {
            get { return _DefPosX; }
            set { _DefPosX = value; }
        }
        public int DefPosY
        {
            get { return _DefPosY; }
            set { _DefPosY = value; }
        }
        
        /// <summary>
        /// Reads until the stream ends, so the stream must hold exactly this one message with no
        /// length prefix and nothing after it.
        /// </summary>
        public static Client2server.StationDefReport Deserialize(Stream stream)
        {
            var instance = new Client2server.StationDefReport();
            Deserialize(stream, instance);
            return instance;
        }
        
        
        /// <summary>
        /// Expects a varint byte count before the body, which is the format
        /// SerializeLengthDelimited writes.
        /// </summary>
        public static Client2server.StationDefReport DeserializeLengthDelimited(Stream stream)
        {
            var instance = new Client2server.StationDefReport();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        
        /// <summary>
        /// Reads exactly length bytes from the current position; the caller already knows the size,
        /// so no prefix is read.
        /// </summary>
        public static Client2server.StationDefReport DeserializeLength(Stream stream, int length){
            var instance = new Client2server.StationDefReport();
            DeserializeLength(stream, length, instance);
            return instance;
        }
        
        /// <summary>
        /// Treats the whole array as one message. An empty array gives an instance with all
        /// defaults, because the first ReadByte returns -1.
        /// </summary>
        public static Client2server.StationDefReport Deserialize(byte[] buffer)
        {
            var instance = new Client2server.StationDefReport();
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills the given instance rather than a new one. Fields absent from the buffer keep
        /// whatever values the instance already had, so this merges into existing data.
        /// </summary>
        public static Client2server.StationDefReport Deserialize(byte[] buffer, Client2server.StationDefReport instance)
        {
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Each key byte is (field number &lt;&lt; 3) | wire type. For example, 8 is field 1 as a
        /// varint and 18 is field 2 as length-delimited, so every field up to 15 fits in one byte.
        /// If a field appears twice, the later value overwrites the earlier one.
        /// </summary>
        public static Client2server.StationDefReport Deserialize(Stream stream, Client2server.StationDefReport instance)
        {
            while (true)
            {
                int key = stream.ReadByte();
                if (key == -1)
                    break;
                // A known field number arriving with an unexpected wire type does not match any
                // case. For example, 10 is field 1 as length-delimited, so it falls through and is
                // skipped instead of assigned.
                switch (key)
                {
                    case 8:
                        instance.AtkPlayerId = (long)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.AtkPlayerName = ProtocolParser.ReadString(stream);
                        continue;
                    case 26:
                        instance.AtkAllianceShortName = ProtocolParser.ReadString(stream);
                        continue;
                    case 32:
                        // Negative ints are written as sign-extended 64-bit varints, so truncating
                        // back to int restores them. For example, -1 becomes 0xFFFFFFFFFFFFFFFF on
                        // the wire and (int) of that is -1 again.
                        instance.AtkPosX = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.AtkPosY = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.DefPlayerId = (long)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 58:
                        instance.DefPlayerName = ProtocolParser.ReadString(stream);
                        continue;
                    case 66:
                        instance.DefAllianceShortName = ProtocolParser.ReadString(stream);
                        continue;
                    case 72:
                        instance.DefPosX = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.DefPosY = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                }

                // ReadKey continues decoding a multi-byte varint key from the byte already
                // consumed. Field number 0 is never valid in protobuf, so it signals a misaligned
                // or corrupt stream rather than an unknown field.
                Key k = ProtocolParser.ReadKey((byte)key, stream);
                if (k.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                // Skipping by wire type keeps the stream aligned on the next key, which lets newer
                // senders add fields without breaking this reader.
                ProtocolParser.SkipKey(stream, k);
            }

            return instance;
        }
        
        public static Client2server.StationDefReport DeserializeLengthDelimited(Stream stream, Client2server.StationDefReport instance)
        {
            // The prefix is read as an unsigned varint and the limit is an absolute stream
            // position. This relies on Stream.Position, so a non-seekable stream throws
            // NotSupportedException here.
            long length = ProtocolParser.ReadUInt32(stream);
            long limit = stream.Position + length;
            while (true)
            {
                // The check only runs between fields, so a value that runs past the limit is
                // caught afterwards. For example, with the limit at 15, a string ending at 17
                // leaves Position at 17, which is greater than 15, so the read fails instead of
                // stopping.
                if(stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int key = stream.ReadByte();
                // Running out of data before reaching the limit means the prefix promised more
                // bytes than exist, so this is an error rather than a normal end.
                if (key == -1)
                    throw new EndOfStreamException();
                switch (key)
                {
                    case 8:
                        instance.AtkPlayerId = (long)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.AtkPlayerName = ProtocolParser.ReadString(stream);
                        continue;
                    case 26:
                        instance.AtkAllianceShortName = ProtocolParser.ReadString(stream);
                        continue;
                    case 32:
                        instance.AtkPosX = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.AtkPosY = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.DefPlayerId = (long)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 58:
                        instance.DefPlayerName = ProtocolParser.ReadString(stream);
                        continue;
                    case 66:
                        instance.DefAllianceShortName = ProtocolParser.ReadString(stream);
                        continue;
                    case 72:
                        instance.DefPosX = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.DefPosY = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                }

                Key k = ProtocolParser.ReadKey((byte)key, stream);
                if (k.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, k);
            }

            return instance;
        }
        
        public static Client2server.StationDefReport DeserializeLength(Stream stream, int length, Client2server.StationDefReport instance)
        {
            // Same bounded loop as the length-delimited reader, but the caller supplies the
            // length. A length of 0 returns the instance unchanged without reading a byte.
            long limit = stream.Position + length;
            while (true)
            {
                if(stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int key = stream.ReadByte();
                if (key == -1)
                    throw new EndOfStreamException();
                switch (key)
                {
                    case 8:
                        instance.AtkPlayerId = (long)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.AtkPlayerName = ProtocolParser.ReadString(stream);
                        continue;
                    case 26:
                        instance.AtkAllianceShortName = ProtocolParser.ReadString(stream);
                        continue;
                    case 32:
                        instance.AtkPosX = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.AtkPosY = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.DefPlayerId = (long)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 58:
                        instance.DefPlayerName = ProtocolParser.ReadString(stream);
                        continue;
                    case 66:
                        instance.DefAllianceShortName = ProtocolParser.ReadString(stream);
                        continue;
                    case 72:
                        instance.DefPosX = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.DefPosY = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                }

                Key k = ProtocolParser.ReadKey((byte)key, stream);
                if (k.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, k);
            }

            return instance;
        }
        
        /// <summary>
        /// Numeric fields are always written, even when 0, while strings are written only when
        /// non-null. On reading, a null string and an empty string therefore differ: empty arrives
        /// as a zero-length value and assigns "", while null is absent and leaves the field
        /// untouched. The body is wrapped in a pop from ProtocolParser.Stack and a push back, so
        /// the value taken is returned before the method exits.
        /// </summary>
        public static void Serialize(Stream stream, Client2server.StationDefReport instance)
        {
            var msField = ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            // Ids are cast to ulong so negative longs keep all 64 bits and round-trip through the
            // (long) cast in the readers.
            ProtocolParser.WriteUInt64(stream, (ulong) instance.AtkPlayerId);
            if (instance.AtkPlayerName != null)
            {
                stream.WriteByte(18);
                // WriteBytes writes the UTF-8 byte count before the bytes. The count can exceed
                // the character count for non-ASCII names.
                ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AtkPlayerName));
            }
            if (instance.AtkAllianceShortName != null)
            {
                stream.WriteByte(26);
                ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AtkAllianceShortName));
            }
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.AtkPosX);
            stream.WriteByte(40);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.AtkPosY);
            stream.WriteByte(48);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.DefPlayerId);
            if (instance.DefPlayerName != null)
            {
                stream.WriteByte(58);
                ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.DefPlayerName));
            }
            if (instance.DefAllianceShortName != null)
            {
                stream.WriteByte(66);
                ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.DefAllianceShortName));
            }
            stream.WriteByte(72);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.DefPosX);
            stream.WriteByte(80);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.DefPosY);
            ProtocolParser.Stack.Push(msField);
        }
        
        /// <summary>
        /// Serializes into memory and copies the result out with ToArray, so the returned array is
        /// independent of the disposed stream.
        /// </summary>
        public static byte[] SerializeToBytes(Client2server.StationDefReport instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        public static void SerializeLengthDelimited(Stream stream, Client2server.StationDefReport instance)
        {
            // The body is built first because its varint length prefix must be written before it
            // and its size is not known in advance.
            byte[] buffer = SerializeToBytes(instance);
            // Pairs with the ReadUInt32 prefix in DeserializeLengthDelimited; both sides must
            // agree on this framing or the reader's limit check will fail.
            ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
    
}
