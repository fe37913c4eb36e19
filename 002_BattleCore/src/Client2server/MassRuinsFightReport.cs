/*
 * Holds one fight report as a protocol buffer message and converts it to and from the wire format
 * through the SilentOrbit ProtocolBuffers parser. The public Deserialize overloads all lead into
 * three readers that differ only in where the message ends: at end of stream, at a length prefix
 * read from the stream, or at a length the caller passes. Each reader fills the same instance
 * field by field, appending to the four lists and merging into an existing reward, so reusing an
 * instance accumulates entries. Serialize writes the fields in field-number order, staging each
 * nested message in a pooled MemoryStream to learn its length before writing it.
 */
namespace Client2server
{    
    [global::System.Serializable]
    public class MassRuinsFightReport
    {
        /// <summary>
        /// Wire field 2 (key byte 16 = 2 &lt;&lt; 3 | 0, a varint); Serialize always writes it, so
        /// even a zero costs two bytes on the wire.
        /// </summary>
        private int _FightResult;
        /// <summary>
        /// Wire field 3 (key byte 24), a varint, always written like _FightResult.
        /// </summary>
        private int _RelicId;
        /// <summary>
        /// Repeated wire field 4 (key byte 34 = 4 &lt;&lt; 3 | 2, length-delimited); null until a
        /// reader or caller sets it, and Serialize writes nothing for it while null.
        /// </summary>
        private global::System.Collections.Generic.List<Client2server.FightInfoForReport> _AtkFightInfo;
        /// <summary>
        /// Repeated field 5 (key byte 42), handled the same way as _AtkFightInfo.
        /// </summary>
        private global::System.Collections.Generic.List<Client2server.FightInfoForReport> _DefFightInfo;
        /// <summary>
        /// Field 6 (key byte 50), a single nested message; while null, Serialize omits it, and a
        /// reader meeting the field again merges into the existing object instead of replacing it.
        /// </summary>
        private Client2server.RewardInfoForReport _Reward = null;
        /// <summary>
        /// Repeated field 7 (key byte 58) of nested hero entries.
        /// </summary>
        private global::System.Collections.Generic.List<Client2server.HeroInfoForReport> _AtkHeros;
        /// <summary>
        /// Repeated field 8 (key byte 66), handled like _AtkHeros.
        /// </summary>
        private global::System.Collections.Generic.List<Client2server.HeroInfoForReport> _DefHeros;
        /// <summary>
        /// Field 9 (key byte 72), a varint, always written.
        /// </summary>
        private int _RecoveryNum;
        /// <summary>
        /// Field 10 (key byte 80), a varint, always written.
        /// </summary>
        private int _AddRelicBoxResult;

        public int FightResult
        {
            get { return _FightResult; }
            set { _FightResult = value; }
        }

        public int RelicId
        {
            get { return _RelicId; }
            set { _RelicId = value; }
        }

        public global::System.Collections.Generic.List<Client2server.FightInfoForReport> AtkFightInfo
        {
            get { return _AtkFightInfo; }
            set { _AtkFightInfo = value; }
        }

        public global::System.Collections.Generic.List<Client2server.FightInfoForReport> DefFightInfo
        {
            get { return _DefFightInfo; }
            set { _DefFightInfo = value; }
        }

        /// <summary>
        /// Returns the live object, so changes made through it alter what Serialize later writes.
        /// </summary>
        public Client2server.RewardInfoForReport Reward
        {
            get { return _Reward; }
            set { _Reward = value; }
        }

        public global::System.Collections.Generic.List<Client2server.HeroInfoForReport> AtkHeros
        {
            get { return _AtkHeros; }
            set { _AtkHeros = value; }
        }

        public global::System.Collections.Generic.List<Client2server.HeroInfoForReport> DefHeros
        {
            get { return _DefHeros; }
            set { _DefHeros = value; }
        }

        public int RecoveryNum
        {
            get { return _RecoveryNum; }
            set { _RecoveryNum = value; }
        }

        public int AddRelicBoxResult
        {
            get { return _AddRelicBoxResult; }
            set { _AddRelicBoxResult = value; }
        }

        /// <summary>
        /// Reads until the stream reports its end, so the stream must hold this message and nothing
        /// after it.
        /// </summary>
        public static MassRuinsFightReport Deserialize(global::System.IO.Stream stream)
        {
            MassRuinsFightReport instance = new MassRuinsFightReport();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count before the message and stops exactly at that count, leaving
        /// later bytes of the stream unread.
        /// </summary>
        public static MassRuinsFightReport DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            MassRuinsFightReport instance = new MassRuinsFightReport();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// The caller supplies the byte count instead of a prefix; reading stops once the stream
        /// position has advanced by length.
        /// </summary>
        public static MassRuinsFightReport DeserializeLength(global::System.IO.Stream stream, int length)
        {
            MassRuinsFightReport instance = new MassRuinsFightReport();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Wraps the buffer in a MemoryStream that is disposed after reading; the whole buffer is
        /// taken as one message.
        /// </summary>
        public static MassRuinsFightReport Deserialize(byte[] buffer)
        {
            MassRuinsFightReport instance = new MassRuinsFightReport();
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        /// <summary>
        /// Fills a caller-given instance, so lists already on it grow and scalar fields are
        /// overwritten by whatever the buffer holds.
        /// </summary>
        public static MassRuinsFightReport Deserialize(byte[] buffer, MassRuinsFightReport instance)
        {
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
            {
                Deserialize(ms, instance);
            }
            return instance;
        }

        public static MassRuinsFightReport Deserialize(global::System.IO.Stream stream, MassRuinsFightReport instance)
        {
            // Creating missing lists up front lets the switch below call Add without null checks;
            // lists that already exist keep their contents and new entries go after them.
            if (instance.AtkFightInfo == null)
                instance.AtkFightInfo = new global::System.Collections.Generic.List<Client2server.FightInfoForReport>();
            if (instance.DefFightInfo == null)
                instance.DefFightInfo = new global::System.Collections.Generic.List<Client2server.FightInfoForReport>();
            if (instance.AtkHeros == null)
                instance.AtkHeros = new global::System.Collections.Generic.List<Client2server.HeroInfoForReport>();
            if (instance.DefHeros == null)
                instance.DefHeros = new global::System.Collections.Generic.List<Client2server.HeroInfoForReport>();

            // The loop ends only when ReadByte returns -1; a field repeated in the stream
            // overwrites a scalar or adds another list entry, so the last scalar value wins.
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                switch (keyByte)
                {
                    // Each case label is a complete one-byte key, field number shifted left three
                    // bits plus wire type; 16 is field 2 with wire type 0 (varint), 34 is field 4
                    // with wire type 2 (length-delimited).
                    case 16:
                        // The varint is read as 64 bits and cast to int, which keeps the low 32
                        // bits; -1, written by Serialize as the sign-extended 0xFFFFFFFFFFFFFFFF,
                        // comes back as -1.
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.RelicId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        // Each occurrence of key 34 becomes one list element; the nested reader
                        // consumes its own length prefix and stops at its end.
                        instance.AtkFightInfo.Add(Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 42:
                        instance.DefFightInfo.Add(Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 50:
                        // A second reward field in the stream is merged into the object built from
                        // the first, following the protobuf rule for a singular message field seen
                        // more than once.
                        if (instance.Reward == null)
                            instance.Reward = Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream);
                        else
                            Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream, instance.Reward);
                        continue;
                    case 58:
                        instance.AtkHeros.Add(Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 66:
                        instance.DefHeros.Add(Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 72:
                        instance.RecoveryNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.AddRelicBoxResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                }

                // Reached only for keys not matched above; ReadKey starts from the byte already
                // consumed and reads any further key bytes, then SkipKey discards the value
                // according to its wire type, so fields this class does not know are passed over.
                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                // Field number 0 is never valid in protobuf, so it signals a corrupt or misaligned
                // stream rather than an unknown field.
                if (key.Field == 0)
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }

            return instance;
        }

        /// <summary>
        /// Reads one message that carries its own byte count in front, as written by
        /// SerializeLengthDelimited or as nested inside an enclosing message.
        /// </summary>
        public static MassRuinsFightReport DeserializeLengthDelimited(global::System.IO.Stream stream, MassRuinsFightReport instance)
        {
            if (instance.AtkFightInfo == null)
                instance.AtkFightInfo = new global::System.Collections.Generic.List<Client2server.FightInfoForReport>();
            if (instance.DefFightInfo == null)
                instance.DefFightInfo = new global::System.Collections.Generic.List<Client2server.FightInfoForReport>();
            if (instance.AtkHeros == null)
                instance.AtkHeros = new global::System.Collections.Generic.List<Client2server.HeroInfoForReport>();
            if (instance.DefHeros == null)
                instance.DefHeros = new global::System.Collections.Generic.List<Client2server.HeroInfoForReport>();

            // The prefix is a varint byte count; adding the position just after it gives the
            // absolute end, so a prefix of 20 read with Position ending at 5 gives a limit of 25.
            long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Checked before each key, so a nested read that overruns, ending at 26 with a
                // limit of 25, raises an error rather than drifting into the next message.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }

                // Running out of bytes before the limit is an error here, unlike the unbounded
                // reader, where end of stream is the normal stop.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();

                switch (keyByte)
                {
                    case 16:
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.RelicId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        instance.AtkFightInfo.Add(Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 42:
                        instance.DefFightInfo.Add(Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 50:
                        if (instance.Reward == null)
                            instance.Reward = Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream);
                        else
                            Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream, instance.Reward);
                        continue;
                    case 58:
                        instance.AtkHeros.Add(Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 66:
                        instance.DefHeros.Add(Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 72:
                        instance.RecoveryNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.AddRelicBoxResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                }

                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }

            return instance;
        }

        /// <summary>
        /// Same loop as the length-delimited reader, but no prefix is read; the caller must already
        /// know the message size.
        /// </summary>
        public static MassRuinsFightReport DeserializeLength(global::System.IO.Stream stream, int length, MassRuinsFightReport instance)
        {
            if (instance.AtkFightInfo == null)
                instance.AtkFightInfo = new global::System.Collections.Generic.List<Client2server.FightInfoForReport>();
            if (instance.DefFightInfo == null)
                instance.DefFightInfo = new global::System.Collections.Generic.List<Client2server.FightInfoForReport>();
            if (instance.AtkHeros == null)
                instance.AtkHeros = new global::System.Collections.Generic.List<Client2server.HeroInfoForReport>();
            if (instance.DefHeros == null)
                instance.DefHeros = new global::System.Collections.Generic.List<Client2server.HeroInfoForReport>();

            // Needs a stream that reports Position; with Position 100 and length 30 the loop stops
            // at 130.
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }

                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();

                switch (keyByte)
                {
                    case 16:
                        instance.FightResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.RelicId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        instance.AtkFightInfo.Add(Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 42:
                        instance.DefFightInfo.Add(Client2server.FightInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 50:
                        if (instance.Reward == null)
                            instance.Reward = Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream);
                        else
                            Client2server.RewardInfoForReport.DeserializeLengthDelimited(stream, instance.Reward);
                        continue;
                    case 58:
                        instance.AtkHeros.Add(Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 66:
                        instance.DefHeros.Add(Client2server.HeroInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                    case 72:
                        instance.RecoveryNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.AddRelicBoxResult = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                }

                global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }

            return instance;
        }

        public static void Serialize(global::System.IO.Stream stream, MassRuinsFightReport instance)
        {
            // Borrowed scratch stream for nested messages; it goes back onto the shared stack at
            // the end so later calls can reuse its buffer.
            global::System.IO.MemoryStream msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

            // Scalar fields are written unconditionally, so a zero appears on the wire rather than
            // being left out.
            stream.WriteByte(16);
            // Casting a negative int to ulong sign-extends it, which produces a ten-byte varint.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.FightResult);
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.RelicId);

            if (instance.AtkFightInfo != null)
            {
                foreach (Client2server.FightInfoForReport item in instance.AtkFightInfo)
                {
                    stream.WriteByte(34);
                    // Resetting the length reuses one buffer for every element; the nested message
                    // must be fully written first because its byte count precedes it.
                    msField.SetLength(0);
                    Client2server.FightInfoForReport.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    // GetBuffer returns the whole backing array, which can be longer than the
                    // data, so only length bytes are copied.
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }

            if (instance.DefFightInfo != null)
            {
                foreach (Client2server.FightInfoForReport item in instance.DefFightInfo)
                {
                    stream.WriteByte(42);
                    msField.SetLength(0);
                    Client2server.FightInfoForReport.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }

            // A null reward produces no bytes, and reading such output back leaves Reward null.
            if (instance.Reward != null)
            {
                stream.WriteByte(50);
                msField.SetLength(0);
                Client2server.RewardInfoForReport.Serialize(msField, instance.Reward);
                uint length = (uint)msField.Length;
                global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                stream.Write(msField.GetBuffer(), 0, (int)length);
            }

            if (instance.AtkHeros != null)
            {
                foreach (Client2server.HeroInfoForReport item in instance.AtkHeros)
                {
                    stream.WriteByte(58);
                    msField.SetLength(0);
                    Client2server.HeroInfoForReport.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }

            if (instance.DefHeros != null)
            {
                foreach (Client2server.HeroInfoForReport item in instance.DefHeros)
                {
                    stream.WriteByte(66);
                    msField.SetLength(0);
                    Client2server.HeroInfoForReport.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }

            // The last two scalars follow the nested fields, keeping the output in field-number
            // order from 2 through 10.
            stream.WriteByte(72);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.RecoveryNum);
            stream.WriteByte(80);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AddRelicBoxResult);

            global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// Serializes into a growing MemoryStream and copies out just the written bytes with
        /// ToArray.
        /// </summary>
        public static byte[] SerializeToBytes(MassRuinsFightReport instance)
        {
            using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The message is built in full first so its byte count can be written as a varint before
        /// it; DeserializeLengthDelimited reads this layout back.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, MassRuinsFightReport instance)
        {
            byte[] data = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
	
}
