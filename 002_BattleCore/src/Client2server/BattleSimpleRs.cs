/*
 * Holds one battle summary for two sides, the Atker and the Defer, each with a photo id, alliance
 * short name, name, BattleRs value and player id, and converts it to and from protocol buffer
 * bytes. Every Deserialize overload funnels into one of three tag-dispatch loops that differ only
 * in where reading stops: at the end of the stream, at a length prefix read from the stream, or at
 * a length the caller gives. Serialize writes all ten fields in field-number order, and
 * SerializeToBytes and SerializeLengthDelimited build on it. Decoding into an existing instance
 * overwrites only the fields present in the input, so the other fields keep their earlier values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace Client2server

{
    [global::System.Serializable]
  public class BattleSimpleRs
  {
      
    /// <summary>
    /// Backing fields are hidden from the debugger so only the properties appear; in declaration
    /// order they map to protobuf field numbers 1 through 10.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _AtkerPhotoId;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _AtkerAllianceShortName;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _AtkerName;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _AtkerBattleRs;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _DeferPhotoId;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _DeferAllianceShortName;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _DeferName;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _DeferBattleRs;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _AtkerPlayerId;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _DeferPlayerId;
    
    /// <summary>
    /// Leaves the four strings null, and Serialize throws for each of them, so all four must be set
    /// before an instance built here is written.
    /// </summary>
    public BattleSimpleRs()
    {
    }

    
    public int AtkerPhotoId
    {
        get { return _AtkerPhotoId; }
        set { _AtkerPhotoId = value; }
    }

    
    public string AtkerAllianceShortName
    {
        get { return _AtkerAllianceShortName; }
        set { _AtkerAllianceShortName = value; }
    }

    
    public string AtkerName
    {
        get { return _AtkerName; }
        set { _AtkerName = value; }
    }

    
    public int AtkerBattleRs
    {
        get { return _AtkerBattleRs; }
        set { _AtkerBattleRs = value; }
    }

    
    public int DeferPhotoId
    {
        get { return _DeferPhotoId; }
        set { _DeferPhotoId = value; }
    }

    
    public string DeferAllianceShortName
    {
        get { return _DeferAllianceShortName; }
        set { _DeferAllianceShortName = value; }
    }

    
    public string DeferName
    {
        get { return _DeferName; }
        set { _DeferName = value; }
    }

    
    public int DeferBattleRs
    {
        get { return _DeferBattleRs; }
        set { _DeferBattleRs = value; }
    }

    
    public long AtkerPlayerId
    {
        get { return _AtkerPlayerId; }
        set { _AtkerPlayerId = value; }
    }

    
    public long DeferPlayerId
    {
        get { return _DeferPlayerId; }
        set { _DeferPlayerId = value; }
    }

    /// <summary>
    /// Reads until the stream ends, so the stream must hold this message and nothing after it.
    /// </summary>
    public static BattleSimpleRs Deserialize(Stream stream)
    {
        BattleSimpleRs instance = new BattleSimpleRs();
        BattleSimpleRs.Deserialize(stream, instance);
        return instance;
    }

    /// <summary>
    /// Expects a varint length prefix before the message, as SerializeLengthDelimited writes it,
    /// which lets several messages share one stream.
    /// </summary>
    public static BattleSimpleRs DeserializeLengthDelimited(Stream stream)
    {
      BattleSimpleRs instance = new BattleSimpleRs();
      BattleSimpleRs.DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// For a message whose byte length the caller already knows; no prefix is read.
    /// </summary>
    public static BattleSimpleRs DeserializeLength(Stream stream, int length)
    {
      BattleSimpleRs instance = new BattleSimpleRs();
      BattleSimpleRs.DeserializeLength(stream, length, instance);
      return instance;
    }

    public static BattleSimpleRs Deserialize(byte[] buffer)
    {
      BattleSimpleRs instance = new BattleSimpleRs();
      using (var ms = new MemoryStream(buffer))
        BattleSimpleRs.Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Decodes into the given instance and returns it, so fields missing from buffer keep the
    /// values they already had.
    /// </summary>
    public static BattleSimpleRs Deserialize(byte[] buffer, BattleSimpleRs instance)
    {
      using (var ms = new MemoryStream(buffer))
        BattleSimpleRs.Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Each key byte is (field number &lt;&lt; 3) | wire type: 8 is field 1 as a varint
    /// (1&lt;&lt;3|0), 18 is field 2 as length-delimited (2&lt;&lt;3|2), and so on up to 80 for
    /// field 10. A field that appears twice is overwritten, so the last value in the stream wins.
    /// </summary>
    public static BattleSimpleRs Deserialize(Stream stream, BattleSimpleRs instance)
    {
      while (true)
      {
        // Running out of bytes between fields is how this overload detects the end of the message,
        // so -1 ends the loop instead of throwing.
        int num = stream.ReadByte();
        if (num == -1)
          break;
        switch (num)
        {
          case 8:
            // The varint is read as 64 bits and cast to int, which keeps the low 32 bits; an int
            // of -1 written as ulong 0xFFFFFFFFFFFFFFFF reads back as -1.
            instance.AtkerPhotoId = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.AtkerAllianceShortName = ProtocolParser.ReadString(stream);
            continue;
          case 26:
            instance.AtkerName = ProtocolParser.ReadString(stream);
            continue;
          case 32:
            instance.AtkerBattleRs = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.DeferPhotoId = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            instance.DeferAllianceShortName = ProtocolParser.ReadString(stream);
            continue;
          case 58:
            instance.DeferName = ProtocolParser.ReadString(stream);
            continue;
          case 64:
            instance.DeferBattleRs = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.AtkerPlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.DeferPlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
        }
        // Reached for unknown fields, for keys longer than one byte, and for known field numbers
        // sent with another wire type (field 1 as bytes is 10, not 8). ReadKey finishes decoding
        // the key from this first byte, and SkipKey discards its value according to the wire type.
        Key key = ProtocolParser.ReadKey((byte) num, stream);
        uint field = key.Field;
        // Field number 0 is not valid in protobuf, so it means the reader has lost its place in
        // the bytes.
        if (field == 0U)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static BattleSimpleRs DeserializeLengthDelimited(Stream stream, BattleSimpleRs instance)
    {
      // Reads the prefix written by SerializeLengthDelimited, and the stream must support
      // Position. For example, a prefix of 12 that leaves Position at 40 means fields are decoded
      // until Position reaches 52.
      long num = (long) ProtocolParser.ReadUInt32(stream);
      long position = stream.Position;
      while (stream.Position < position + num)
      {
        int num1 = stream.ReadByte();
        // Inside the declared length, running out of bytes means the data was cut short, so this
        // throws instead of returning a partial message.
        if (num1 == -1)
          throw new EndOfStreamException();
        switch (num1)
        {
          case 8:
            instance.AtkerPhotoId = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.AtkerAllianceShortName = ProtocolParser.ReadString(stream);
            continue;
          case 26:
            instance.AtkerName = ProtocolParser.ReadString(stream);
            continue;
          case 32:
            instance.AtkerBattleRs = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.DeferPhotoId = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            instance.DeferAllianceShortName = ProtocolParser.ReadString(stream);
            continue;
          case 58:
            instance.DeferName = ProtocolParser.ReadString(stream);
            continue;
          case 64:
            instance.DeferBattleRs = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.AtkerPlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.DeferPlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
        }
        Key key = ProtocolParser.ReadKey((byte) num1, stream);
        uint field = key.Field;
        if (field == 0U)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      // A field whose value ran past the boundary leaves Position beyond start plus length (for
      // example 53 against 52). That case is rejected instead of returned.
      if (stream.Position == position + num)
        return instance;
      throw new ProtocolBufferException("Read past max limit");
    }

    /// <summary>
    /// Uses the same loop and end checks as DeserializeLengthDelimited, but takes length from the
    /// caller instead of reading it from the stream.
    /// </summary>
    public static BattleSimpleRs DeserializeLength(Stream stream, int length, BattleSimpleRs instance)
    {
      long position = stream.Position;
      while (stream.Position < position + (long) length)
      {
        int num1 = stream.ReadByte();
        if (num1 == -1)
          throw new EndOfStreamException();
        switch (num1)
        {
          case 8:
            instance.AtkerPhotoId = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.AtkerAllianceShortName = ProtocolParser.ReadString(stream);
            continue;
          case 26:
            instance.AtkerName = ProtocolParser.ReadString(stream);
            continue;
          case 32:
            instance.AtkerBattleRs = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 40:
            instance.DeferPhotoId = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 50:
            instance.DeferAllianceShortName = ProtocolParser.ReadString(stream);
            continue;
          case 58:
            instance.DeferName = ProtocolParser.ReadString(stream);
            continue;
          case 64:
            instance.DeferBattleRs = (int) ProtocolParser.ReadUInt64(stream);
            continue;
          case 72:
            instance.AtkerPlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.DeferPlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
        }
        Key key = ProtocolParser.ReadKey((byte) num1, stream);
        uint field = key.Field;
        if (field == 0U)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      if (stream.Position == position + (long) length)
        return instance;
      throw new ProtocolBufferException("Read past max limit");
    }

    /// <summary>
    /// Writes every field in field-number order, zeros included, so a valid instance always
    /// produces bytes for all ten fields. Each string is checked just before it is written, so a
    /// null one throws after the earlier fields are already in stream.
    /// </summary>
    public static void Serialize(Stream stream, BattleSimpleRs instance)
    {
      MemoryStream memoryStream = ProtocolParser.Stack.Pop();
      stream.WriteByte((byte) 8);
      // Casting an int to ulong sign-extends it, so a negative value takes ten varint bytes; the
      // (int) cast in Deserialize recovers the original value.
      ProtocolParser.WriteUInt64(stream, (ulong) instance.AtkerPhotoId);
      if (instance.AtkerAllianceShortName == null)
        throw new ArgumentNullException(nameof (AtkerAllianceShortName), "Required by proto specification.");
      stream.WriteByte((byte) 18);
      // Tag 18 marks a length-delimited value, so the string goes out as UTF-8 bytes and its
      // length counts bytes, not characters.
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.AtkerAllianceShortName));
      if (instance.AtkerName == null)
        throw new ArgumentNullException(nameof (AtkerName), "Required by proto specification.");
      stream.WriteByte((byte) 26);
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.AtkerName));
      stream.WriteByte((byte) 32);
      ProtocolParser.WriteUInt64(stream, (ulong) instance.AtkerBattleRs);
      stream.WriteByte((byte) 40);
      ProtocolParser.WriteUInt64(stream, (ulong) instance.DeferPhotoId);
      if (instance.DeferAllianceShortName == null)
        throw new ArgumentNullException(nameof (DeferAllianceShortName), "Required by proto specification.");
      stream.WriteByte((byte) 50);
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.DeferAllianceShortName));
      if (instance.DeferName == null)
        throw new ArgumentNullException(nameof (DeferName), "Required by proto specification.");
      stream.WriteByte((byte) 58);
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.DeferName));
      stream.WriteByte((byte) 64);
      ProtocolParser.WriteUInt64(stream, (ulong) instance.DeferBattleRs);
      stream.WriteByte((byte) 72);
      ProtocolParser.WriteUInt64(stream, (ulong) instance.AtkerPlayerId);
      stream.WriteByte((byte) 80);
      ProtocolParser.WriteUInt64(stream, (ulong) instance.DeferPlayerId);
      ProtocolParser.Stack.Push(memoryStream);
    }

    /// <summary>
    /// MemoryStream.ToArray copies out just the written bytes, which gives SerializeLengthDelimited
    /// an exact length.
    /// </summary>
    public static byte[] SerializeToBytes(BattleSimpleRs instance)
    {
      using (var ms = new MemoryStream())
      {
        BattleSimpleRs.Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, BattleSimpleRs instance)
    {
      // The message is serialized into a buffer first because its byte length must be written
      // before its bytes.
      byte[] buffer = BattleSimpleRs.SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  
  }
    
}
