/*
 * Carries ten values (an action code, group, player and alliance ids, a player name, two alliance
 * names and three integer counters) and converts them to and from protocol buffer bytes through
 * the SilentOrbit ProtocolParser helpers. The convenience overloads create an instance or accept
 * one and pass it to one of three read loops. These loops differ only in where the message ends:
 * at the end of the stream, after a varint length prefix, or after a length given by the caller.
 * Serialize writes the fields in field-number order, requires PlayerName and leaves out the two
 * alliance names when they are null. SerializeToBytes and SerializeLengthDelimited both build on
 * Serialize.
 */
using System.IO;
using System.Text;
namespace Client2server
{
    [global::System.Serializable]
    public class OnCellForce
    {
        /// <summary>
        /// Each backing field in this class is hidden from the debugger view, so inspecting an
        /// instance shows only the properties.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int forceAction;
        /// <summary>
        /// 大块操作类型1柒粮2召回
        /// </summary>
        public int ForceAction
        {
            get { return forceAction; }
            // Stored as given with no range check; Serialize writes it as a varint, so a small
            // code such as 1 goes out as the two bytes 08 01.
            set { forceAction = (int)value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        long groupId;
        /// <summary>
        /// 大块唯一ID
        /// </summary>
        public long GroupId
        {
            get { return groupId; }
            // Ids are long. A negative id is sent as its two's complement ulong, which takes ten
            // varint bytes, and a (long) cast on read restores it.
            set { groupId = (long)value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        long playerId;
        /// <summary>
        /// 大块的拥有者ID
        /// </summary>
        public long PlayerId
        {
            get { return playerId; }
            // Written as field 3 under key 24 by the same ulong/long casts as GroupId.
            set { playerId = (long)value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        string playerName;
        /// <summary>
        /// 大块拥有者名
        /// </summary>
        public string PlayerName
        {
            get { return playerName; }
            // Null is the default and remains null after a read in which field 4 is absent, but
            // Serialize throws on null, so this must be set before sending.
            set { playerName = value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        long allianceId;
        /// <summary>
        /// 联盟id
        /// </summary>
        public long AllianceId
        {
            get { return allianceId; }
            // Written every time, so an instance with no alliance still sends field 5 as 0.
            set { allianceId = (long)value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        string allianceName;
        /// <summary>
        /// 联盟名
        /// </summary>
        public string AllianceName
        {
            get { return allianceName; }
            // Null means the field is left out of the output, and a reader then leaves the
            // property null.
            set { allianceName = value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        string allianceShortName;
        /// <summary>
        /// 联盟简称
        /// </summary>
        public string AllianceShortName
        {
            get { return allianceShortName; }
            // Follows the same rule as AllianceName, where null leaves the field out, but under
            // key 58.
            set { allianceShortName = value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int farmedNum;
        /// <summary>
        /// 已经开垦的量
        /// </summary>
        public int FarmedNum
        {
            get { return farmedNum; }
            // This counter and the next two are ints that travel as 64-bit varints and are cast
            // back to int on read.
            set { farmedNum = (int)value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int canFarmNum;
        /// <summary>
        /// 可开垦的量
        /// </summary>
        public int CanFarmNum
        {
            get { return canFarmNum; }
            set { canFarmNum = (int)value; }
        }
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        int endFarmTime;
        /// <summary>
        /// 结束开垦的时间
        /// </summary>
        public int EndFarmTime
        {
            get { return endFarmTime; }
            // Held as an int, so any time value must fit in 32 bits; nothing here converts it to a
            // date.
            set { endFarmTime = (int)value; }
        }

        /// <summary>
        /// static OnCellForce Deserialize(Stream stream)
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static OnCellForce Deserialize(Stream stream)
        {
            // A new instance has zero numbers and null strings, so absent fields keep those
            // defaults.
            var instance = new OnCellForce();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// stream -> instance
        /// </summary>
        public static OnCellForce DeserializeLengthDelimited(Stream stream)
        {
            OnCellForce instance = new OnCellForce();
            // Expects the varint length written by SerializeLengthDelimited, which lets several
            // messages follow one another in one stream.
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// static OnCellForce DeserializeLength(Stream stream, int length)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static OnCellForce DeserializeLength(Stream stream, int length)
        {
            OnCellForce instance = new OnCellForce();
            // No prefix is read here; the caller passes the body length it already knows.
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// static OnCellForce Deserialize(byte[] buffer)
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static OnCellForce Deserialize(byte[] buffer)
        {
            var instance = new OnCellForce();
            // The whole buffer is read as one message without a prefix.
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// static OnCellForce Deserialize(byte[] buffer, OnCellForce instance)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static OnCellForce Deserialize(byte[] buffer, OnCellForce instance)
        {
            // Merges into instance, so only the fields present in buffer are replaced.
            using (var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// static OnCellForce Deserialize(Stream stream, OnCellForce instance)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static OnCellForce Deserialize(Stream stream, OnCellForce instance)
        {
            while (true)
            {
                // The end of the stream is the only normal way out, so this form consumes
                // everything after the current position.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
                    // Each key combines the field number and wire type as (field << 3) | type, so
                    // 8 is field 1 as a varint.
                    case 8:
                        instance.ForceAction = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.GroupId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.PlayerId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 34 is (4 << 3) | 2, field 4 with wire type 2, a length-prefixed value;
                    // ReadString reads that length and then decodes the bytes as UTF-8.
                    case 34:
                        instance.PlayerName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 40:
                        instance.AllianceId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 50 and 58 are fields 6 and 7, also length-prefixed strings.
                    case 50:
                        instance.AllianceName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 58:
                        instance.AllianceShortName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    // 64, 72 and 80 are fields 8 to 10 as varints, each cast back to int.
                    case 64:
                        instance.FarmedNum = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 72:
                        instance.CanFarmNum = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.EndFarmTime = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        {
                            // Unknown keys, and known fields that arrive with another wire type,
                            // come here; ReadKey continues from the byte already taken.
                            SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            uint field = key.Field;
                            if (field == 0) throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            // Skipping by wire type keeps the stream aligned on the next key.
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
        public static OnCellForce DeserializeLengthDelimited(Stream stream, OnCellForce instance)
        {
            // limit becomes the absolute position just past the message body, which needs a stream
            // that supports Position.
            long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (true)
            {
                // Checked before each key, so a value that ran past the body is caught on the next
                // pass.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                // Running out of bytes before limit means the prefix stated more bytes than the
                // stream holds.
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.ForceAction = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.GroupId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.PlayerId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        instance.PlayerName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 40:
                        instance.AllianceId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 50:
                        instance.AllianceName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 58:
                        instance.AllianceShortName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 64:
                        instance.FarmedNum = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 72:
                        instance.CanFarmNum = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.EndFarmTime = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
        /// static OnCellForce DeserializeLength(Stream stream, int length, OnCellForce instance)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="length"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static OnCellForce DeserializeLength(Stream stream, int length, OnCellForce instance)
        {
            // length counts bytes from the current position. For example, with Position 10 and
            // length 20, reading stops at 30.
            long limit = stream.Position + length;
            while (true)
            {
                // In that example, reaching exactly 30 ends the loop, and ending a field at 31 or
                // later throws.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    else
                        throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                // Running out of bytes before limit is an error in the same way as in the prefixed
                // form.
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 8:
                        instance.ForceAction = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.GroupId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.PlayerId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 34:
                        instance.PlayerName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 40:
                        instance.AllianceId = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 50:
                        instance.AllianceName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 58:
                        instance.AllianceShortName = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 64:
                        instance.FarmedNum = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 72:
                        instance.CanFarmNum = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.EndFarmTime = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
        /// static void Serialize(Stream stream, OnCellForce instance)
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="instance"></param>
        public static void Serialize(Stream stream, OnCellForce instance)
        {
            // Takes an item from the parser's shared Stack, which the Push at the end of the
            // method returns.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            // Numeric fields are written every time, even when 0, in ascending field order.
            stream.WriteByte(8);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ForceAction);
            stream.WriteByte(16);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.GroupId);
            stream.WriteByte(24);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
            // PlayerName is the only required string. Null throws here, after fields 1 to 3 are
            // already in stream; SerializeToBytes writes into its own MemoryStream and so drops
            // them.
            if (instance.PlayerName == null)
                throw new System.ArgumentNullException("PlayerName", "Required by proto specification.");
            stream.WriteByte(34);
            // WriteBytes puts a varint length before the UTF-8 bytes. Example: "Ab" becomes 34, 2,
            // 65, 98.
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
            stream.WriteByte(40);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
            // For the optional strings, null writes neither the key nor the length.
            if (instance.AllianceName != null)
            {
                stream.WriteByte(50);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AllianceName));
            }
            if (instance.AllianceShortName != null)
            {
                stream.WriteByte(58);
                SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.AllianceShortName));
            }
            // The three counters close the message as fields 8 to 10, written even when 0.
            stream.WriteByte(64);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.FarmedNum);
            stream.WriteByte(72);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.CanFarmNum);
            stream.WriteByte(80);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.EndFarmTime);
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// byte[] SerializeToBytes(OnCellForce instance)
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static byte[] SerializeToBytes(OnCellForce instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                // Returns exactly the bytes Serialize wrote.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// instance -> stream
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="instance"></param>
        public static void SerializeLengthDelimited(Stream stream, OnCellForce instance)
        {
            // The body is serialized first so its byte count can go in front as a varint;
            // DeserializeLengthDelimited reads it back the same way.
            byte[] buffer = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
