/*
 * Converts two message types to and from the protocol buffers wire format: a hero's fight setup
 * (ids, level, rank, star, position and three skill id lists) and a reply holding a result code
 * plus a list of fight reports. Each class has convenience entry points that either create an
 * instance or wrap a byte array in a MemoryStream, and these all lead to one of two core readers.
 * Deserialize(stream, instance) reads until the stream ends, while ReadUntil stops at a byte limit
 * set by a length prefix or an explicit length. Writing goes through Serialize, with
 * SerializeToBytes and SerializeLengthDelimited built on top. Both Serialize methods borrow a
 * MemoryStream from ProtocolParser.Stack and push it back at the end.
 */
namespace Client2server
{
  /// <summary>
  /// Holds one hero's setup as eight protobuf fields numbered 1 to 8, all varints. The three skill
  /// lists are repeated fields written with one key per element, not packed.
  /// </summary>
  [global::System.Serializable]
  public class HeroFightHeroInfo
  {
    public HeroFightHeroInfo() {}
    
    private int _ProtoId;
    public int ProtoId
    {
      get { return _ProtoId; }
      set { _ProtoId = value; }
    }
    private int _Lv;
    public int Lv
    {
      get { return _Lv; }
      set { _Lv = value; }
    }
    private int _Rank;
    public int Rank
    {
      get { return _Rank; }
      set { _Rank = value; }
    }
    private int _Star;
    public int Star
    {
      get { return _Star; }
      set { _Star = value; }
    }
    private int _Pos;
    public int Pos
    {
      get { return _Pos; }
      set { _Pos = value; }
    }
    /// <summary>
    /// Stays null on a new instance until a Deserialize or ReadUntil call creates it. Serialize
    /// treats a null list the same as an empty one and writes nothing for it.
    /// </summary>
    private global::System.Collections.Generic.List<int> _UniqueSkillList;
    public global::System.Collections.Generic.List<int> UniqueSkillList
    {
      get { return _UniqueSkillList; }
      set { _UniqueSkillList = value; }
    }
  
    private global::System.Collections.Generic.List<int> _ActiveSkillList;
    public global::System.Collections.Generic.List<int> ActiveSkillList
    {
      get { return _ActiveSkillList; }
      set { _ActiveSkillList = value; }
    }
  
    private global::System.Collections.Generic.List<int> _PassiveSkillList;
    public global::System.Collections.Generic.List<int> PassiveSkillList
    {
      get { return _PassiveSkillList; }
      set { _PassiveSkillList = value; }
    }

    /// <summary>
    /// Reads to the end of the stream, so the stream must contain only this message. Use
    /// DeserializeLengthDelimited when other data follows.
    /// </summary>
    public static HeroFightHeroInfo Deserialize(global::System.IO.Stream stream)
    {
      var instance = new HeroFightHeroInfo();
      Deserialize(stream, instance);
      return instance;
    }

    public static HeroFightHeroInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new HeroFightHeroInfo();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static HeroFightHeroInfo DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new HeroFightHeroInfo();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static HeroFightHeroInfo Deserialize(byte[] buffer)
    {
      var instance = new HeroFightHeroInfo();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Fills the given instance rather than a new one. List fields gain the decoded entries on top
    /// of what they already held, and scalars absent from the buffer keep their old values.
    /// </summary>
    public static HeroFightHeroInfo Deserialize(byte[] buffer, HeroFightHeroInfo instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static HeroFightHeroInfo Deserialize(global::System.IO.Stream stream, HeroFightHeroInfo instance)
    {
      // The lists are created before reading because the repeated-field cases below call Add on
      // them directly.
      if (instance.UniqueSkillList == null)
        instance.UniqueSkillList = new global::System.Collections.Generic.List<int>();
      if (instance.ActiveSkillList == null)
        instance.ActiveSkillList = new global::System.Collections.Generic.List<int>();
      if (instance.PassiveSkillList == null)
        instance.PassiveSkillList = new global::System.Collections.Generic.List<int>();
      while (true)
      {
        // A key byte is (field number << 3) | wire type. Reaching the end of the stream between
        // fields is the normal way this loop finishes.
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          // Fast path for single-byte keys: 8 is field 1 with wire type 0 (varint), 16 is field 2,
          // and so on up to 64 for field 8. The varint is read as 64 bits and cast to int, so a
          // negative value written as ten bytes by Serialize comes back unchanged; for example, -1
          // reads as 0xFFFFFFFFFFFFFFFF and truncates to -1.
          case 8:
            instance.ProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Lv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Star = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.Pos = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Each occurrence of key 48 appends one skill id, so the list keeps the order in which
          // the keys appear in the stream.
          case 48:
            instance.UniqueSkillList.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 56:
            instance.ActiveSkillList.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 64:
            instance.PassiveSkillList.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
        }
        // Keys not matched above (unknown fields, other wire types, or keys longer than one byte)
        // are decoded in full and their payload skipped, so messages carrying extra fields can
        // still be read.
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        // Field number 0 is never valid in protobuf, so it signals a misaligned or corrupt stream.
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static HeroFightHeroInfo DeserializeLengthDelimited(global::System.IO.Stream stream, HeroFightHeroInfo instance)
    {
      // The length prefix is a varint; adding the position after it gives the absolute end. For
      // example, prefix byte 0x05 read at position 10 leaves Position at 11 and sets limit to 16.
      // The stream must support Position.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      return ReadUntil(stream, limit, instance);
    }

    public static HeroFightHeroInfo DeserializeLength(global::System.IO.Stream stream, int length, HeroFightHeroInfo instance)
    {
      // No prefix is read here: the caller supplies the message size, and the limit is measured
      // from the current position.
      long limit = stream.Position + length;
      return ReadUntil(stream, limit, instance);
    }

    /// <summary>
    /// Handles fields the same way as Deserialize(stream, instance), but within a bound. It stops
    /// exactly at limit, throws if a field ran past it, and treats end of stream before limit as
    /// truncated input.
    /// </summary>
    private static HeroFightHeroInfo ReadUntil(global::System.IO.Stream stream, long limit, HeroFightHeroInfo instance)
    {
      if (instance.UniqueSkillList == null)
        instance.UniqueSkillList = new global::System.Collections.Generic.List<int>();
      if (instance.ActiveSkillList == null)
        instance.ActiveSkillList = new global::System.Collections.Generic.List<int>();
      if (instance.PassiveSkillList == null)
        instance.PassiveSkillList = new global::System.Collections.Generic.List<int>();
      while (true)
      {
        // Position can pass limit only when the last value read crossed the boundary, which means
        // the declared length and the content disagree.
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
          case 8:
            instance.ProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Lv = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.Rank = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 32:
            instance.Star = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.Pos = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 48:
            instance.UniqueSkillList.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 56:
            instance.ActiveSkillList.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 64:
            instance.PassiveSkillList.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
        }
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    /// <summary>
    /// Writes every scalar field even when it is zero, each as its key byte followed by a varint;
    /// for example, ProtoId 150 becomes 08 96 01. No length prefix is written, so the output is
    /// read back either to end of stream or with a length supplied from elsewhere.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, HeroFightHeroInfo instance)
    {
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ProtoId);
      stream.WriteByte(16);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Lv);
      stream.WriteByte(24);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Rank);
      stream.WriteByte(32);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Star);
      stream.WriteByte(40);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Pos);
      if (instance.UniqueSkillList != null)
      {
        foreach (int skill in instance.UniqueSkillList)
        {
          stream.WriteByte(48);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)skill);
        }
      }
      if (instance.ActiveSkillList != null)
      {
        foreach (int skill in instance.ActiveSkillList)
        {
          stream.WriteByte(56);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)skill);
        }
      }
      if (instance.PassiveSkillList != null)
      {
        foreach (int skill in instance.PassiveSkillList)
        {
          stream.WriteByte(64);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)skill);
        }
      }
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Serializes into a fresh MemoryStream and copies out only the written bytes with ToArray.
    /// </summary>
    public static byte[] SerializeToBytes(HeroFightHeroInfo instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// The message is built into a temporary array first because its length must be written, as a
    /// varint, before its bytes. DeserializeLengthDelimited reads this layout back.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, HeroFightHeroInfo instance)
    {
      var data = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }
  
  /// <summary>
  /// Reply message with a result code in field 1 (varint) and repeated fight reports in field 2,
  /// each carried as a length-delimited embedded message.
  /// </summary>
  [global::System.Serializable]
  public class GetHeroFightReportRt
  {
    public GetHeroFightReportRt() {}
    
    private int _Rt;
    public int Rt
    {
      get { return _Rt; }
      set { _Rt = value; }
    }
    /// <summary>
    /// Null until a read creates it. Serialize writes nothing for a null or empty list.
    /// </summary>
    private global::System.Collections.Generic.List<HeroFightReport> _Report;
    public global::System.Collections.Generic.List<HeroFightReport> Report
    {
      get { return _Report; }
      set { _Report = value; }
    }

    public static GetHeroFightReportRt Deserialize(global::System.IO.Stream stream)
    {
      var instance = new GetHeroFightReportRt();
      Deserialize(stream, instance);
      return instance;
    }

    public static GetHeroFightReportRt DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new GetHeroFightReportRt();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static GetHeroFightReportRt DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new GetHeroFightReportRt();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static GetHeroFightReportRt Deserialize(byte[] buffer)
    {
      var instance = new GetHeroFightReportRt();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static GetHeroFightReportRt Deserialize(byte[] buffer, GetHeroFightReportRt instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// As in HeroFightHeroInfo, a repeated Rt key overwrites the earlier value while each Report
    /// key appends, and scalars are never reset before reading.
    /// </summary>
    public static GetHeroFightReportRt Deserialize(global::System.IO.Stream stream, GetHeroFightReportRt instance)
    {
      if (instance.Report == null)
        instance.Report = new global::System.Collections.Generic.List<HeroFightReport>();
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          case 8:
            instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Key 18 is field 2 with wire type 2 (length-delimited). Each occurrence adds one
          // report, built by HeroFightReport.DeserializeLengthDelimited from the stream positioned
          // at that report's length prefix.
          case 18:
            instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
            continue;
        }
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static GetHeroFightReportRt DeserializeLengthDelimited(global::System.IO.Stream stream, GetHeroFightReportRt instance)
    {
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      return ReadUntil(stream, limit, instance);
    }

    public static GetHeroFightReportRt DeserializeLength(global::System.IO.Stream stream, int length, GetHeroFightReportRt instance)
    {
      long limit = stream.Position + length;
      return ReadUntil(stream, limit, instance);
    }

    private static GetHeroFightReportRt ReadUntil(global::System.IO.Stream stream, long limit, GetHeroFightReportRt instance)
    {
      if (instance.Report == null)
        instance.Report = new global::System.Collections.Generic.List<HeroFightReport>();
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
          case 8:
            instance.Rt = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            // If a report's bytes run past this message's limit, the Position check at the top of
            // the next iteration throws.
            instance.Report.Add(HeroFightReport.DeserializeLengthDelimited(stream));
            continue;
        }
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    /// <summary>
    /// Writes Rt unconditionally, then one key-18 record per report: key byte, varint length,
    /// embedded bytes.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, GetHeroFightReportRt instance)
    {
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Rt);
      if (instance.Report != null)
      {
        foreach (var report in instance.Report)
        {
          stream.WriteByte(18);
          // The pooled stream is reused for every report, so it is emptied first. Without this,
          // each report's bytes would follow the previous ones and the written length would cover
          // both.
          msField.SetLength(0);
          HeroFightReport.Serialize(msField, report);
          // The length comes from Length, not from the capacity. GetBuffer is read only up to that
          // length because the underlying array can be larger than the written data; for example,
          // a 37-byte report writes prefix 0x25 followed by 37 bytes.
          uint length = (uint)msField.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, length);
          stream.Write(msField.GetBuffer(), 0, (int)length);
        }
      }
      // Returns the borrowed stream to the shared pool for the next Serialize call.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }

    /// <summary>
    /// Produces the bare message bytes with no length prefix, which is what the byte-array
    /// Deserialize overloads expect.
    /// </summary>
    public static byte[] SerializeToBytes(GetHeroFightReportRt instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Same layout as HeroFightHeroInfo.SerializeLengthDelimited: a varint byte count, then the
    /// message bytes.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, GetHeroFightReportRt instance)
    {
      var data = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }
  
}
