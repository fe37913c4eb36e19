/*
 * Holds the outcome of a hunter fight and converts it to and from the protocol buffer wire format
 * through SilentOrbit's ProtocolParser. There are three decoding loops, and they differ only in
 * where a message ends: at the end of the stream, after a varint length prefix, or after a length
 * the caller passes. The convenience overloads either create an instance or wrap a byte array in a
 * MemoryStream, then call one of those loops. Each loop fills an existing instance, so decoding
 * into a reused object merges fields rather than replacing them. Serialize writes fields 1 to 9 in
 * order, using a pooled scratch stream to measure nested messages before writing their length
 * prefix.
 */
namespace Client2server {
  
  [global::System.Serializable]
  public partial class HunterFightReport {
    /// <summary>
    /// Field 1 is a nested message. Serialize throws if it is null, and decoding a second copy
    /// merges into the existing object instead of replacing it.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private HunterFightInfo _HunterFightInfo;
    public HunterFightInfo HunterFightInfo {
      get {
        return _HunterFightInfo;
      }
      set {
        _HunterFightInfo = value;
      }
    }
  
    /// <summary>
    /// Field 2 is repeated, so each decoded record is appended. Every decoder creates an empty list
    /// when this is null, so a freshly decoded report never has a null list.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::System.Collections.Generic.List<HeroInfoForReport> _Heros;
    public global::System.Collections.Generic.List<HeroInfoForReport> Heros {
      get {
        return _Heros;
      }
      set {
        _Heros = value;
      }
    }
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _KingExp;
    public int KingExp {
      get {
        return _KingExp;
      }
      set {
        _KingExp = value;
      }
    }
    /// <summary>
    /// Field 4 is required when writing, and Serialize throws if it is null. The two strings after
    /// it are simply left out when null, and they stay null after decoding.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _ResVo;
    public string ResVo {
      get {
        return _ResVo;
      }
      set {
        _ResVo = value;
      }
    }
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _FinishResVo;
    public string FinishResVo {
      get {
        return _FinishResVo;
      }
      set {
        _FinishResVo = value;
      }
    }
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _AllianceResVo;
    public string AllianceResVo {
      get {
        return _AllianceResVo;
      }
      set {
        _AllianceResVo = value;
      }
    }
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _photoId;
    public int PhotoId {
      get {
        return _photoId;
      }
      set {
        _photoId = value;
      }
    }
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _KingExpAfterFight;
    public int KingExpAfterFight {
      get {
        return _KingExpAfterFight;
      }
      set {
        _KingExpAfterFight = value;
      }
    }
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _KingLvAfterFight;
    public int KingLvAfterFight {
      get {
        return _KingLvAfterFight;
      }
      set {
        _KingLvAfterFight = value;
      }
    }
    /// <summary>
    /// Reads the rest of the stream as one message; no length prefix is expected.
    /// </summary>
    public static HunterFightReport Deserialize(global::System.IO.Stream stream) {
      HunterFightReport instance = new HunterFightReport();
      Deserialize(stream, instance);
      return instance;
    }
  
    /// <summary>
    /// Expects a varint length prefix before the message, as written by SerializeLengthDelimited.
    /// </summary>
    public static HunterFightReport DeserializeLengthDelimited(global::System.IO.Stream stream) {
      HunterFightReport instance = new HunterFightReport();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
  
    /// <summary>
    /// The caller supplies the byte count, so no prefix is read.
    /// </summary>
    public static HunterFightReport DeserializeLength(global::System.IO.Stream stream, int length) {
      HunterFightReport instance = new HunterFightReport();
      DeserializeLength(stream, length, instance);
      return instance;
    }
  
    public static HunterFightReport Deserialize(byte[] buffer) {
      HunterFightReport instance = new HunterFightReport();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
  
    /// <summary>
    /// Decodes into the given instance, so fields absent from buffer keep their old values and
    /// Heros gains entries.
    /// </summary>
    public static HunterFightReport Deserialize(byte[] buffer, HunterFightReport instance) {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
  
    /// <summary>
    /// Stops only when ReadByte returns -1, so any bytes after this message in the stream would be
    /// parsed as more fields of it.
    /// </summary>
    public static HunterFightReport Deserialize(global::System.IO.Stream stream, HunterFightReport instance) {
      if(instance.Heros == null) {
        instance.Heros = new global::System.Collections.Generic.List<HeroInfoForReport>();
      }
      while (true) {
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          break;
        }
        switch(keyByte) {
          // Each case value is a one-byte protobuf key: the field number shifted left three bits
          // plus the wire type. So 10 is field 1 with wire type 2 (length-delimited), and 24 is
          // field 3 with wire type 0 (varint).
          case 10:
            if(instance.HunterFightInfo == null) {
              instance.HunterFightInfo = HunterFightInfo.DeserializeLengthDelimited(stream);
            } else {
              HunterFightInfo.DeserializeLengthDelimited(stream, instance.HunterFightInfo);
            }
            continue;
          case 18:
            instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
            continue;
          case 24:
            // A negative int is sent as a ten-byte varint of its 64-bit two's complement. For
            // example, -1 is read back as 0xFFFFFFFFFFFFFFFF, and the cast to int truncates it to
            // -1 again; values beyond int range wrap the same way.
            instance.KingExp = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            instance.ResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 42:
            instance.FinishResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 50:
            instance.AllianceResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 56:
            instance.PhotoId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingExpAfterFight = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.KingLvAfterFight = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            // Keys that match no case are finished from the byte already read and then skipped by
            // wire type, so unrecognised fields do not stop decoding. These include unknown fields
            // and field numbers of 16 and above, whose keys need more than one byte.
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            // Field number 0 is never valid in protobuf, so reaching it means the reader has lost
            // its place in the bytes.
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      

      return instance;
    }
    public static HunterFightReport DeserializeLengthDelimited(global::System.IO.Stream stream, HunterFightReport instance) {
      if(instance.Heros == null) {
        instance.Heros = new global::System.Collections.Generic.List<HeroInfoForReport>();
      }
      // The limit is the absolute position where the message ends. A prefix of 5 read from
      // position 0 leaves Position at 1, so the limit is 6. This requires a stream that reports
      // Position.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (stream.Position < limit) {
        int keyByte = stream.ReadByte();
        // Running out of bytes inside the declared length is an error here, unlike in the
        // unbounded Deserialize.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(keyByte) {
          case 10:
            if(instance.HunterFightInfo == null) {
              instance.HunterFightInfo = HunterFightInfo.DeserializeLengthDelimited(stream);
            } else {
              HunterFightInfo.DeserializeLengthDelimited(stream, instance.HunterFightInfo);
            }
            continue;
          case 18:
            instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
            continue;
          case 24:
            instance.KingExp = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            instance.ResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 42:
            instance.FinishResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 50:
            instance.AllianceResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 56:
            instance.PhotoId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingExpAfterFight = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.KingLvAfterFight = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      
      // The loop checks Position only between fields, so a nested value or skipped field can carry
      // the read past the limit. Ending anywhere other than exactly at the limit is rejected.
      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      
      return instance;
    }
    public static HunterFightReport DeserializeLength(global::System.IO.Stream stream, int length, HunterFightReport instance) {
      if(instance.Heros == null) {
        instance.Heros = new global::System.Collections.Generic.List<HeroInfoForReport>();
      }
      // This is the same bounded loop as DeserializeLengthDelimited, except the limit comes from
      // the passed length instead of a prefix.
      long limit = stream.Position + length;
      while (stream.Position < limit) {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        switch(keyByte) {
          case 10:
            if(instance.HunterFightInfo == null) {
              instance.HunterFightInfo = HunterFightInfo.DeserializeLengthDelimited(stream);
            } else {
              HunterFightInfo.DeserializeLengthDelimited(stream, instance.HunterFightInfo);
            }
            continue;
          case 18:
            instance.Heros.Add(HeroInfoForReport.DeserializeLengthDelimited(stream));
            continue;
          case 24:
            instance.KingExp = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 34:
            instance.ResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 42:
            instance.FinishResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 50:
            instance.AllianceResVo = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 56:
            instance.PhotoId = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 64:
            instance.KingExpAfterFight = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.KingLvAfterFight = (int)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      
      if (stream.Position != limit)
        throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, HunterFightReport instance) {
      // Borrows a scratch MemoryStream from the parser's shared pool; it is pushed back at the end
      // so later calls reuse the same buffer.
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      if(instance.HunterFightInfo == null)
        throw new global::System.ArgumentNullException("HunterFightInfo", "Required by proto specification.");
      stream.WriteByte(10);
      // Clearing the scratch stream before each nested message keeps earlier bytes out of the next
      // length count.
      msField.SetLength(0);
      Client2server.HunterFightInfo.Serialize(msField, instance.HunterFightInfo);
      // The nested message must be written in full first, because its byte length goes on the wire
      // before its contents.
      uint lsField = (uint)msField.Length;
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, lsField);
      // GetBuffer returns the backing array, which can be longer than the data, so only lsField
      // bytes are copied.
      stream.Write(msField.GetBuffer(), 0, (int)lsField);
      if(instance.Heros != null) {
        // Each hero becomes its own key-18 record, so a null list and an empty list both produce
        // no bytes for field 2.
        foreach(var i in instance.Heros) {
          stream.WriteByte(18);
          msField.SetLength(0);
          Client2server.HeroInfoForReport.Serialize(msField, i);
          uint lsField1 = (uint)msField.Length;
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, lsField1);
          stream.Write(msField.GetBuffer(), 0, (int)lsField1);
        }
      }
      // Varint fields 3, 7, 8 and 9 are written even when zero, so a decoded report always
      // receives them.
      stream.WriteByte(24);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingExp);
      // This check runs after fields 1 to 3 have already been written to stream, so when it
      // throws, those bytes are already there.
      if(instance.ResVo == null)
        throw new global::System.ArgumentNullException("ResVo", "Required by proto specification.");
      stream.WriteByte(34);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.ResVo));
      // A null string leaves the field out. An empty string is still written as key 42 with length
      // 0, and it decodes as an empty string, not null.
      if(instance.FinishResVo != null) {
        stream.WriteByte(42);
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.FinishResVo));
      }
      if(instance.AllianceResVo != null) {
        stream.WriteByte(50);
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AllianceResVo));
      }
      stream.WriteByte(56);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PhotoId);
      stream.WriteByte(64);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingExpAfterFight);
      stream.WriteByte(72);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.KingLvAfterFight);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
    }
    /// <summary>
    /// ToArray copies only the written bytes, giving an exact-size array.
    /// </summary>
    public static byte[] SerializeToBytes(HunterFightReport instance) {
      using (var ms = new global::System.IO.MemoryStream()) {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }
    
    /// <summary>
    /// Pairs with DeserializeLengthDelimited: a 20-byte message is written as one prefix byte
    /// holding 20, followed by the 20 bytes. The whole message is built in memory first because its
    /// length must come before it.
    /// </summary>
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, HunterFightReport instance) {
      byte[] buffer = SerializeToBytes(instance);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  }
  
}
