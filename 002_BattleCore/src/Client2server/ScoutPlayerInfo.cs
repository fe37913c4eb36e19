/*
 * Holds a scouted player's FightPlayerInfo together with an integer LaridState, and converts them
 * to and from the protocol buffers wire format through the SilentOrbit ProtocolParser helpers.
 * Every reader funnels into one of three stream loops. Deserialize reads until the stream ends,
 * DeserializeLengthDelimited first reads a varint byte count, and DeserializeLength takes the
 * count from the caller; the byte-array and instance-creating overloads only wrap these. Serialize
 * writes field 1 as a nested length-prefixed message and field 2 as a varint. SerializeToBytes and
 * SerializeLengthDelimited build on Serialize, so SerializeLengthDelimited's output is what
 * DeserializeLengthDelimited expects.
 */
#region Designer generated code

using scg = global::System.Collections.Generic;
namespace Client2server {
    
  [global::System.Serializable]
  public class ScoutPlayerInfo {
    #region Fields
    /// <summary>
    /// Field 1 of the message; Serialize throws ArgumentNullException when it is null, so it must
    /// be set before writing.
    /// </summary>
    FightPlayerInfo playerInfo;

    public FightPlayerInfo PlayerInfo
    {
        get { return playerInfo; }
        set { playerInfo = value; }
    }

    /// <summary>
    /// Field 2, carried as a varint; in an unchecked context a negative value survives a round trip
    /// because Serialize sign-extends it to 64 bits and the readers keep the low 32 bits.
    /// </summary>
    int laridState;

    public int LaridState
    {
        get { return laridState; }
        set { laridState = value; }
    }

    #endregion
    public ScoutPlayerInfo()
    {
	}
    #region Lite runtime methods
    
    public static global::Client2server.ScoutPlayerInfo Deserialize(global::System.IO.Stream stream)
    {
      global::Client2server.ScoutPlayerInfo instance = new global::Client2server.ScoutPlayerInfo();
      global::Client2server.ScoutPlayerInfo.Deserialize(stream, instance);
      return instance;
    }
    
    public static global::Client2server.ScoutPlayerInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      global::Client2server.ScoutPlayerInfo instance = new global::Client2server.ScoutPlayerInfo();
      global::Client2server.ScoutPlayerInfo.DeserializeLengthDelimited(stream, instance);
      return instance;
    }
    
    public static global::Client2server.ScoutPlayerInfo DeserializeLength(global::System.IO.Stream stream, int length)
    {
      global::Client2server.ScoutPlayerInfo instance = new global::Client2server.ScoutPlayerInfo();
      Client2server.ScoutPlayerInfo.DeserializeLength(stream, length, instance);
      return instance;
    }
    
    /// <summary>
    /// Wraps the whole array in a MemoryStream and reads until its end, so the array must hold
    /// exactly one message without a length prefix.
    /// </summary>
    public static global::Client2server.ScoutPlayerInfo Deserialize(byte[] buffer)
    {
      global::Client2server.ScoutPlayerInfo instance = new global::Client2server.ScoutPlayerInfo();
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
        global::Client2server.ScoutPlayerInfo.Deserialize(ms, instance);
      return instance;
    }

    public static global::Client2server.ScoutPlayerInfo Deserialize(byte[] buffer, global::Client2server.ScoutPlayerInfo instance)
    {
      using (global::System.IO.MemoryStream ms = new global::System.IO.MemoryStream(buffer))
        global::Client2server.ScoutPlayerInfo.Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Reads fields until ReadByte reports end of stream, so any bytes after the message would be
    /// parsed as more fields; fields may arrive in any order, and a field that appears twice leaves
    /// its last value.
    /// </summary>
    public static global::Client2server.ScoutPlayerInfo Deserialize(global::System.IO.Stream stream, global::Client2server.ScoutPlayerInfo instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        
        switch (keyByte)
        {
          // Key 10 is field 1 with wire type 2 (length-delimited); if PlayerInfo already exists
          // the nested data is merged into it rather than replacing it, which matters when
          // deserializing into a reused instance.
          case 10:
            if (instance.PlayerInfo == null)
              instance.PlayerInfo = global::Client2server.FightPlayerInfo.DeserializeLengthDelimited(stream);
            else
              global::Client2server.FightPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
            continue;
          // Key 16 is field 2 with wire type 0 (varint); the 64-bit value is cast to int, keeping
          // only its low 32 bits.
          case 16:
            instance.LaridState = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
    }
    
        // Any other key is decoded in full, starting from the byte already read, and its value is
        // skipped by wire type, so unknown fields are ignored; field number 0 is never valid and
        // signals corrupt input.
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }

    public static global::Client2server.ScoutPlayerInfo DeserializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.ScoutPlayerInfo instance)
    {
      // The prefix is a varint byte count measured from the position after it: a prefix of 5 read
      // at position 0 leaves Position at 1, so limit is 6. The stream must support Position.
      long limit = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        if (stream.Position >= limit)
        {
          // Landing exactly on the limit ends the message; overshooting means a field ran across
          // the declared boundary.
          if (stream.Position == limit)
            break;
          else
            throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }
        
        int keyByte = stream.ReadByte();
        // Inside a declared length, running out of data is an error rather than a normal stop.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();
        
        switch (keyByte)
        {
          case 10:
            if (instance.PlayerInfo == null)
              instance.PlayerInfo = global::Client2server.FightPlayerInfo.DeserializeLengthDelimited(stream);
            else
              global::Client2server.FightPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
            continue;
          case 16:
            instance.LaridState = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
    }
    
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }
    public static global::Client2server.ScoutPlayerInfo DeserializeLength(global::System.IO.Stream stream, int length, global::Client2server.ScoutPlayerInfo instance)
    {
      // Same bounded loop as DeserializeLengthDelimited, but the caller supplies the byte count,
      // so no prefix is read.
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
          case 10:
            if (instance.PlayerInfo == null)
              instance.PlayerInfo = global::Client2server.FightPlayerInfo.DeserializeLengthDelimited(stream);
            else
              global::Client2server.FightPlayerInfo.DeserializeLengthDelimited(stream, instance.PlayerInfo);
            continue;
          case 16:
            instance.LaridState = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
    }
    
        SilentOrbit.ProtocolBuffers.Key key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
      }
      
      return instance;
    }
    public static void Serialize(global::System.IO.Stream stream, global::Client2server.ScoutPlayerInfo instance)
    {
      // Borrows a scratch MemoryStream from ProtocolParser's shared stack; it is pushed back at
      // the end so later calls can reuse it.
      System.IO.MemoryStream msHelper = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
	
      if (instance.PlayerInfo == null)
        throw new global::System.ArgumentNullException("PlayerInfo", "Required by proto specification.");
	
      stream.WriteByte(10);
      // The nested message is encoded into scratch first because its length prefix has to be
      // written before its bytes; SetLength(0) drops whatever a previous user left there.
      msHelper.SetLength(0);
      global::Client2server.FightPlayerInfo.Serialize(msHelper, instance.PlayerInfo);
      uint PlayerInfoLength = (uint)msHelper.Length;
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, PlayerInfoLength);
      // GetBuffer can return an array longer than the data, so only PlayerInfoLength bytes are
      // copied.
      stream.Write(msHelper.GetBuffer(), 0, (int)PlayerInfoLength);

	
      stream.WriteByte(16);
      
      // Written even when zero, so the output always contains both fields.
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.LaridState);

	
    
      SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msHelper);
    }
      
    public static byte[] SerializeToBytes(global::Client2server.ScoutPlayerInfo instance)
    {
      using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
      {
        global::Client2server.ScoutPlayerInfo.Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, global::Client2server.ScoutPlayerInfo instance)
    {
      // Serializes into a separate array first so the byte count is known before the varint prefix
      // is written.
      byte[] buffer = global::Client2server.ScoutPlayerInfo.SerializeToBytes(instance);
      SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
    #endregion
  }
    
}
#endregion Designer generated code
