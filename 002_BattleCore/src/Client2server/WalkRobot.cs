/*
 * Holds one walk record (start and goto coordinates, player and alliance ids, times, names, speed
 * and several target ids) and converts it to and from the Protocol Buffers wire format through
 * SilentOrbit's ProtocolParser. Every Deserialize overload ends in ReadField, called once per key,
 * either until the stream ends or, through ReadUntil, until an absolute position taken from a
 * length prefix or an explicit length. ReadField writes each decoded value onto the instance it is
 * given, so fields missing from the input keep whatever that instance already held, and a repeated
 * field ends with its last value. Serialize writes the fields in a fixed order with hand-encoded
 * key bytes, and SerializeToBytes and SerializeLengthDelimited buffer that output into a byte
 * array or a length-prefixed message.
 */
namespace Client2server {
  [global::System.Serializable]
  public class WalkRobot
  {
    /// <summary>
    /// Leaves every number at zero and every string null; Serialize throws on a null PlayerName or
    /// AllianceShortName, so a new instance can't be serialized until both are set.
    /// </summary>
    public WalkRobot() {}
    
    /// <summary>
    /// StartX is field 1 (key byte 8 = 1&lt;&lt;3 | 0, varint); each property's field number lives
    /// only in the key bytes in ReadField and Serialize, so renaming a property leaves the wire
    /// format alone but changing a key byte does not.
    /// </summary>
    private int _StartX;
    public int StartX
    {
      get { return _StartX; }
      set { _StartX = value; }
    }
    private int _StartY;
    public int StartY
    {
      get { return _StartY; }
      set { _StartY = value; }
    }
    private int _GotoX;
    public int GotoX
    {
      get { return _GotoX; }
      set { _GotoX = value; }
    }
    private int _GotoY;
    public int GotoY
    {
      get { return _GotoY; }
      set { _GotoY = value; }
    }
    private long _PlayerId;
    public long PlayerId
    {
      get { return _PlayerId; }
      set { _PlayerId = value; }
    }
    private long _AllianceId;
    public long AllianceId
    {
      get { return _AllianceId; }
      set { _AllianceId = value; }
    }
    private int _IsGetMainHero;
    public int IsGetMainHero
    {
      get { return _IsGetMainHero; }
      set { _IsGetMainHero = value; }
    }
    private long _StartTime;
    public long StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }
    private long _OverTime;
    public long OverTime
    {
      get { return _OverTime; }
      set { _OverTime = value; }
    }
    /// <summary>
    /// PlayerName is field 11 with key 90 = 11&lt;&lt;3 | 2, a length-delimited UTF-8 string, and
    /// Serialize requires it to be non-null.
    /// </summary>
    private string _PlayerName;
    public string PlayerName
    {
      get { return _PlayerName; }
      set { _PlayerName = value; }
    }
    private string _AllianceShortName;
    public string AllianceShortName
    {
      get { return _AllianceShortName; }
      set { _AllianceShortName = value; }
    }
    private long _WalkOnlyId;
    public long WalkOnlyId
    {
      get { return _WalkOnlyId; }
      set { _WalkOnlyId = value; }
    }
    private long _GroupId;
    public long GroupId
    {
      get { return _GroupId; }
      set { _GroupId = value; }
    }
    private int _IsAtkMonsterHome;
    public int IsAtkMonsterHome
    {
      get { return _IsAtkMonsterHome; }
      set { _IsAtkMonsterHome = value; }
    }
    /// <summary>
    /// TargetAllianceId is field 16, the first field whose key needs two varint bytes (128, 1), so
    /// ReadField reaches it through the decoded-key switch rather than the single-byte one.
    /// </summary>
    private long _TargetAllianceId;
    public long TargetAllianceId
    {
      get { return _TargetAllianceId; }
      set { _TargetAllianceId = value; }
    }
    private int _InitialWalkTime;
    public int InitialWalkTime
    {
      get { return _InitialWalkTime; }
      set { _InitialWalkTime = value; }
    }
    private int _KingHeroProtoId;
    public int KingHeroProtoId
    {
      get { return _KingHeroProtoId; }
      set { _KingHeroProtoId = value; }
    }
    /// <summary>
    /// RunType is field 7 (key 56), yet Serialize writes it between fields 18 and 20; that works
    /// because ReadField matches by key, not by position.
    /// </summary>
    private int _RunType;
    public int RunType
    {
      get { return _RunType; }
      set { _RunType = value; }
    }
    private int _GoRunType;
    public int GoRunType
    {
      get { return _GoRunType; }
      set { _GoRunType = value; }
    }
    private int _IsGetResHome;
    public int IsGetResHome
    {
      get { return _IsGetResHome; }
      set { _IsGetResHome = value; }
    }
    /// <summary>
    /// CurrentSpeed is the only float: field 22 with wire type 5, four little-endian bytes written
    /// by BinaryWriter and read back by BinaryReader.ReadSingle.
    /// </summary>
    private float _CurrentSpeed;
    public float CurrentSpeed
    {
      get { return _CurrentSpeed; }
      set { _CurrentSpeed = value; }
    }
    private int _PhotoId;
    public int PhotoId
    {
      get { return _PhotoId; }
      set { _PhotoId = value; }
    }
    private int _CellType;
    public int CellType
    {
      get { return _CellType; }
      set { _CellType = value; }
    }
    private int _Reslv;
    public int Reslv
    {
      get { return _Reslv; }
      set { _Reslv = value; }
    }
    private int _ResType;
    public int ResType
    {
      get { return _ResType; }
      set { _ResType = value; }
    }
    private int _BossId;
    public int BossId
    {
      get { return _BossId; }
      set { _BossId = value; }
    }
    private int _RelicId;
    public int RelicId
    {
      get { return _RelicId; }
      set { _RelicId = value; }
    }
    /// <summary>
    /// TargetPlayerName and TargetPlayerShortName (fields 29 and 30) are left out by Serialize when
    /// null, so decoding such a message leaves them at the instance's prior values.
    /// </summary>
    private string _TargetPlayerName;
    public string TargetPlayerName
    {
      get { return _TargetPlayerName; }
      set { _TargetPlayerName = value; }
    }
    private string _TargetPlayerShortName;
    public string TargetPlayerShortName
    {
      get { return _TargetPlayerShortName; }
      set { _TargetPlayerShortName = value; }
    }
    /// <summary>
    /// MassId is field 31, the highest field number, with key bytes 248, 1.
    /// </summary>
    private long _MassId;
    public long MassId
    {
      get { return _MassId; }
      set { _MassId = value; }
    }

    /// <summary>
    /// Reads keys until the stream reports its end, so the stream must hold exactly one message
    /// with nothing after it.
    /// </summary>
    public static WalkRobot Deserialize(global::System.IO.Stream stream)
    {
      return Deserialize(stream, new WalkRobot());
    }

    /// <summary>
    /// Expects a varint length prefix before the body, as written by SerializeLengthDelimited.
    /// </summary>
    public static WalkRobot DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      return DeserializeLengthDelimited(stream, new WalkRobot());
    }

    /// <summary>
    /// The caller gives the body length in bytes; no prefix is read.
    /// </summary>
    public static WalkRobot DeserializeLength(global::System.IO.Stream stream, int length)
    {
      return DeserializeLength(stream, length, new WalkRobot());
    }

    public static WalkRobot Deserialize(byte[] buffer)
    {
      return Deserialize(buffer, new WalkRobot());
    }

    /// <summary>
    /// The MemoryStream is disposed once reading ends, but the filled instance is still returned.
    /// </summary>
    public static WalkRobot Deserialize(byte[] buffer, WalkRobot instance)
    {
      using (var memory = new global::System.IO.MemoryStream(buffer))
      {
        Deserialize((global::System.IO.Stream)memory, instance);
      }
      return instance;
    }

    public static WalkRobot Deserialize(global::System.IO.Stream stream, WalkRobot instance)
    {
      // reader is used only for the fixed32 CurrentSpeed field; it reads from the same stream, so
      // it shares its position with the varint reads.
      var reader = new global::System.IO.BinaryReader(stream);
      while (true)
      {
        // A -1 here means the stream ended between two fields, which is the only way this loop
        // stops without an exception.
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        ReadField(stream, reader, keyByte, instance);
      }
      return instance;
    }

    public static WalkRobot DeserializeLengthDelimited(global::System.IO.Stream stream, WalkRobot instance)
    {
      var reader = new global::System.IO.BinaryReader(stream);
      // Example: a prefix byte 5 read at position 0 leaves Position at 1, so limit becomes 6 and
      // exactly five body bytes are read; the stream has to support Position.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      return ReadUntil(stream, reader, limit, instance);
    }

    public static WalkRobot DeserializeLength(global::System.IO.Stream stream, int length, WalkRobot instance)
    {
      var reader = new global::System.IO.BinaryReader(stream);
      // limit is an absolute stream position, not a count of bytes left.
      long limit = stream.Position + length;
      return ReadUntil(stream, reader, limit, instance);
    }

    private static WalkRobot ReadUntil(global::System.IO.Stream stream, global::System.IO.BinaryReader reader, long limit, WalkRobot instance)
    {
      while (true)
      {
        // A value that runs past limit is seen only at the next key boundary, where Position >
        // limit throws; Position == limit is the clean end.
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        // Unlike Deserialize, running out of bytes before limit is an error, since the declared
        // length promised more data.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        ReadField(stream, reader, keyByte, instance);
      }
      return instance;
    }

    private static void ReadField(global::System.IO.Stream stream, global::System.IO.BinaryReader reader, int keyByte, WalkRobot instance)
    {
      // Fields 1 to 15 sent with their expected wire type have one-byte keys equal to field<<3 |
      // wireType, matched here without decoding; for example 90 = 11<<3 | 2 is field 11,
      // length-delimited.
      switch (keyByte)
      {
        case 8:
          // ReadUInt64 returns the raw 64-bit value and the int cast keeps its low 32 bits, which
          // brings back negatives: Serialize turns -1 into 0xFFFFFFFFFFFFFFFF, a ten-byte varint,
          // and this cast yields -1 again.
          instance.StartX = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 16:
          instance.StartY = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 24:
          instance.GotoX = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 32:
          instance.GotoY = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 40:
          instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 48:
          instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 56:
          instance.RunType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 64:
          instance.IsGetMainHero = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 72:
          instance.StartTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 80:
          instance.OverTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 90:
          instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          return;
        case 98:
          instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          return;
        case 104:
          instance.WalkOnlyId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 112:
          instance.GroupId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 120:
          instance.IsAtkMonsterHome = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
      }

      // Any other key byte, whether the first of a two-byte key for fields 16 and up or a low
      // field with an unexpected wire type, is decoded here; ReadKey receives the byte already
      // read and takes any further key bytes from stream.
      global::SilentOrbit.ProtocolBuffers.Key key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
      bool isVarint = key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Varint;
      bool isText = key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited;
      switch (key.Field)
      {
        // Field number 0 never occurs in valid protobuf data, so it is treated as a misaligned or
        // corrupt stream.
        case 0:
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        case 16:
          if (isVarint)
            instance.TargetAllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 17:
          if (isVarint)
            instance.InitialWalkTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 18:
          if (isVarint)
            instance.KingHeroProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 20:
          if (isVarint)
            instance.GoRunType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 21:
          if (isVarint)
            instance.IsGetResHome = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 22:
          // Wire type 5 means four fixed bytes, which ReadSingle reads as a little-endian float.
          if (key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.Fixed32)
            instance.CurrentSpeed = reader.ReadSingle();
          return;
        case 23:
          if (isVarint)
            instance.PhotoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 24:
          if (isVarint)
            instance.CellType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 25:
          if (isVarint)
            instance.Reslv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 26:
          if (isVarint)
            instance.ResType = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 27:
          if (isVarint)
            instance.BossId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 28:
          if (isVarint)
            instance.RelicId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        case 29:
          if (isText)
            instance.TargetPlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          return;
        case 30:
          if (isText)
            instance.TargetPlayerShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          return;
        case 31:
          if (isVarint)
            instance.MassId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          return;
        default:
          // Unknown field numbers, including 19 and any field 1 to 15 that arrived with an
          // unexpected wire type, are skipped through SkipKey so that later fields still parse.
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          return;
      }
    }

    private static void WriteVarint(global::System.IO.Stream stream, byte[] key, ulong value)
    {
      // key holds the key already varint-encoded by the caller, one or two bytes.
      stream.Write(key, 0, key.Length);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, value);
    }

    private static void WriteText(global::System.IO.Stream stream, byte[] key, string value)
    {
      stream.Write(key, 0, key.Length);
      // Strings go out as length-delimited UTF-8 bytes, the form ReadString reads back.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(value));
    }

    public static void Serialize(global::System.IO.Stream stream, WalkRobot instance)
    {
      // writer is needed only to put CurrentSpeed out as four raw float bytes.
      var writer = new global::System.IO.BinaryWriter(stream);
      global::System.IO.MemoryStream pooled = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      // Every numeric field is written even when zero, and negative ints are sign-extended by the
      // ulong cast into ten-byte varints.
      WriteVarint(stream, new byte[] { 8 }, (ulong)instance.StartX);
      WriteVarint(stream, new byte[] { 16 }, (ulong)instance.StartY);
      WriteVarint(stream, new byte[] { 24 }, (ulong)instance.GotoX);
      WriteVarint(stream, new byte[] { 32 }, (ulong)instance.GotoY);
      WriteVarint(stream, new byte[] { 40 }, (ulong)instance.PlayerId);
      WriteVarint(stream, new byte[] { 48 }, (ulong)instance.AllianceId);
      WriteVarint(stream, new byte[] { 64 }, (ulong)instance.IsGetMainHero);
      WriteVarint(stream, new byte[] { 72 }, (ulong)instance.StartTime);
      WriteVarint(stream, new byte[] { 80 }, (ulong)instance.OverTime);
      // By the time this throws, fields 1 to 10 are already in stream, so the caller's stream
      // holds a partial message.
      if (instance.PlayerName == null)
        throw new global::System.ArgumentNullException("PlayerName", "Required by proto specification.");
      WriteText(stream, new byte[] { 90 }, instance.PlayerName);
      if (instance.AllianceShortName == null)
        throw new global::System.ArgumentNullException("AllianceShortName", "Required by proto specification.");
      WriteText(stream, new byte[] { 98 }, instance.AllianceShortName);
      WriteVarint(stream, new byte[] { 104 }, (ulong)instance.WalkOnlyId);
      WriteVarint(stream, new byte[] { 112 }, (ulong)instance.GroupId);
      WriteVarint(stream, new byte[] { 120 }, (ulong)instance.IsAtkMonsterHome);
      // Two-byte keys are varints: 128, 1 decodes to 0 + 1*128 = 128 = 16<<3 | 0, field 16 varint.
      WriteVarint(stream, new byte[] { 128, 1 }, (ulong)instance.TargetAllianceId);
      WriteVarint(stream, new byte[] { 136, 1 }, (ulong)instance.InitialWalkTime);
      WriteVarint(stream, new byte[] { 144, 1 }, (ulong)instance.KingHeroProtoId);
      WriteVarint(stream, new byte[] { 56 }, (ulong)instance.RunType);
      WriteVarint(stream, new byte[] { 160, 1 }, (ulong)instance.GoRunType);
      WriteVarint(stream, new byte[] { 168, 1 }, (ulong)instance.IsGetResHome);
      // 181, 1 decodes to 53 + 128 = 181 = 22<<3 | 5, field 22 fixed32, written byte by byte
      // before the four float bytes.
      stream.WriteByte(181);
      stream.WriteByte(1);
      writer.Write(instance.CurrentSpeed);
      WriteVarint(stream, new byte[] { 184, 1 }, (ulong)instance.PhotoId);
      WriteVarint(stream, new byte[] { 192, 1 }, (ulong)instance.CellType);
      WriteVarint(stream, new byte[] { 200, 1 }, (ulong)instance.Reslv);
      WriteVarint(stream, new byte[] { 208, 1 }, (ulong)instance.ResType);
      WriteVarint(stream, new byte[] { 216, 1 }, (ulong)instance.BossId);
      WriteVarint(stream, new byte[] { 224, 1 }, (ulong)instance.RelicId);
      // Both target names are optional; a null one is left out of the output instead of throwing.
      if (instance.TargetPlayerName != null)
        WriteText(stream, new byte[] { 234, 1 }, instance.TargetPlayerName);
      if (instance.TargetPlayerShortName != null)
        WriteText(stream, new byte[] { 242, 1 }, instance.TargetPlayerShortName);
      WriteVarint(stream, new byte[] { 248, 1 }, (ulong)instance.MassId);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(pooled);
    }

    public static byte[] SerializeToBytes(WalkRobot instance)
    {
      using (var memory = new global::System.IO.MemoryStream())
      {
        Serialize(memory, instance);
        // ToArray copies the written bytes out before the MemoryStream is disposed.
        return memory.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, WalkRobot instance)
    {
      // The whole message is buffered first because its length must be written before the body.
      byte[] data = SerializeToBytes(instance);
      // This varint prefix is the one DeserializeLengthDelimited reads with ReadUInt32 to compute
      // its limit.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }
  
}
