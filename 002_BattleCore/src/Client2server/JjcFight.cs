/*
 * Reads and writes a two-field message in protocol buffer wire format using the SilentOrbit
 * ProtocolParser helpers. Each deserialize entry point ends in either an end-of-stream loop or a
 * length-bounded loop. Both loops hand each key byte to ReadField and fall back to SkipUnknown for
 * fields this class does not recognise. Serialization writes both fields as varints, and
 * SerializeLengthDelimited prefixes that encoding with its byte length so
 * DeserializeLengthDelimited knows where the message stops.
 */
namespace Client2server
{
    [global::System.Serializable]
    public class JjcFight
    {
        private int _DefRank;

        public int DefRank
        {
            get => _DefRank;
            set => _DefRank = value;
        }

        private long _DefPlayerId;
        public long DefPlayerId
        {
            get => _DefPlayerId;
            set => _DefPlayerId = value;
        }

        public static JjcFight Deserialize(global::System.IO.Stream stream)
        {
            var instance = new JjcFight();
            Deserialize(stream, instance);
            return instance;
        }

        public static JjcFight DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            var instance = new JjcFight();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static JjcFight DeserializeLength(global::System.IO.Stream stream, int length)
        {
            var instance = new JjcFight();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static JjcFight Deserialize(byte[] buffer)
        {
            var instance = new JjcFight();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills the caller's instance in place, so any field absent from the buffer keeps the
        /// value it already had.
        /// </summary>
        public static JjcFight Deserialize(byte[] buffer, JjcFight instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static JjcFight Deserialize(global::System.IO.Stream stream, JjcFight instance)
        {
            // The only exit is end of stream, so the stream must hold exactly this one message;
            // bytes after it would be read as more fields.
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                if (ReadField(stream, keyByte, instance))
                    continue;
                SkipUnknown(stream, keyByte);
            }
            return instance;
        }

        public static JjcFight DeserializeLengthDelimited(global::System.IO.Stream stream, JjcFight instance)
        {
            // The varint prefix gives the body length, and the limit is absolute: with prefix 4
            // read at position 0, Position becomes 1 and the limit is 5. Stream.Position is used,
            // so the stream must report its position.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            return ReadUntil(stream, limit, instance);
        }

        public static JjcFight DeserializeLength(global::System.IO.Stream stream, int length, JjcFight instance)
        {
            long limit = stream.Position + length;
            return ReadUntil(stream, limit, instance);
        }

        private static JjcFight ReadUntil(global::System.IO.Stream stream, long limit, JjcFight instance)
        {
            while (true)
            {
                // Landing exactly on the limit ends the message; passing it means a field ran past
                // the declared length.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                // Inside a bounded message, running out of bytes before the limit is an error
                // rather than a normal end.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();
                if (ReadField(stream, keyByte, instance))
                    continue;
                SkipUnknown(stream, keyByte);
            }
            return instance;
        }

        private static bool ReadField(global::System.IO.Stream stream, int keyByte, JjcFight instance)
        {
            switch (keyByte)
            {
                // Key byte 8 is field 1 with varint wire type, and 16 is field 2 with varint wire
                // type. Only these single-byte keys are matched; any other key goes to
                // SkipUnknown.
                case 8:
                    // The varint is read as 64 bits and truncated, so a negative DefRank written
                    // as a sign-extended ulong comes back as the same int.
                    instance.DefRank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                    return true;
                case 16:
                    instance.DefPlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                    return true;
                default:
                    return false;
            }
        }

        private static void SkipUnknown(global::System.IO.Stream stream, int keyByte)
        {
            // ReadKey decodes the field number and wire type, reading further bytes if the key is
            // longer than one byte, so SkipKey can step over the field's payload.
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            if (key.Field == 0)
                throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
        }

        public static void Serialize(global::System.IO.Stream stream, JjcFight instance)
        {
            var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            // Both fields are written even when zero: DefRank 3 and DefPlayerId 7 produce bytes 08
            // 03 10 07.
            stream.WriteByte(8);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.DefRank);
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.DefPlayerId);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        public static byte[] SerializeToBytes(JjcFight instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        public static void SerializeLengthDelimited(global::System.IO.Stream stream, JjcFight instance)
        {
            var data = SerializeToBytes(instance);
            // The length is written before the body, which is why the body is first built in
            // memory by SerializeToBytes.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
