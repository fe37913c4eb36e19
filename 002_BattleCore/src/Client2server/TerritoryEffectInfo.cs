/*
 * Holds a count, TerritoryEffectNum, and a list of TerritoryEffect entries, and converts them to
 * and from the protocol buffers wire format with the SilentOrbit ProtocolParser helpers. Each
 * stream reader first makes sure the list exists. It then reads field 1 as a varint and appends
 * one entry for each field-2 occurrence by calling TerritoryEffect.DeserializeLengthDelimited.
 * Serialize writes the count, then writes each entry as a length-prefixed nested message built in
 * a borrowed scratch stream. The count is stored separately from the list, and neither the readers
 * nor the writer compare the two.
 */
#region Designer generated code

using scg = global::System.Collections.Generic;
namespace Client2server {
  [global::System.Serializable]
  public class TerritoryEffectInfo {
    #region Fields
    /// <summary>
    /// Field 1, written as a varint; it is an independent value, not derived from the list's Count.
    /// </summary>
    int territoryEffectNum;

    public int TerritoryEffectNum
    {
        get { return territoryEffectNum; }
        set { territoryEffectNum = value; }
    }
    
    /// <summary>
    /// Field 2, a repeated nested message; null is written as no entries, and every stream reader
    /// replaces null with an empty list, so after any deserialize it is never null.
    /// </summary>
    scg::List<global::Client2server.TerritoryEffect> territoryEffect;

    public scg::List<global::Client2server.TerritoryEffect> TerritoryEffect
    {
        get { return territoryEffect; }
        set { territoryEffect = value; }
    }
    #endregion
    public TerritoryEffectInfo() {
    }
    #region Lite runtime methods
    
    public static global::Client2server.TerritoryEffectInfo Deserialize(global::System.IO.Stream stream)
    {
      global::Client2server.TerritoryEffectInfo instance = new global::Client2server.TerritoryEffectInfo();
      global::Client2server.TerritoryEffectInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static global::Client2server.TerritoryEffectInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      global::Client2server.TerritoryEffectInfo instance = new global::Client2server.TerritoryEffectInfo();
      global::Client2server.TerritoryEffectInfo.DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    

    public static global::Client2server.TerritoryEffectInfo DeserializeLength(global::System.IO.Stream stream, int length)
    {
      global::Client2server.TerritoryEffectInfo instance = new global::Client2server.TerritoryEffectInfo();
      Client2server.TerritoryEffectInfo.DeserializeLength(stream, length, instance);
      return instance;
    }
    public static global::Client2server.TerritoryEffectInfo Deserialize(byte[] buffer)
    {
      global::Client2server.TerritoryEffectInfo instance = new global::Client2server.TerritoryEffectInfo();
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
        global::Client2server.TerritoryEffectInfo.Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Appends to the instance's existing list, so a reused instance that already holds entries
    /// ends up with the old entries followed by the new ones.
    /// </summary>
    public static global::Client2server.TerritoryEffectInfo Deserialize(byte[] buffer, global::Client2server.TerritoryEffectInfo instance)
    {
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
        global::Client2server.TerritoryEffectInfo.Deserialize(ms, instance);
      return instance;
    }
    
    public static global::Client2server.TerritoryEffectInfo Deserialize(global::System.IO.Stream stream, global::Client2server.TerritoryEffectInfo instance)
    {
      // Created before the loop so the appends in case 18 never see null, and so input with no
      // field-2 entries still yields an empty list.
      if(instance.TerritoryEffect == null)
        instance.TerritoryEffect = new scg::List<global::Client2server.TerritoryEffect>();
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        
        switch (keyByte)
        {
          // Key 8 is field 1 as a varint; the 64-bit value is truncated to int.
          case 8:
            instance.TerritoryEffectNum = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // Key 18 is field 2 with wire type 2; each occurrence is one length-prefixed
          // TerritoryEffect, added in stream order.
          case 18:
            instance.TerritoryEffect.Add(Client2server.TerritoryEffect.DeserializeLengthDelimited(stream));
            continue;
    }
    
        // Unrecognised keys are decoded and their values skipped, so extra fields are tolerated;
        // field 0 signals corrupt data.
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }

    public static global::Client2server.TerritoryEffectInfo DeserializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.TerritoryEffectInfo instance)
    {
      if(instance.TerritoryEffect == null)
        instance.TerritoryEffect = new scg::List<global::Client2server.TerritoryEffect>();
      // The varint prefix gives the byte count after it: for the body 08 01 12 04 08 03 10 05 the
      // prefix is 8, and the loop stops once Position is 8 bytes past the prefix.
      long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        // Stopping exactly on the limit is success; a nested entry whose own length runs beyond
        // this boundary can leave Position past it, which throws.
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
            instance.TerritoryEffectNum = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.TerritoryEffect.Add(Client2server.TerritoryEffect.DeserializeLengthDelimited(stream));
            continue;
    }
    
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }
    public static global::Client2server.TerritoryEffectInfo DeserializeLength(global::System.IO.Stream stream, int length, global::Client2server.TerritoryEffectInfo instance)
    {
      if(instance.TerritoryEffect == null)
        instance.TerritoryEffect = new scg::List<global::Client2server.TerritoryEffect>();
      // The caller supplies the byte count directly; otherwise this matches
      // DeserializeLengthDelimited.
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
            instance.TerritoryEffectNum = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 18:
            instance.TerritoryEffect.Add(Client2server.TerritoryEffect.DeserializeLengthDelimited(stream));
            continue;
    }
    
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, global::Client2server.TerritoryEffectInfo instance)
    {
      // Scratch buffer from ProtocolParser's shared stack, returned at the end; each entry is
      // encoded here first because its length prefix must be written before it.
      System.IO.MemoryStream msHelper = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
	
      stream.WriteByte(8);
      
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.TerritoryEffectNum);

	  
      // A null list writes nothing for field 2, so it reads back as an empty list, not null.
      if (instance.TerritoryEffect != null)
        foreach(global::Client2server.TerritoryEffect i in instance.TerritoryEffect)
        {
	
          stream.WriteByte(18);
          // Clears the previous entry's bytes; without this the length and the copied bytes would
          // include earlier entries.
          msHelper.SetLength(0);
          global::Client2server.TerritoryEffect.Serialize(msHelper, i);
          uint fieldLength = (uint)msHelper.Length;
          SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, fieldLength);
          // Copies only fieldLength bytes because GetBuffer may return a larger array. For ProtoId
          // 3 and Add 5 this emits 12 04 08 03 10 05.
          stream.Write(msHelper.GetBuffer(), 0, (int)fieldLength);

        }
    
      SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msHelper);
    }
      
    public static byte[] SerializeToBytes(global::Client2server.TerritoryEffectInfo instance)
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        global::Client2server.TerritoryEffectInfo.Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.TerritoryEffectInfo instance)
    {
      // The whole message is encoded into an array first so its length can precede it as a varint.
      byte[] buffer = global::Client2server.TerritoryEffectInfo.SerializeToBytes(instance);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
  }
}
#endregion Designer generated code
