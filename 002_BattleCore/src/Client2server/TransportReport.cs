/*
 * Converts a report record to and from protocol buffer wire bytes. The record holds two players'
 * ids, names, short names and positions, plus alliance data, a string field and a time. Reading
 * starts at one of the Deserialize entry points and goes through ReadField, which maps each single
 * key byte to a property. Whole-stream reads stop at end of stream, while length-bounded reads go
 * through ReadUntil and must end exactly on their limit. Serialize writes all fifteen fields in
 * field-number order, with strings handled by WriteRequiredString, and the byte-array and
 * length-prefixed writers build on it.
 */
using SilentOrbit.ProtocolBuffers;

namespace Client2server
{
  [global::System.Serializable]
  public class TransportReport
  {
    public TransportReport() {}
    private long _TransportPlayerId;
    public long TransportPlayerId { get { return _TransportPlayerId; } set { _TransportPlayerId = value; } }
    private string _TransportPlayerName;
    public string TransportPlayerName { get { return _TransportPlayerName; } set { _TransportPlayerName = value; } }
    private string _TransportPlayerShortName;
    public string TransportPlayerShortName { get { return _TransportPlayerShortName; } set { _TransportPlayerShortName = value; } }
    private int _TransportPosX;
    public int TransportPosX { get { return _TransportPosX; } set { _TransportPosX = value; } }
    private int _TransportPosY;
    public int TransportPosY { get { return _TransportPosY; } set { _TransportPosY = value; } }
    private long _BeTransportPlayerId;
    public long BeTransportPlayerId { get { return _BeTransportPlayerId; } set { _BeTransportPlayerId = value; } }
    private string _BeTransportPlayerName;
    public string BeTransportPlayerName { get { return _BeTransportPlayerName; } set { _BeTransportPlayerName = value; } }
    private string _BeTransportPlayerShortName;
    public string BeTransportPlayerShortName { get { return _BeTransportPlayerShortName; } set { _BeTransportPlayerShortName = value; } }
    private int _BeTransportPosX;
    public int BeTransportPosX { get { return _BeTransportPosX; } set { _BeTransportPosX = value; } }
    private int _BeTransportPosY;
    public int BeTransportPosY { get { return _BeTransportPosY; } set { _BeTransportPosY = value; } }
    private long _AllianceId;
    public long AllianceId { get { return _AllianceId; } set { _AllianceId = value; } }
    private string _AllianceName;
    public string AllianceName { get { return _AllianceName; } set { _AllianceName = value; } }
    private string _AllianceShortName;
    public string AllianceShortName { get { return _AllianceShortName; } set { _AllianceShortName = value; } }
    private string _ResVo;
    public string ResVo { get { return _ResVo; } set { _ResVo = value; } }
    private int _TransportTime;
    public int TransportTime { get { return _TransportTime; } set { _TransportTime = value; } }

    public static TransportReport Deserialize(global::System.IO.Stream stream)
    {
      var instance = new TransportReport();
      Deserialize(stream, instance);
      return instance;
    }

    public static TransportReport DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new TransportReport();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static TransportReport DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new TransportReport();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// Treats the whole buffer as one message with no length prefix, reading until the buffer runs
    /// out.
    /// </summary>
    public static TransportReport Deserialize(byte[] buffer)
    {
      var instance = new TransportReport();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize((global::System.IO.Stream)ms, instance);
      return instance;
    }

    /// <summary>
    /// Fills the caller's instance rather than a new one, so properties absent from the buffer keep
    /// the values they already had.
    /// </summary>
    public static TransportReport Deserialize(byte[] buffer, TransportReport instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize((global::System.IO.Stream)ms, instance);
      return instance;
    }

    /// <summary>
    /// Reads key bytes until ReadByte returns -1, so the message must fill the rest of the stream.
    /// If a key appears twice, the later value overwrites the earlier one.
    /// </summary>
    public static TransportReport Deserialize(global::System.IO.Stream stream, TransportReport instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        ReadField(keyByte, stream, instance);
      }
      return instance;
    }

    public static TransportReport DeserializeLengthDelimited(global::System.IO.Stream stream, TransportReport instance)
    {
      // The prefix is a varint, and adding Position turns it into an absolute end offset, so the
      // stream must support Position. For example, a one-byte prefix of 20 read at offset 0 leaves
      // Position at 1 and gives a limit of 21.
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      ReadUntil(stream, limit, instance);
      return instance;
    }

    public static TransportReport DeserializeLength(global::System.IO.Stream stream, int length, TransportReport instance)
    {
      // Same bounded read as the length-delimited form, but the caller supplies the length instead
      // of reading a prefix.
      long limit = stream.Position + length;
      ReadUntil(stream, limit, instance);
      return instance;
    }

    private static void ReadUntil(global::System.IO.Stream stream, long limit, TransportReport instance)
    {
      while (true)
      {
        // The loop ends only when the position lands exactly on the limit. A field whose value
        // runs past the limit raises ProtocolBufferException.
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        // Running out of stream before reaching the limit is an error here, unlike the unbounded
        // Deserialize, which treats end of stream as completion.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        ReadField(keyByte, stream, instance);
      }
    }

    private static void ReadField(int keyByte, global::System.IO.Stream stream, TransportReport instance)
    {
      // Each key byte is the field number times 8 plus the wire type. For example, 8 is field 1
      // with wire type 0 (varint), 18 is field 2 with type 2 (length-delimited), and 120 is field
      // 15 varint. Only fields 1 to 15 fit in a single key byte, so this switch covers them all.
      switch (keyByte)
      {
        case 8:
          instance.TransportPlayerId = (long)ProtocolParser.ReadUInt64(stream);
          return;
        case 18:
          instance.TransportPlayerName = ProtocolParser.ReadString(stream);
          return;
        case 26:
          instance.TransportPlayerShortName = ProtocolParser.ReadString(stream);
          return;
        case 32:
          // Int fields arrive as 64-bit varints and are truncated to 32 bits. A negative value
          // written as -1 becomes 0xFFFFFFFFFFFFFFFF on the wire and casts back to -1.
          instance.TransportPosX = (int)ProtocolParser.ReadUInt64(stream);
          return;
        case 40:
          instance.TransportPosY = (int)ProtocolParser.ReadUInt64(stream);
          return;
        case 48:
          instance.BeTransportPlayerId = (long)ProtocolParser.ReadUInt64(stream);
          return;
        case 58:
          instance.BeTransportPlayerName = ProtocolParser.ReadString(stream);
          return;
        case 66:
          instance.BeTransportPlayerShortName = ProtocolParser.ReadString(stream);
          return;
        case 72:
          instance.BeTransportPosX = (int)ProtocolParser.ReadUInt64(stream);
          return;
        case 80:
          instance.BeTransportPosY = (int)ProtocolParser.ReadUInt64(stream);
          return;
        case 88:
          instance.AllianceId = (long)ProtocolParser.ReadUInt64(stream);
          return;
        case 98:
          instance.AllianceName = ProtocolParser.ReadString(stream);
          return;
        case 106:
          instance.AllianceShortName = ProtocolParser.ReadString(stream);
          return;
        case 114:
          instance.ResVo = ProtocolParser.ReadString(stream);
          return;
        case 120:
          instance.TransportTime = (int)ProtocolParser.ReadUInt64(stream);
          return;
      }
      // Any other byte is decoded as a full key, which may span more bytes. This covers higher
      // field numbers, or a known field sent with a different wire type. Field 0 is never valid,
      // and every other unknown field is skipped so that extra data does not stop the read.
      Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
      if (key.Field == 0)
        throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
      ProtocolParser.SkipKey(stream, key);
    }

    public static void Serialize(global::System.IO.Stream stream, TransportReport instance)
    {
      global::System.IO.MemoryStream pooled = ProtocolParser.Stack.Pop();
      // Every field is written unconditionally, zeros included, so the output always carries all
      // fifteen keys.
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.TransportPlayerId);
      // A null string throws after the earlier fields have already been written, leaving a partial
      // message in the target stream.
      WriteRequiredString(stream, 18, instance.TransportPlayerName, "TransportPlayerName");
      WriteRequiredString(stream, 26, instance.TransportPlayerShortName, "TransportPlayerShortName");
      stream.WriteByte(32);
      // Casting a negative int to ulong sign-extends it to 64 bits, so it is encoded as a ten-byte
      // varint.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.TransportPosX);
      stream.WriteByte(40);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.TransportPosY);
      stream.WriteByte(48);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.BeTransportPlayerId);
      WriteRequiredString(stream, 58, instance.BeTransportPlayerName, "BeTransportPlayerName");
      WriteRequiredString(stream, 66, instance.BeTransportPlayerShortName, "BeTransportPlayerShortName");
      stream.WriteByte(72);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.BeTransportPosX);
      stream.WriteByte(80);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.BeTransportPosY);
      stream.WriteByte(88);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
      WriteRequiredString(stream, 98, instance.AllianceName, "AllianceName");
      WriteRequiredString(stream, 106, instance.AllianceShortName, "AllianceShortName");
      WriteRequiredString(stream, 114, instance.ResVo, "ResVo");
      stream.WriteByte(120);
      ProtocolParser.WriteUInt64(stream, (ulong)instance.TransportTime);
      ProtocolParser.Stack.Push(pooled);
    }

    private static void WriteRequiredString(global::System.IO.Stream stream, byte key, string value, string name)
    {
      // All five string properties pass through here, so any of them left null stops serialization
      // with an exception.
      if (value == null)
        throw new global::System.ArgumentNullException(name, "Required by proto specification.");
      stream.WriteByte(key);
      // The string is written as UTF-8 bytes behind a varint length. An empty string therefore
      // costs just the key byte plus a zero length.
      ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(value));
    }

    public static byte[] SerializeToBytes(TransportReport instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        // ToArray copies only the bytes written, giving a buffer sized to the message.
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, TransportReport instance)
    {
      // The message is serialized to a buffer first because its byte length must be known before
      // the varint length prefix is written ahead of it.
      byte[] data = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }
}
