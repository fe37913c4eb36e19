/*
 * Converts two wonder-land records, WonderLandInfo and WorldWonderLandInfo, to and from the
 * protocol buffers wire format by hand, using the SilentOrbit ProtocolParser helpers for varints,
 * strings, keys and skipping. Each class follows the same path: the convenience Deserialize
 * overloads create or wrap an instance and feed it into one of three field loops. Those loops
 * differ only in where they stop: at the end of the stream, at a length prefix read from the
 * stream, or at a length the caller supplies. Serialize writes the fields in ascending
 * field-number order, SerializeToBytes buffers that output, and SerializeLengthDelimited puts the
 * buffer's length in front so DeserializeLengthDelimited can read it back. The two classes share
 * field numbers 1 to 5, 7 and 100 but give field 6 different meanings, so bytes written by one
 * must not be parsed as the other.
 */
namespace Client2server
{
    // Information about wonder land
[global::System.Serializable]
  public class WonderLandInfo
{
  
		// Status of the wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int wonderStatus;
		// Status of the wonder land
    public int WonderStatus
    {
      // Stored on the wire as field 1 with wire type varint, so its key is the single byte 8,
      // which is (1 << 3) | 0. A negative value is sign-extended by the (ulong) cast in Serialize
      // and takes ten varint bytes. On reading, the (int) cast keeps the low 32 bits and so
      // restores the original value.
      get { return wonderStatus; }
      set { wonderStatus = value; }
    }
    
    /// <summary>
    /// Field 2, key byte 16, varint; handled like WonderStatus, including negative values.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int statusOverTime;
    public int StatusOverTime
    {
      get { return statusOverTime; }
      set { statusOverTime = value; }
    }
    
		// The ID of the player with the wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long playerId;
		// The ID of the player with the wonder land
    public long PlayerId
    {
      // Field 3, key byte 24. All 64 bits survive the ulong round trip, so negative ids come back
      // unchanged.
      get { return playerId; }
      set { playerId = value; }
    }
    
		// The name of the player with the wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string playerName;
		// The name of the player with the wonder land
    public string PlayerName
    {
      // Field 4, length-delimited (wire type 2), key byte 34. Serialize leaves it out when it is
      // null, so a null name stays null after a round trip into a fresh instance. An empty string
      // is still written, as a zero-length entry.
      get { return playerName; }
      set { playerName = value; }
    }
    
		// The ID of the alliance with the wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long allianceId;
		// The ID of the alliance with the wonder land
    public long AllianceId
    {
      // Field 5, key byte 40, varint.
      get { return allianceId; }
      set { allianceId = value; }
    }
    
		// The name of the alliance with the wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string allianceName;
		// The name of the alliance with the wonder land
    public string AllianceName
    {
      // Field 6, length-delimited, key byte 50; left out by Serialize when null.
      // WorldWonderLandInfo uses field 6 for a varint instead.
      get { return allianceName; }
      set { allianceName = value; }
    }
    
		// The short name of the alliance with the wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string allianceShortName;
		// The short name of the alliance with the wonder land
    public string AllianceShortName
    {
      // Field 7, key byte 58; left out when null.
      get { return allianceShortName; }
      set { allianceShortName = value; }
    }
    
		// The ID of the tile with the wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int tileId;
		// The ID of the tile with the wonder land
    public int TileId
    {
      // Field 100. Its key, 100 << 3 = 800, needs two varint bytes (160, 6). No single-byte case
      // in the read loops matches it, so it is decoded through ReadKey instead.
      get { return tileId; }
      set { tileId = value; }
    }
  
  /// <summary>
  /// Reads until the stream reports end of data. The stream must therefore hold exactly this one
  /// message from its current position, because anything after it would be parsed as more fields.
  /// </summary>
  public static WonderLandInfo Deserialize(System.IO.Stream stream)
  {
    var instance = new WonderLandInfo();
    Deserialize(stream, instance);
    return instance;
  }
  
  /// <summary>
  /// Expects a length prefix in front of the message and stops at the end that prefix marks,
  /// leaving later data in the stream unread. The stream must support Position.
  /// </summary>
  public static WonderLandInfo DeserializeLengthDelimited(System.IO.Stream stream)
  {
    WonderLandInfo instance = new WonderLandInfo();
    DeserializeLengthDelimited(stream, instance);
    return instance;
  }
  
  /// <summary>
  /// For callers that already know the message size, for example from an enclosing message's length
  /// prefix.
  /// </summary>
  public static WonderLandInfo DeserializeLength(System.IO.Stream stream, int length)
  {
    WonderLandInfo instance = new WonderLandInfo();
    DeserializeLength(stream, length, instance);
    return instance;
  }
  
  /// <summary>
  /// Wraps the buffer in a MemoryStream, so the whole array is treated as one message.
  /// </summary>
  public static WonderLandInfo Deserialize(byte[] buffer)
  {
    var instance = new WonderLandInfo();
    using(var ms = new System.IO.MemoryStream(buffer))
      Deserialize(ms, instance);
    return instance;
  }
  
  /// <summary>
  /// Fills an existing instance. Fields absent from the buffer keep whatever values the instance
  /// already had, and the same instance is returned.
  /// </summary>
  public static WonderLandInfo Deserialize(byte[] buffer, WonderLandInfo instance)
  {
    using(var ms = new System.IO.MemoryStream(buffer))
      Deserialize(ms, instance);
    return instance;
  }
  
  /// <summary>
  /// Core loop for input with no length limit. Each pass reads one key byte; the common keys are
  /// matched as single bytes, so they need no further key decoding, and everything else goes
  /// through ReadKey. End of stream at a key boundary is the normal exit. A field that appears
  /// twice keeps its last value.
  /// </summary>
  public static WonderLandInfo Deserialize(System.IO.Stream stream, WonderLandInfo instance)
  {
    while (true)
    {
      int keyByte = stream.ReadByte();
      // ReadByte returns -1 at end of data. Here that is the normal finish, whereas the bounded
      // loops throw.
      if (keyByte == -1)
        break;

      // Each single-byte key holds the field number and wire type together. For example, 34 = (4
      // << 3) | 2 is field 4 as a length-delimited string.
      switch (keyByte)
      {
        case 8:
        {
          instance.WonderStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          // continue restarts the while loop, not the switch, so the next key is read.
          continue;
        }
        case 16:
        {
          instance.StatusOverTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 24:
        {
          instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 34:
        {
          instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 40:
        {
          instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 50:
        {
          instance.AllianceName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 58:
        {
          instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        default:
        {
          // ReadKey finishes decoding a key that may span several bytes, starting from the byte
          // already read. Field id 0 is never valid in the format, so it aborts parsing.
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          switch (key.Field)
          {
            case 0:
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            case 100:
            {
              if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                break;
              // The value is read only when the key says varint.
              instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              // Any other field number unknown to this class has its payload skipped according to
              // its wire type, so parsing carries on at the next key.
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              break;
          }
          // The inner break only leaves the inner switch. This one leaves the outer switch, after
          // which the while loop reads the next key.
          break;
        }
      }
    }
    return instance;
  }
  
  /// <summary>
  /// Bounded loop. The limit is the stream position just after the length prefix plus the prefix
  /// value; a prefix of 12 that leaves Position at 5 gives limit 17. The loop must end exactly at
  /// the limit. Overshooting means a value ran past the message and throws, and running out of data
  /// before the limit throws EndOfStreamException.
  /// </summary>
  public static WonderLandInfo DeserializeLengthDelimited(System.IO.Stream stream, WonderLandInfo instance)
  {
    long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
    // Added after the prefix is read, so the limit counts from the first byte of the message body.
    limit += stream.Position;
    while (true)
    {
      // Checked before each key, so a message of length 0 ends at once and leaves the instance
      // untouched.
      if (stream.Position >= limit)
      {
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      }
      int keyByte = stream.ReadByte();
      // Inside a bounded message, running out of data is an error rather than a normal end.
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();

      switch (keyByte)
      {
        case 8:
        {
          instance.WonderStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 16:
        {
          instance.StatusOverTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 24:
        {
          instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 34:
        {
          instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 40:
        {
          instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 50:
        {
          instance.AllianceName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 58:
        {
          instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        default:
        {
          // Same field dispatch as the unbounded loop; only the stopping rule differs.
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          switch (key.Field)
          {
            case 0:
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            case 100:
            {
              if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                break;
              instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              break;
          }
          break;
        }
      }
    }
    return instance;
  }
  
  /// <summary>
  /// Works like DeserializeLengthDelimited, but the caller supplies the length instead of it being
  /// read. The limit therefore counts from the current position: Position 40 with length 10 gives
  /// limit 50.
  /// </summary>
  public static WonderLandInfo DeserializeLength(System.IO.Stream stream, int length, WonderLandInfo instance)
  {
    long limit = stream.Position + length;
    while (true)
    {
      if (stream.Position >= limit)
      {
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      }
      int keyByte = stream.ReadByte();
      // Running out of data before the limit throws, as in the length-prefixed loop.
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();

      switch (keyByte)
      {
        case 8:
        {
          instance.WonderStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 16:
        {
          instance.StatusOverTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 24:
        {
          instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 34:
        {
          instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 40:
        {
          instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 50:
        {
          instance.AllianceName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 58:
        {
          instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        default:
        {
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          switch (key.Field)
          {
            case 0:
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            case 100:
            {
              if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                break;
              instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              break;
          }
          break;
        }
      }
    }
    return instance;
  }
  
  /// <summary>
  /// Writes the fields in ascending field-number order. Numeric fields are always written, even
  /// when zero; string fields only when non-null. The output has no length prefix and no end
  /// marker, so it can be read back only by a reader that knows where it ends, such as Deserialize
  /// on a stream holding just these bytes.
  /// </summary>
  public static void Serialize(System.IO.Stream stream, WonderLandInfo instance)
  {
    var msField1Stack = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    // Key byte 8 = field 1, varint, mirroring the read side.
    stream.WriteByte(8);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.WonderStatus);
    stream.WriteByte(16);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.StatusOverTime);
    stream.WriteByte(24);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
    if(instance.PlayerName != null)
    {
      stream.WriteByte(34);
      // Strings go out as UTF-8 bytes, written as the length-delimited value that key 34
      // announces.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
    }
    stream.WriteByte(40);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
    if(instance.AllianceName != null)
    {
      stream.WriteByte(50);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AllianceName));
    }
    if(instance.AllianceShortName != null)
    {
      stream.WriteByte(58);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AllianceShortName));
    }
    // 160 and 6 are the two varint bytes of key 800, which is field 100 with wire type varint. 800
    // & 127 = 32, plus the continuation bit 128 gives 160, and 800 >> 7 = 6.
    stream.WriteByte(160);
    stream.WriteByte(6);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.TileId);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField1Stack);
  }
  
    /// <summary>
    /// Serializes into a growable MemoryStream and returns its contents as a new array sized to the
    /// written length.
    /// </summary>
    public static byte[] SerializeToBytes(WonderLandInfo instance)
  {
    using(var ms = new System.IO.MemoryStream())
    {
      Serialize(ms, instance);
      return ms.ToArray();
    }
  }
  
  /// <summary>
  /// The message is built in a buffer first because its byte length has to be written before its
  /// content. The result can be read back by DeserializeLengthDelimited.
  /// </summary>
  public static void SerializeLengthDelimited(System.IO.Stream stream, WonderLandInfo instance)
  {
    byte[] buffer = SerializeToBytes(instance);
    // The prefix is the byte count as an unsigned 32-bit value.
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
    stream.Write(buffer, 0, buffer.Length);
  }
}


/// <summary>
/// Same wire layout and methods as WonderLandInfo except for field 6. Here field 6 is the varint
/// WorldWonderActivityStatus (key byte 48) in place of the AllianceName string, and this class has
/// no alliance name field at all.
/// </summary>
[global::System.Serializable]
  public class WorldWonderLandInfo
{
  
		// Status of the world wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int worldWonderStatus;
		// Status of the world wonder land
    public int WorldWonderStatus
    {
      // Field 1, key byte 8, varint; negative values round-trip through the ulong and int casts.
      get { return worldWonderStatus; }
      set { worldWonderStatus = value; }
    }
    
    /// <summary>
    /// Field 2, key byte 16, varint.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int statusOverTime;
    public int StatusOverTime
    {
      get { return statusOverTime; }
      set { statusOverTime = value; }
    }
    
		// The ID of the player with the world wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long playerId;
		// The ID of the player with the world wonder land
    public long PlayerId
    {
      // Field 3, key byte 24.
      get { return playerId; }
      set { playerId = value; }
    }
    
		// The name of the player with the world wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string playerName;
		// The name of the player with the world wonder land
    public string PlayerName
    {
      // Field 4, key byte 34; left out of the output when null.
      get { return playerName; }
      set { playerName = value; }
    }
    
		// The ID of the alliance with the world wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long allianceId;
		// The ID of the alliance with the world wonder land
    public long AllianceId
    {
      // Field 5, key byte 40.
      get { return allianceId; }
      set { allianceId = value; }
    }
    
		// The world wonder land activity status
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int worldWonderActivityStatus;
		// The world wonder land activity status
    public int WorldWonderActivityStatus
    {
      // Field 6 as a varint, key byte 48 = (6 << 3) | 0. A WonderLandInfo message carries a string
      // under field 6 with key 50. In this class that key falls to the default branch and is
      // skipped.
      get { return worldWonderActivityStatus; }
      set { worldWonderActivityStatus = value; }
    }
    
		// The short name of the alliance with the world wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string allianceShortName;
		// The short name of the alliance with the world wonder land
    public string AllianceShortName
    {
      // Field 7, key byte 58; left out when null.
      get { return allianceShortName; }
      set { allianceShortName = value; }
    }
    
		// The ID of the tile with the world wonder land
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int tileId;
		// The ID of the tile with the world wonder land
    public int TileId
    {
      // Field 100, with the two-byte key (160, 6), decoded through ReadKey on input.
      get { return tileId; }
      set { tileId = value; }
    }
  
  /// <summary>
  /// Reads to the end of the stream; use the bounded overloads for streams that hold more than one
  /// message.
  /// </summary>
  public static WorldWonderLandInfo Deserialize(System.IO.Stream stream)
  {
    var instance = new WorldWonderLandInfo();
    Deserialize(stream, instance);
    return instance;
  }
  
  /// <summary>
  /// Needs a seekable stream, because the limit is computed from Position.
  /// </summary>
  public static WorldWonderLandInfo DeserializeLengthDelimited(System.IO.Stream stream)
  {
    WorldWonderLandInfo instance = new WorldWonderLandInfo();
    DeserializeLengthDelimited(stream, instance);
    return instance;
  }
  
  public static WorldWonderLandInfo DeserializeLength(System.IO.Stream stream, int length)
  {
    WorldWonderLandInfo instance = new WorldWonderLandInfo();
    DeserializeLength(stream, length, instance);
    return instance;
  }
  
  public static WorldWonderLandInfo Deserialize(byte[] buffer)
  {
    var instance = new WorldWonderLandInfo();
    using(var ms = new System.IO.MemoryStream(buffer))
      Deserialize(ms, instance);
    return instance;
  }
  
  /// <summary>
  /// Merges into the given instance: only fields present in the buffer are overwritten.
  /// </summary>
  public static WorldWonderLandInfo Deserialize(byte[] buffer, WorldWonderLandInfo instance)
  {
    using(var ms = new System.IO.MemoryStream(buffer))
      Deserialize(ms, instance);
    return instance;
  }
  
  /// <summary>
  /// Unbounded loop; ends normally when ReadByte returns -1 at a key boundary.
  /// </summary>
  public static WorldWonderLandInfo Deserialize(System.IO.Stream stream, WorldWonderLandInfo instance)
  {
    while (true)
    {
      int keyByte = stream.ReadByte();
      if (keyByte == -1)
        break;

      switch (keyByte)
      {
        case 8:
        {
          instance.WorldWonderStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 16:
        {
          instance.StatusOverTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 24:
        {
          instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 34:
        {
          instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 40:
        {
          instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        // Key 48 is field 6 as a varint, where WonderLandInfo's loop expects key 50.
        case 48:
        {
          instance.WorldWonderActivityStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 58:
        {
          instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        default:
        {
          // Keys that match none of the single-byte cases, including field 100, are decoded here.
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          switch (key.Field)
          {
            case 0:
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            case 100:
            {
              if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                break;
              instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              break;
          }
          // Leaves the outer switch; the while loop then reads the next key.
          break;
        }
      }
    }
    return instance;
  }
  
  /// <summary>
  /// The limit is the length prefix plus Position after the prefix. Parsing stops exactly there,
  /// and throws if a value ran past the limit or data ran out first.
  /// </summary>
  public static WorldWonderLandInfo DeserializeLengthDelimited(System.IO.Stream stream, WorldWonderLandInfo instance)
  {
    long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
    limit += stream.Position;
    while (true)
    {
      if (stream.Position >= limit)
      {
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      }
      int keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();

      switch (keyByte)
      {
        case 8:
        {
          instance.WorldWonderStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 16:
        {
          instance.StatusOverTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 24:
        {
          instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 34:
        {
          instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 40:
        {
          instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 48:
        {
          instance.WorldWonderActivityStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 58:
        {
          instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        default:
        {
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          switch (key.Field)
          {
            case 0:
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            case 100:
            {
              if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                break;
              instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              break;
          }
          break;
        }
      }
    }
    return instance;
  }
  
  /// <summary>
  /// The caller's length counts from the current Position, with the same exact-end rule.
  /// </summary>
  public static WorldWonderLandInfo DeserializeLength(System.IO.Stream stream, int length, WorldWonderLandInfo instance)
  {
    long limit = stream.Position + length;
    while (true)
    {
      if (stream.Position >= limit)
      {
        if (stream.Position == limit)
          break;
        else
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
      }
      int keyByte = stream.ReadByte();
      if (keyByte == -1)
        throw new global::System.IO.EndOfStreamException();

      switch (keyByte)
      {
        case 8:
        {
          instance.WorldWonderStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 16:
        {
          instance.StatusOverTime = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 24:
        {
          instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 34:
        {
          instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        case 40:
        {
          instance.AllianceId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 48:
        {
          instance.WorldWonderActivityStatus = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
          continue;
        }
        case 58:
        {
          instance.AllianceShortName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
          continue;
        }
        default:
        {
          var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
          switch (key.Field)
          {
            case 0:
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            case 100:
            {
              if(key.WireType != global::SilentOrbit.ProtocolBuffers.Wire.Varint)
                break;
              instance.TileId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
              break;
          }
          break;
        }
      }
    }
    return instance;
  }
  
  /// <summary>
  /// Writes fields 1 to 7 and 100 in order. Every numeric field is written, zeros included, and
  /// null strings are left out.
  /// </summary>
  public static void Serialize(System.IO.Stream stream, WorldWonderLandInfo instance)
  {
    var msField1Stack = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
    stream.WriteByte(8);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.WorldWonderStatus);
    stream.WriteByte(16);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.StatusOverTime);
    stream.WriteByte(24);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
    if(instance.PlayerName != null)
    {
      stream.WriteByte(34);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
    }
    stream.WriteByte(40);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.AllianceId);
    // Field 6 goes out as a varint here, not a string.
    stream.WriteByte(48);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.WorldWonderActivityStatus);
    if(instance.AllianceShortName != null)
    {
      stream.WriteByte(58);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.AllianceShortName));
    }
    // Two-byte varint key for field 100, as in WonderLandInfo.
    stream.WriteByte(160);
    stream.WriteByte(6);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.TileId);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField1Stack);
  }
  
    /// <summary>
    /// Returns a fresh array holding just the serialized bytes.
    /// </summary>
    public static byte[] SerializeToBytes(WorldWonderLandInfo instance)
  {
    using(var ms = new System.IO.MemoryStream())
    {
      Serialize(ms, instance);
      return ms.ToArray();
    }
  }
  
  /// <summary>
  /// Writes the length prefix and then the buffered message, the format DeserializeLengthDelimited
  /// expects.
  /// </summary>
  public static void SerializeLengthDelimited(System.IO.Stream stream, WorldWonderLandInfo instance)
  {
    byte[] buffer = SerializeToBytes(instance);
    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
    stream.Write(buffer, 0, buffer.Length);
  }
}

}
