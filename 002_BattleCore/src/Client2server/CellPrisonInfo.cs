/*
 * Carries a player's id, RewardGold amount, name and alliance short name as a protocol buffer
 * message with field numbers 1 to 4. The three Deserialize routes share the same tag dispatch and
 * differ only in where reading stops: at the end of the stream, at a length prefix, or at a length
 * the caller gives. Serialize writes all four fields in order and requires both strings to be
 * non-null. SerializeLengthDelimited prefixes its output with the byte count so that
 * DeserializeLengthDelimited can stop at the end of the message.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace Client2server

{
    [global::System.Serializable]
  public class CellPrisonInfo
  {
      
    /// <summary>
    /// Hidden from the debugger so the properties show instead; PlayerId, RewardGold, PlayerName
    /// and AllianceShortName are fields 1, 2, 3 and 4, in that order.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _PlayerId;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _RewardGold;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _PlayerName;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _AllianceShortName;
    
    /// <summary>
    /// Both strings start null, and Serialize rejects null for each, so set them before writing.
    /// </summary>
    public CellPrisonInfo()
    {
    }

    
    public long PlayerId
    {
        get { return _PlayerId; }
        set { _PlayerId = value; }
    }

    
    public long RewardGold
    {
        get { return _RewardGold; }
        set { _RewardGold = value; }
    }

    
    public string PlayerName
    {
        get { return _PlayerName; }
        set { _PlayerName = value; }
    }

    
    public string AllianceShortName
    {
        get { return _AllianceShortName; }
        set { _AllianceShortName = value; }
    }

    public static CellPrisonInfo Deserialize(Stream stream)
    {
        CellPrisonInfo instance = new CellPrisonInfo();
        CellPrisonInfo.Deserialize(stream, instance);
        return instance;
    }

    public static CellPrisonInfo DeserializeLengthDelimited(Stream stream)
    {
      CellPrisonInfo instance = new CellPrisonInfo();
      CellPrisonInfo.DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static CellPrisonInfo DeserializeLength(Stream stream, int length)
    {
      CellPrisonInfo instance = new CellPrisonInfo();
      CellPrisonInfo.DeserializeLength(stream, length, instance);
      return instance;
    }

    public static CellPrisonInfo Deserialize(byte[] buffer)
    {
      CellPrisonInfo instance = new CellPrisonInfo();
      using (var ms = new MemoryStream(buffer))
        CellPrisonInfo.Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Fields missing from buffer keep their current values in instance, which lets a caller merge
    /// a message into an existing object.
    /// </summary>
    public static CellPrisonInfo Deserialize(byte[] buffer, CellPrisonInfo instance)
    {
      using (var ms = new MemoryStream(buffer))
        CellPrisonInfo.Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Key bytes are the field number times 8 plus the wire type: 8 and 16 are fields 1 and 2 as
    /// varints, and 26 and 34 are fields 3 and 4 as length-delimited strings. The end of the stream
    /// between fields ends the message, and a field seen twice keeps its last value.
    /// </summary>
    public static CellPrisonInfo Deserialize(Stream stream, CellPrisonInfo instance)
    {
      while (true)
      {
        int num = stream.ReadByte();
        if (num == -1)
          break;
        switch (num)
        {
          case 8:
            instance.PlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            // The varint's 64 bits are reinterpreted as a long, so a negative RewardGold written
            // as ulong comes back unchanged; for example, -5 round-trips through
            // 0xFFFFFFFFFFFFFFFB.
            instance.RewardGold = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 26:
            instance.PlayerName = ProtocolParser.ReadString(stream);
            continue;
          case 34:
            instance.AllianceShortName = ProtocolParser.ReadString(stream);
            continue;
        }
        // Handles unknown fields, keys longer than one byte, and known fields with an unexpected
        // wire type. Field 0 marks corrupt input; any other field is skipped by SkipKey.
        Key key = ProtocolParser.ReadKey((byte) num, stream);
        uint field = key.Field;
        if (field == 0U)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static CellPrisonInfo DeserializeLengthDelimited(Stream stream, CellPrisonInfo instance)
    {
      long num = (long) ProtocolParser.ReadUInt32(stream);
      long position = stream.Position;
      // Requires a stream with a usable Position. The loop bounds the read to the prefixed length,
      // and the check after it throws if the last field ran past that end.
      while (stream.Position < position + num)
      {
        int num1 = stream.ReadByte();
        if (num1 == -1)
          throw new EndOfStreamException();
        switch (num1)
        {
          case 8:
            instance.PlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.RewardGold = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 26:
            instance.PlayerName = ProtocolParser.ReadString(stream);
            continue;
          case 34:
            instance.AllianceShortName = ProtocolParser.ReadString(stream);
            continue;
        }
        Key key = ProtocolParser.ReadKey((byte) num1, stream);
        uint field = key.Field;
        if (field == 0U)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      if (stream.Position == position + num)
        return instance;
      throw new ProtocolBufferException("Read past max limit");
    }

    /// <summary>
    /// Works like the length-delimited form, except the length comes from the caller and no prefix
    /// is read.
    /// </summary>
    public static CellPrisonInfo DeserializeLength(Stream stream, int length, CellPrisonInfo instance)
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
            instance.PlayerId = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.RewardGold = (long) ProtocolParser.ReadUInt64(stream);
            continue;
          case 26:
            instance.PlayerName = ProtocolParser.ReadString(stream);
            continue;
          case 34:
            instance.AllianceShortName = ProtocolParser.ReadString(stream);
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
    /// Always writes both numbers, even when zero, then each string after its null check. A null
    /// PlayerName throws after PlayerId and RewardGold are already in stream.
    /// </summary>
    public static void Serialize(Stream stream, CellPrisonInfo instance)
    {
      MemoryStream memoryStream = ProtocolParser.Stack.Pop();
      stream.WriteByte((byte) 8);
      ProtocolParser.WriteUInt64(stream, (ulong) instance.PlayerId);
      stream.WriteByte((byte) 16);
      ProtocolParser.WriteUInt64(stream, (ulong) instance.RewardGold);
      if (instance.PlayerName == null)
        throw new ArgumentNullException(nameof (PlayerName), "Required by proto specification.");
      stream.WriteByte((byte) 26);
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.PlayerName));
      if (instance.AllianceShortName == null)
        throw new ArgumentNullException(nameof (AllianceShortName), "Required by proto specification.");
      stream.WriteByte((byte) 34);
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.AllianceShortName));
      ProtocolParser.Stack.Push(memoryStream);
    }

    public static byte[] SerializeToBytes(CellPrisonInfo instance)
    {
      using (var ms = new MemoryStream())
      {
        CellPrisonInfo.Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Serializes to a buffer first because the byte count has to come before the message bytes.
    /// </summary>
    public static void SerializeLengthDelimited(Stream stream, CellPrisonInfo instance)
    {
      byte[] buffer = CellPrisonInfo.SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  
  }
    
}
