/*
 * Carries two integers, MailType and Page, and converts them to and from protocol buffer bytes
 * through the SilentOrbit ProtocolParser helpers. The convenience overloads either create an
 * instance or accept one, then pass it to one of three read loops. One loop reads until the stream
 * ends. One first reads a varint length prefix. One takes the length from the caller. Serialize
 * writes both fields as varints, SerializeToBytes captures that output in a MemoryStream, and
 * SerializeLengthDelimited puts a byte count in front so DeserializeLengthDelimited can find the
 * end of the message in a shared stream.
 */
using System.IO;
namespace Client2server
{
    [global::System.Serializable]
    public class AllMails
    {
        /// <summary>
        /// Each backing field is hidden from the debugger's variable view with DebuggerBrowsable
        /// Never, so an inspected instance shows only the properties.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int mailType;
        /// <summary>
        /// 邮件分类
        /// </summary>
        public int MailType
        {
            get { return mailType; }
            // The cast changes nothing and no range is checked; a negative value becomes a 64-bit
            // two's complement ulong in Serialize and so takes ten varint bytes.
            set { mailType = (int)value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int page;
        /// <summary>
        /// 请求新增邮件 前端currentMimnNum + NUM(10) 合服服务器每5分钟发送的最新50封
        /// </summary>
        public int Page
        {
            get { return page; }
            // Zero is sent like any other value, because Serialize writes this field even when it
            // is 0.
            set { page = (int)value; }
        }

        /// <summary>
        /// static AllMails Deserialize(Stream stream)
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static AllMails Deserialize(Stream stream)
        {
            // A fresh instance starts with both fields at 0, so a field missing from the stream
            // reads as 0.
            var instance = new AllMails();
            // Reads until ReadByte returns -1, so the stream must hold nothing after this message.
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// stream -> instance
        /// </summary>
        public static AllMails DeserializeLengthDelimited(Stream stream)
        {
            AllMails instance = new AllMails();
            // Expects a varint byte count before the fields, which is the form
            // SerializeLengthDelimited writes.
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// static AllMails DeserializeLength(Stream stream, int length)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static AllMails DeserializeLength(Stream stream, int length)
        {
            AllMails instance = new AllMails();
            // The caller already knows the message size, so no prefix is read; a length of 0
            // returns an instance with both fields still 0.
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// static AllMails Deserialize(byte[] buffer)
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static AllMails Deserialize(byte[] buffer)
        {
            var instance = new AllMails();
            // The whole array is read as one message with no prefix; the MemoryStream is disposed
            // once reading ends.
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// static AllMails Deserialize(byte[] buffer, AllMails instance)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static AllMails Deserialize(byte[] buffer, AllMails instance)
        {
            // Fields found in buffer overwrite those on instance and absent fields keep their
            // current values, so this merges into an existing object.
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// static AllMails Deserialize(Stream stream, AllMails instance)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static AllMails Deserialize(Stream stream, AllMails instance)
        {
            while (true)
            {
                // A -1 from ReadByte is the only normal exit: here the end of the stream marks the
                // end of the message.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
                    // Key byte 8 is (field 1 << 3) with wire type 0, a varint; the ulong that is
                    // read is cast back to int.
                    case 8:
                        instance.MailType = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // Key 16 is field 2 as a varint. When a key appears twice, the later value
                    // overwrites the earlier one.
                    case 16:
                        instance.Page = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        {
                            // Any other first byte comes here, including a known field number with
                            // a different wire type. ReadKey starts from the byte already consumed
                            // and reads further bytes for keys longer than one byte.
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            uint field = key.Field;
                            // Field number 0 cannot occur in valid protocol buffer data, so it
                            // means the stream is misaligned or corrupt.
                            if (field == 0) throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            // SkipKey moves past the unknown field's value according to its wire
                            // type, so the next iteration starts on a key.
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        }
                        continue;
                }
            }
            return instance;
        }

        /// <summary>
        /// stream -> instance
        /// </summary>
        public static AllMails DeserializeLengthDelimited(Stream stream, AllMails instance)
        {
            // Reads the varint prefix and turns it into an absolute end position, so the stream
            // must support Position. Example: a prefix of 4 read from position 0 leaves the stream
            // at 1, so limit is 5.
            long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Stopping exactly on limit ends the message; being past it means a field ran over
                // the boundary, and the data is rejected.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                // Unlike the unbounded loop, running out of bytes here is an error, because the
                // prefix promised more.
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.MailType = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Page = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        {
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            uint field = key.Field;
                            if (field == 0) throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        }
                        continue;
                }
            }
            return instance;
        }

        /// <summary>
        /// static AllMails DeserializeLength(Stream stream, int length, AllMails instance)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="length"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static AllMails DeserializeLength(Stream stream, int length, AllMails instance)
        {
            // Works like the length-delimited loop, but the caller supplies the byte count and no
            // prefix is read.
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.MailType = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Page = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        {
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            uint field = key.Field;
                            if (field == 0) throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        }
                        continue;
                }
            }
            return instance;
        }
        /// <summary>
        /// static void Serialize(Stream stream, AllMails instance)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="instance"></param>
        public static void Serialize(Stream stream, AllMails instance)
        {
            // Takes an item from the parser's shared Stack; the Push at the end of the method
            // returns it.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            // Both fields are written in field order every time, even when they are 0. Example:
            // MailType 3 and Page 0 give the bytes 08 03 10 00.
            stream.WriteByte(8);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.MailType);
            stream.WriteByte(16);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Page);
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// byte[] SerializeToBytes(AllMails instance)
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static byte[] SerializeToBytes(AllMails instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                // ToArray copies only the bytes written, which is four in the example above.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// instance -> stream
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="instance"></param>
        public static void SerializeLengthDelimited(Stream stream, AllMails instance)
        {
            // The body is built first because its length must be known before the prefix; the
            // example becomes 04 08 03 10 00, five bytes.
            byte[] buffer = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
