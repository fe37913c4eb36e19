/*
 * Holds one message made of an integer Rt and four repeated nested messages, and converts it to
 * and from the protocol buffers wire format through the SilentOrbit ProtocolBuffers parser. The
 * three reading loops share one shape. Each reads a key byte and sends the five known tags either
 * to the varint reader or to the nested types' own length-delimited readers. Any other field is
 * skipped. The loops differ only in where they stop: at the end of the stream, at a length prefix
 * read from the stream, or at a length given by the caller. Writing emits Rt first, then each list
 * element in list order with its tag and byte length, staging every nested message in a pooled
 * memory stream to learn its size.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.IO;

namespace Client2server
{
    /// <summary>
    /// A new instance has every list null. The deserializers create empty lists before reading, and
    /// Serialize passes over null lists, so a freshly constructed object can be written as it is.
    /// </summary>
    [global::System.Serializable]
    public class NewShowNearMapRt
    {
        public NewShowNearMapRt()
        {
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Rt;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<NewEveryLandInfo> _Lands;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<Client2server.RemoveXY> _RemoveXY;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<WalkRobot> _WalkRobots;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<WalkRobot> _WalkInfos;

        public int Rt
        {
            get { return this._Rt; }
            set { this._Rt = value; }
        }
        public List<NewEveryLandInfo> Lands
        {
            get { return this._Lands; }
            set { this._Lands = value; }
        }
        public List<Client2server.RemoveXY> RemoveXY
        {
            get { return this._RemoveXY; }
            set { this._RemoveXY = value; }
        }
        public List<WalkRobot> WalkRobots
        {
            get { return this._WalkRobots; }
            set { this._WalkRobots = value; }
        }
        public List<WalkRobot> WalkInfos
        {
            get { return this._WalkInfos; }
            set { this._WalkInfos = value; }
        }
        /// <summary>
        /// Reads until the stream ends, so the stream must hold this message and nothing after it.
        /// </summary>
        public static NewShowNearMapRt Deserialize(Stream stream)
        {
            var instance = new NewShowNearMapRt();
            Deserialize(stream, instance);
            return instance;
        }
        /// <summary>
        /// Expects a varint byte count in front of the message, as written by
        /// SerializeLengthDelimited.
        /// </summary>
        public static NewShowNearMapRt DeserializeLengthDelimited(Stream stream)
        {
            NewShowNearMapRt instance = new NewShowNearMapRt();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        /// <summary>
        /// The caller supplies the byte count, so no prefix is read from the stream.
        /// </summary>
        public static NewShowNearMapRt DeserializeLength(Stream stream, int length)
        {
            NewShowNearMapRt instance = new NewShowNearMapRt();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static NewShowNearMapRt Deserialize(byte[] buffer)
        {
            var instance = new NewShowNearMapRt();
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills an existing instance. Lists already holding items are appended to, not cleared,
        /// and Rt keeps its old value unless field 1 appears in the buffer.
        /// </summary>
        public static NewShowNearMapRt Deserialize(byte[] buffer, NewShowNearMapRt instance)
        {
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }
        public static NewShowNearMapRt Deserialize(Stream stream, NewShowNearMapRt instance)
        {
            if(instance.Lands == null)
                instance.Lands = new List<NewEveryLandInfo>();
            if(instance.RemoveXY == null)
                instance.RemoveXY = new List<Client2server.RemoveXY>();
            if(instance.WalkRobots == null)
                instance.WalkRobots = new List<WalkRobot>();
            if(instance.WalkInfos == null)
                instance.WalkInfos = new List<WalkRobot>();
            while (true)
            {
                // A return of -1 means a clean end of stream, which is the normal way out of this
                // loop.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                // A tag byte is (field number << 3) | wire type. So 8 is field 1 as a varint, and
                // 18, 26, 34 and 42 are fields 2 to 5 as length-delimited data. Single-byte tags
                // are matched directly here.
                switch (keyByte)
                {
                    case 8:
                        // Read as a 64-bit varint, then truncated. A -1 written as
                        // 0xFFFFFFFFFFFFFFFF reads back as -1, and a larger value keeps only its
                        // low 32 bits. If field 1 repeats, the last value wins.
                        instance.Rt = (int)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        // The nested reader consumes its own length prefix and exactly that many
                        // bytes, leaving the stream at the next key.
                        instance.Lands.Add(NewEveryLandInfo.DeserializeLengthDelimited(stream));
                        continue;
                    case 26:
                        instance.RemoveXY.Add(Client2server.RemoveXY.DeserializeLengthDelimited(stream));
                        continue;
                    case 34:
                        instance.WalkRobots.Add(WalkRobot.DeserializeLengthDelimited(stream));
                        continue;
                    case 42:
                        instance.WalkInfos.Add(WalkRobot.DeserializeLengthDelimited(stream));
                        continue;
                        
                }
                // Any other byte is treated as the start of a full key, which can span several
                // bytes for field numbers above 15, so the byte already read is handed to the
                // parser.
                SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    // Field number 0 never occurs in valid data, so it usually means the reader
                    // has lost its place in the stream.
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                }
                // Unknown fields are skipped according to their wire type, so messages carrying
                // extra fields still parse and those values are dropped.
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }
        public static NewShowNearMapRt DeserializeLengthDelimited(Stream stream, NewShowNearMapRt instance)
        {
            if(instance.Lands == null)
                instance.Lands = new List<NewEveryLandInfo>();
            if(instance.RemoveXY == null)
                instance.RemoveXY = new List<Client2server.RemoveXY>();
            if(instance.WalkRobots == null)
                instance.WalkRobots = new List<WalkRobot>();
            if(instance.WalkInfos == null)
                instance.WalkInfos = new List<WalkRobot>();
            // The prefix is turned into an absolute end position, so the stream must support
            // Position. For example, with the prefix byte 8 at position 10, the position after it
            // is 11 and the limit is 19.
            long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // Running out of bytes before the limit means the message was cut short.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.Rt = (int)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.Lands.Add(NewEveryLandInfo.DeserializeLengthDelimited(stream));
                        continue;
                    case 26:
                        instance.RemoveXY.Add(Client2server.RemoveXY.DeserializeLengthDelimited(stream));
                        continue;
                    case 34:
                        instance.WalkRobots.Add(WalkRobot.DeserializeLengthDelimited(stream));
                        continue;
                    case 42:
                        instance.WalkInfos.Add(WalkRobot.DeserializeLengthDelimited(stream));
                        continue;
                        
                }
                SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                }
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            // Stopping short of the limit is impossible, so this fires when a nested element or
            // skipped field ran past the boundary.
            if(stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static NewShowNearMapRt DeserializeLength(Stream stream, int length, NewShowNearMapRt instance)
        {
            if(instance.Lands == null)
                instance.Lands = new List<NewEveryLandInfo>();
            if(instance.RemoveXY == null)
                instance.RemoveXY = new List<Client2server.RemoveXY>();
            if(instance.WalkRobots == null)
                instance.WalkRobots = new List<WalkRobot>();
            if(instance.WalkInfos == null)
                instance.WalkInfos = new List<WalkRobot>();
            // Same bounded loop as the prefix version, with the byte count taken from the
            // argument.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.Rt = (int)(int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.Lands.Add(NewEveryLandInfo.DeserializeLengthDelimited(stream));
                        continue;
                    case 26:
                        instance.RemoveXY.Add(Client2server.RemoveXY.DeserializeLengthDelimited(stream));
                        continue;
                    case 34:
                        instance.WalkRobots.Add(WalkRobot.DeserializeLengthDelimited(stream));
                        continue;
                    case 42:
                        instance.WalkInfos.Add(WalkRobot.DeserializeLengthDelimited(stream));
                        continue;
                        
                }
                SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                switch (key.Field)
                {
                    case 0:
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                }
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            if(stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }
        public static void Serialize(Stream stream, NewShowNearMapRt instance)
        {
            // Scratch stream taken from the parser's shared pool. It is reused for every element
            // and returned at the end.
            var msTemp = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            // Rt is written every time, even when zero, which costs the two bytes 08 00. A
            // negative value cast to ulong becomes a ten-byte varint.
            stream.WriteByte((byte)8);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Rt);
            // A null list and an empty list both write nothing, so reading gives back an empty
            // list in either case.
            if(instance.Lands != null)
            {
                foreach(var element in instance.Lands)
                {
                    stream.WriteByte((byte)18);
                    // Resetting the length keeps the previous element's bytes out of this one,
                    // since the same scratch stream serves all four lists.
                    msTemp.SetLength(0);
                    NewEveryLandInfo.Serialize(msTemp, element);
                    uint ___size0 = (uint)msTemp.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, ___size0);
                    // GetBuffer can return an array larger than the content, so only the measured
                    // size is copied.
                    stream.Write(msTemp.GetBuffer(), 0, (int)___size0);
                }
                
            }
            if(instance.RemoveXY != null)
            {
                foreach(var element in instance.RemoveXY)
                {
                    stream.WriteByte((byte)26);
                    msTemp.SetLength(0);
                    Client2server.RemoveXY.Serialize(msTemp, element);
                    uint ___size1 = (uint)msTemp.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, ___size1);
                    stream.Write(msTemp.GetBuffer(), 0, (int)___size1);
                }
                
            }
            if(instance.WalkRobots != null)
            {
                foreach(var element in instance.WalkRobots)
                {
                    stream.WriteByte((byte)34);
                    msTemp.SetLength(0);
                    WalkRobot.Serialize(msTemp, element);
                    uint ___size2 = (uint)msTemp.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, ___size2);
                    stream.Write(msTemp.GetBuffer(), 0, (int)___size2);
                }
                
            }
            if(instance.WalkInfos != null)
            {
                foreach(var element in instance.WalkInfos)
                {
                    stream.WriteByte((byte)42);
                    msTemp.SetLength(0);
                    WalkRobot.Serialize(msTemp, element);
                    uint ___size3 = (uint)msTemp.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, ___size3);
                    stream.Write(msTemp.GetBuffer(), 0, (int)___size3);
                }
                
            }
            // Returned to the pool so a later call, including a nested Serialize, can reuse it.
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msTemp);
        }
        
        /// <summary>
        /// ToArray gives a copy trimmed to the written length.
        /// </summary>
        public static byte[] SerializeToBytes(NewShowNearMapRt instance)
        {
            using(var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Serializes into a separate array first so the length is known before the prefix is
        /// written. For example, Rt = 3 plus one Land whose encoding is 4 bytes gives 08 03 12 04
        /// and those 4 bytes, 8 bytes in all. The prefix is the single byte 08, for 9 bytes
        /// written.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, NewShowNearMapRt instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }

}
