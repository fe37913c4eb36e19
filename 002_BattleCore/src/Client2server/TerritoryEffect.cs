/*
 * Holds a pair of integers, ProtoId and Add, and converts them to and from the protocol buffers
 * wire format using the SilentOrbit ProtocolParser varint helpers. Deserialize reads until end of
 * stream, DeserializeLengthDelimited reads a varint byte count first, and DeserializeLength uses a
 * count from the caller. The other readers create an instance or wrap a byte array and delegate to
 * these. Serialize always writes both fields as varints, so ProtoId 3 and Add 5 become the four
 * bytes 08 03 10 05, and SerializeLengthDelimited puts the prefix 04 in front of them.
 * TerritoryEffectInfo reads each of its list entries through DeserializeLengthDelimited.
 */
#region Designer generated code

using scg = global::System.Collections.Generic;
namespace Client2server {
  [global::System.Serializable]
  public class TerritoryEffect {
    #region Fields
    /// <summary>
    /// Field 1, a varint on the wire; a value read back beyond int range is truncated to its low 32
    /// bits.
    /// </summary>
    int protoId;

    public int ProtoId
    {
        get { return protoId; }
        set { protoId = value; }
    }

    /// <summary>
    /// Field 2, a varint on the wire; in an unchecked context a negative value is written as a
    /// ten-byte sign-extended varint and cast back to the same int on reading.
    /// </summary>
    int add;

    public int Add
    {
        get { return add; }
        set { add = value; }
    }

    #endregion
    public TerritoryEffect() {
    }
    #region Lite runtime methods
    
    public static global::Client2server.TerritoryEffect Deserialize(global::System.IO.Stream stream)
    {
      global::Client2server.TerritoryEffect instance = new global::Client2server.TerritoryEffect();
      global::Client2server.TerritoryEffect.Deserialize(stream, instance);
      return instance;
    }
    
    public static global::Client2server.TerritoryEffect DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      global::Client2server.TerritoryEffect instance = new global::Client2server.TerritoryEffect();
      global::Client2server.TerritoryEffect.DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    public static global::Client2server.TerritoryEffect DeserializeLength(global::System.IO.Stream stream, int length)
    {
      global::Client2server.TerritoryEffect instance = new global::Client2server.TerritoryEffect();
      Client2server.TerritoryEffect.DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static global::Client2server.TerritoryEffect Deserialize(byte[] buffer)
    {
      global::Client2server.TerritoryEffect instance = new global::Client2server.TerritoryEffect();
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
        global::Client2server.TerritoryEffect.Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Fills the given instance instead of a new one; fields absent from the buffer keep their
    /// current values.
    /// </summary>
    public static global::Client2server.TerritoryEffect Deserialize(byte[] buffer, global::Client2server.TerritoryEffect instance)
    {
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
        global::Client2server.TerritoryEffect.Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Reads to end of stream, so the input must contain exactly one unprefixed message; a field
    /// that appears twice leaves its last value.
    /// </summary>
    public static global::Client2server.TerritoryEffect Deserialize(global::System.IO.Stream stream, global::Client2server.TerritoryEffect instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        
        switch (keyByte)
        {
          // Key 8 is field 1 with wire type 0 (varint); key 16 below is field 2 with the same wire
          // type.
          case 8:
            instance.ProtoId = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Add = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
    }
    
        // Other keys, including longer encodings of a known field, are decoded in full and their
        // values skipped; field 0 is rejected as corrupt.
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }

    public static global::Client2server.TerritoryEffect DeserializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.TerritoryEffect instance)
    {
      // limit is an absolute end position: after reading prefix 4 at position 10, Position is 11,
      // so reading stops at 15. The stream must report Position.
      long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        if (stream.Position >= limit)
        {
          // Equality ends the message; passing the limit means a field spanned the declared
          // boundary.
          if (stream.Position == limit)
            break;
          else
            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        
        int keyByte = stream.ReadByte();
        // Running out of data before the limit is an error here, unlike in the unbounded
        // Deserialize.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        
        switch (keyByte)
        {
          case 8:
            instance.ProtoId = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Add = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
    }
    
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }
    public static global::Client2server.TerritoryEffect DeserializeLength(global::System.IO.Stream stream, int length, global::Client2server.TerritoryEffect instance)
    {
      // Bounded like DeserializeLengthDelimited, but the byte count comes from the caller and no
      // prefix is read.
      long limit = stream.Position + length;
      while (true)
      {
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          else
            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        
        switch (keyByte)
        {
          case 8:
            instance.ProtoId = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Add = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
    }
    
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, global::Client2server.TerritoryEffect instance)
    {
      System.IO.MemoryStream msHelper = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
	
      // Both fields are written unconditionally, even when zero, in field-number order.
      stream.WriteByte(8);
      
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.ProtoId);

	
      stream.WriteByte(16);
      
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Add);

	
    
      SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msHelper);
    }
      
    public static byte[] SerializeToBytes(global::Client2server.TerritoryEffect instance)
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        global::Client2server.TerritoryEffect.Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.TerritoryEffect instance)
    {
      // Encodes into a separate array first so its length can be written as the varint prefix
      // before the body.
      byte[] buffer = global::Client2server.TerritoryEffect.SerializeToBytes(instance);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
  }
    
}
#endregion Designer generated code
