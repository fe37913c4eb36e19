/*
 * Defines three message classes that convert between plain integer and string fields and the
 * Protocol Buffers wire format, using the SilentOrbit ProtocolParser helpers to read and write
 * varints, strings and skipped values. Each class follows the same read path. The Deserialize,
 * DeserializeLengthDelimited and DeserializeLength overloads that take no instance create a fresh
 * one and pass it to the matching overload that fills an existing instance, and the byte-array
 * overloads wrap the buffer in a MemoryStream and use the stream reader. Writing runs the other
 * way: Serialize emits every field in field-number order, SerializeToBytes captures that output in
 * memory, and SerializeLengthDelimited puts the byte length in front so DeserializeLengthDelimited
 * can find where the message ends.
 */
namespace Client2server {

/// <summary>
/// Four varint fields numbered 1 to 4 on the wire. All are plain ints with no range checks, so any
/// values the caller sets, including negatives, are written exactly as given.
/// </summary>
[global::System.Serializable]
public class SoliderInfoForReport {
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int protoId;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int totalNum;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int woundedNum;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int diedNum;

  public SoliderInfoForReport() {}

  
  public int ProtoId {
    get {
      return protoId;
    }
    set {
      protoId = value;
    }
  }

  
  public int TotalNum {
    get {
      return totalNum;
    }
    set {
      totalNum = value;
    }
  }

  
  public int WoundedNum {
    get {
      return woundedNum;
    }
    set {
      woundedNum = value;
    }
  }

  
  public int DiedNum {
    get {
      return diedNum;
    }
    set {
      diedNum = value;
    }
  }

  /// <summary>
  /// Reads until the stream ends, so the stream must hold exactly one message and nothing after it;
  /// an empty stream yields an instance with every field zero.
  /// </summary>
  public static SoliderInfoForReport Deserialize(global::System.IO.Stream stream) {
    var instance = new SoliderInfoForReport();
    Deserialize(stream, instance);
    return instance;
  }

  public static SoliderInfoForReport DeserializeLengthDelimited(global::System.IO.Stream stream) {
    var instance = new SoliderInfoForReport();
    DeserializeLengthDelimited(stream, instance);
    return instance;
  }

  /// <summary>
  /// length counts bytes from the stream's current Position, so the stream must support Position.
  /// </summary>
  public static SoliderInfoForReport DeserializeLength(global::System.IO.Stream stream, int length) {
    var instance = new SoliderInfoForReport();
    DeserializeLength(stream, length, instance);
    return instance;
  }

  /// <summary>
  /// The using statement covers only the next statement, so the MemoryStream is disposed once
  /// parsing finishes and before the instance is returned.
  /// </summary>
  public static SoliderInfoForReport Deserialize(byte[] buffer) {
    var instance = new SoliderInfoForReport();
    using (var ms = new global::System.IO.MemoryStream(buffer))
    Deserialize(ms, instance);
    return instance;
  }

  /// <summary>
  /// Fills the caller's instance in place: fields absent from the buffer keep whatever values the
  /// instance already had.
  /// </summary>
  public static SoliderInfoForReport Deserialize(byte[] buffer, SoliderInfoForReport instance) {
    using (var ms = new global::System.IO.MemoryStream(buffer))
    return Deserialize(ms, instance);
  }

  /// <summary>
  /// Fields may arrive in any order, and a field seen twice keeps its last value because each case
  /// simply assigns.
  /// </summary>
  public static SoliderInfoForReport Deserialize(global::System.IO.Stream stream, SoliderInfoForReport instance) {
    while (true)
    {
      // ReadByte returns -1 only at end of stream, which is the normal way this overload finishes.
      var keyByte = stream.ReadByte();
      if (keyByte == -1)
        break;
      

      // Each case value is a whole key: the field number shifted left three bits, with the wire
      // type in the low bits. Here 8 is field 1, 16 is field 2, 24 is field 3 and 32 is field 4,
      // all wire type 0 (varint). Field numbers up to 15 fit in one key byte, which is why a
      // single ReadByte can match them.
      switch (keyByte)
      {
        case 8:
          // The varint is read as 64 bits and cast to int, which keeps the low 32 bits. A negative
          // value that Serialize wrote as a sign-extended ten-byte varint, such as -1 stored as
          // all ones, casts back to -1.
          instance.ProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.TotalNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 24:
          instance.WoundedNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 32:
          instance.DiedNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          // Any other byte lands here, including a known field arriving with another wire type,
          // such as 10 (field 1, length-delimited). ReadKey continues from the byte already
          // consumed to decode a multi-byte key, and SkipKey discards the value according to its
          // wire type so later fields stay aligned.
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          // Field number 0 is never valid in the format, so it signals a corrupted or misaligned
          // stream rather than an unknown field.
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }
  
    return instance;
  }

  public static SoliderInfoForReport DeserializeLengthDelimited(global::System.IO.Stream stream, SoliderInfoForReport instance) {
    // The prefix is the body length as a varint, as written by SerializeLengthDelimited. Adding
    // the position after the prefix gives the absolute offset where this message stops: a prefix
    // of 8 read when Position reaches 1 gives a limit of 9.
    long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
    limit += stream.Position;
    while (true)
    {
      // Landing exactly on the limit ends the message. Being past it means a field value ran over
      // the declared length, which raises an error instead of reading on into the next message.
      if (stream.Position >= limit)
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      // Unlike the unbounded overload, running out of bytes before the limit is an error, because
      // the prefix promised more data.
      var keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();
      switch (keyByte)
      {
        case 8:
          instance.ProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.TotalNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 24:
          instance.WoundedNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 32:
          instance.DiedNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }
  
    return instance;
  }

  public static SoliderInfoForReport DeserializeLength(global::System.IO.Stream stream, int length, SoliderInfoForReport instance) {
    // Same bounded loop as DeserializeLengthDelimited, but the caller supplies the body length
    // instead of a prefix being read. A length of 0 returns at once with the instance unchanged,
    // and a negative length puts Position past the limit, which throws "Read past max limit".
    long limit = stream.Position + length;
    while (true)
    {
      if (stream.Position >= limit)
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      int keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();
      switch (keyByte)
      {
        case 8:
          instance.ProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.TotalNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 24:
          instance.WoundedNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 32:
          instance.DiedNum = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }
  
    return instance;
  }

  /// <summary>
  /// Writes all four fields every time, including zeros, each as its key byte followed by a varint.
  /// With every field 0 the output is the 8 bytes 08 00 10 00 18 00 20 00; with ProtoId set to 300,
  /// the first field instead encodes as 08 AC 02.
  /// </summary>
  public static void Serialize(global::System.IO.Stream stream, SoliderInfoForReport instance) {
    var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    stream.WriteByte(8);
    // Casting a negative int to ulong sign-extends it, so a negative value takes ten varint bytes.
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ProtoId);
    stream.WriteByte(16);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.TotalNum);
    stream.WriteByte(24);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.WoundedNum);
    stream.WriteByte(32);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.DiedNum);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
  }

  /// <summary>
  /// Buffers the message in memory so its length is known, and ToArray copies the written bytes
  /// before the stream is disposed.
  /// </summary>
  public static byte[] SerializeToBytes(SoliderInfoForReport instance) {
    using (var ms = new global::System.IO.MemoryStream())
    {
      Serialize(ms, instance);
      return ms.ToArray();
    }
  }

  /// <summary>
  /// The length prefix is needed because the message has no end marker. For an all-zero instance
  /// this writes 08 followed by the 8 body bytes, 9 bytes in total, which
  /// DeserializeLengthDelimited reads back.
  /// </summary>
  public static void SerializeLengthDelimited(global::System.IO.Stream stream, SoliderInfoForReport instance) {
    var data = SoliderInfoForReport.SerializeToBytes(instance);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
    stream.Write(data, 0, data.Length);
  }
}
  
/// <summary>
/// Two varint fields, numbered 1 and 2, read and written the same way as in the other classes in
/// this namespace.
/// </summary>
[global::System.Serializable]
public class HeroEquipVo {

  

  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int heroTrophiesId;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int advLv;
  

  public HeroEquipVo() {}

  
  public int HeroTrophiesId {
    get {
      return heroTrophiesId;
    }
    set {
      heroTrophiesId = value;
    }
  }

  
  public int AdvLv {
    get {
      return advLv;
    }
    set {
      advLv = value;
    }
  }
  

  public static HeroEquipVo Deserialize(global::System.IO.Stream stream) {
    var instance = new HeroEquipVo();
    Deserialize(stream, instance);
    return instance;
  }

  public static HeroEquipVo DeserializeLengthDelimited(global::System.IO.Stream stream) {
    var instance = new HeroEquipVo();
    DeserializeLengthDelimited(stream, instance);
    return instance;
  }

  public static HeroEquipVo DeserializeLength(global::System.IO.Stream stream, int length) {
    var instance = new HeroEquipVo();
    DeserializeLength(stream, length, instance);
    return instance;
  }

  public static HeroEquipVo Deserialize(byte[] buffer) {
    var instance = new HeroEquipVo();
    using (var ms = new global::System.IO.MemoryStream(buffer))
    Deserialize(ms, instance);
    return instance;
  }

  public static HeroEquipVo Deserialize(byte[] buffer, HeroEquipVo instance) {
    using (var ms = new global::System.IO.MemoryStream(buffer))
    return Deserialize(ms, instance);
  }

  /// <summary>
  /// Field 1 arrives as key byte 8 and field 2 as key byte 16. Bytes 24 and 32, which other classes
  /// here treat as fields, are unknown to this class and go through the skip branch.
  /// </summary>
  public static HeroEquipVo Deserialize(global::System.IO.Stream stream, HeroEquipVo instance) {
    while (true)
    {
      int keyByte = stream.ReadByte();
      if (keyByte == -1)
        break;

      switch (keyByte)
      {
        case 8:
          instance.HeroTrophiesId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.AdvLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }

    return instance;
  }

  /// <summary>
  /// A zero prefix gives a limit equal to the current position, so the first check ends the loop
  /// and the instance keeps its previous values.
  /// </summary>
  public static HeroEquipVo DeserializeLengthDelimited(global::System.IO.Stream stream, HeroEquipVo instance) {
    long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
    limit += stream.Position;
    while (true)
    {
      if (stream.Position >= limit)
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      var keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();
      switch (keyByte)
      {
        case 8:
          instance.HeroTrophiesId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.AdvLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }

    return instance;
  }

  /// <summary>
  /// Ending exactly at Position + length is required; a field value that crosses that point is
  /// reported as "Read past max limit" at the next check.
  /// </summary>
  public static HeroEquipVo DeserializeLength(global::System.IO.Stream stream, int length, HeroEquipVo instance) {
    long limit = stream.Position + length;
    while (true)
    {
      if (stream.Position >= limit)
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      var keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();
      switch (keyByte)
      {
        case 8:
          instance.HeroTrophiesId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.AdvLv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }

    return instance;
  }

  /// <summary>
  /// For HeroTrophiesId 5 and AdvLv 1 the output is the four bytes 08 05 10 01.
  /// </summary>
  public static void Serialize(global::System.IO.Stream stream, HeroEquipVo instance) {
    var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    stream.WriteByte(8);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.HeroTrophiesId);
    stream.WriteByte(16);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AdvLv);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
  }

  public static byte[] SerializeToBytes(HeroEquipVo instance) {
    using (var ms = new global::System.IO.MemoryStream())
    {
      Serialize(ms, instance);
      return ms.ToArray();
    }
  }

  /// <summary>
  /// For an all-zero instance the prefix is 04, followed by the four body bytes 08 00 10 00.
  /// </summary>
  public static void SerializeLengthDelimited(global::System.IO.Stream stream, HeroEquipVo instance) {
    var data = HeroEquipVo.SerializeToBytes(instance);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
    stream.Write(data, 0, data.Length);
  }
}

/// <summary>
/// Five varint fields plus a length-delimited UTF-8 string at field 5. Id is 64-bit, and the other
/// numbers are 32-bit.
/// </summary>
[global::System.Serializable]
public class MarkInfo {

  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int landX;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int landY;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int areaNo;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  int group;
  /// <summary>
  /// Starts null, and Serialize throws while it is still null. An instance that is freshly
  /// constructed, or decoded from data without field 5, needs Name set before it is written.
  /// </summary>
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  string name;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  long id = (long)0L;

  public MarkInfo() {}

  
  public int LandX {
    get {
      return landX;
    }
    set {
      landX = value;
    }
  }

  
  public int LandY {
    get {
      return landY;
    }
    set {
      landY = value;
    }
  }

  
  public int AreaNo {
    get {
      return areaNo;
    }
    set {
      areaNo = value;
    }
  }

  
  public int Group {
    get {
      return group;
    }
    set {
      group = value;
    }
  }

  
  public string Name {
    get {
      return name;
    }
    set {
      name = value;
    }
  }

  
  public long Id {
    get {
      return id;
    }
    set {
      id = value;
    }
  }

  public static MarkInfo Deserialize(global::System.IO.Stream stream) {
    var instance = new MarkInfo();
    Deserialize(stream, instance);
    return instance;
  }

  public static MarkInfo DeserializeLengthDelimited(global::System.IO.Stream stream) {
    var instance = new MarkInfo();
    DeserializeLengthDelimited(stream, instance);
    return instance;
  }

  public static MarkInfo DeserializeLength(global::System.IO.Stream stream, int length) {
    var instance = new MarkInfo();
    DeserializeLength(stream, length, instance);
    return instance;
  }

  public static MarkInfo Deserialize(byte[] buffer) {
    var instance = new MarkInfo();
    using (var ms = new global::System.IO.MemoryStream(buffer))
    Deserialize(ms, instance);
    return instance;
  }

  public static MarkInfo Deserialize(byte[] buffer, MarkInfo instance) {
    using (var ms = new global::System.IO.MemoryStream(buffer))
    return Deserialize(ms, instance);
  }

  public static MarkInfo Deserialize(global::System.IO.Stream stream, MarkInfo instance) {
    while (true)
    {
      int keyByte = stream.ReadByte();
      if (keyByte == -1)
        break;
      
      switch (keyByte)
      {
        case 8:
          instance.LandX = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.LandY = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 24:
          instance.AreaNo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 32:
          instance.Group = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        // 42 is field 5 with wire type 2: ReadString reads a varint byte count and then that many
        // bytes as text. 48 is field 6, a varint read at the full 64 bits.
        case 42:
          instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        case 48:
          // The cast from ulong to long keeps all 64 bits, so a negative Id written as a
          // sign-extended varint comes back unchanged.
          instance.Id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }

    return instance;
  }

  public static MarkInfo DeserializeLengthDelimited(global::System.IO.Stream stream, MarkInfo instance) {
    long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
    limit += stream.Position;
    while (true)
    {
      if (stream.Position >= limit)
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      var keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();
      switch (keyByte)
      {
        case 8:
          instance.LandX = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.LandY = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 24:
          instance.AreaNo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 32:
          instance.Group = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 42:
          instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        case 48:
          instance.Id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }

    return instance;
  }

  public static MarkInfo DeserializeLength(global::System.IO.Stream stream, int length, MarkInfo instance) {
    long limit = stream.Position + length;
    while (true)
    {
      if (stream.Position >= limit)
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      int keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();
      switch (keyByte)
      {
        case 8:
          instance.LandX = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 16:
          instance.LandY = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 24:
          instance.AreaNo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 32:
          instance.Group = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        case 42:
          instance.Name = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        case 48:
          instance.Id = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        default:
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0)
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
          continue;
      }
    }

    return instance;
  }

  /// <summary>
  /// Fields are written in order 1 to 6, matching the key bytes the readers switch on. The readers
  /// accept fields in any order.
  /// </summary>
  public static void Serialize(global::System.IO.Stream stream, MarkInfo instance) {
    var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    stream.WriteByte(8);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.LandX);
    stream.WriteByte(16);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.LandY);
    stream.WriteByte(24);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AreaNo);
    stream.WriteByte(32);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Group);
    // Name is the only field checked for null. When this throws, the four integer fields are
    // already in the stream, so a caller writing into a shared stream keeps those bytes.
    if(instance.Name == null)
      throw new global::System.ArgumentNullException("Name", "Required by proto specification.");
    stream.WriteByte(42);
    // WriteBytes writes the byte count as a varint and then the UTF-8 bytes, so the prefix counts
    // bytes, not characters: a two-character name whose characters need three bytes each gets a
    // prefix of 6.
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
    stream.WriteByte(48);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Id);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
  }

  public static byte[] SerializeToBytes(MarkInfo instance) {
    using (var ms = new global::System.IO.MemoryStream())
    {
      Serialize(ms, instance);
      return ms.ToArray();
    }
  }

  /// <summary>
  /// The whole body is built in memory first because the prefix must come before the body, and the
  /// body's length is known only after it has been written.
  /// </summary>
  public static void SerializeLengthDelimited(global::System.IO.Stream stream, MarkInfo instance) {
    var data = MarkInfo.SerializeToBytes(instance);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
    stream.Write(data, 0, data.Length);
  }
}
}
