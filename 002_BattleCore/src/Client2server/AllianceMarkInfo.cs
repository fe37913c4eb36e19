/*
 * Holds one alliance mark record and converts it to and from the protocol buffer wire format using
 * the SilentOrbit ProtocolParser helpers. Each public Deserialize overload creates or takes an
 * instance and passes it to one of three readers. The readers differ only in where they stop: at
 * the end of the stream, at a varint length prefix, or at a length the caller gives. Each reader
 * matches the first key byte against twelve known tags and reads that value, or skips any other
 * field once it has rejected field number 0. Serialize writes all twelve fields in tag order, and
 * SerializeLengthDelimited puts the byte length in front so DeserializeLengthDelimited can read it
 * back.
 */
namespace Client2server
{
  [global::System.Serializable]
  public class AllianceMarkInfo
  {
    /// <summary>
    /// Leaves Positions null; each reader replaces a null list with an empty one before it parses,
    /// so Positions is always non-null after any Deserialize call.
    /// </summary>
    public AllianceMarkInfo() {}

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _Type = default(int);
    public int Type
    {
      get { return _Type; }
      set { _Type = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _PlayerId = default(long);
    public long PlayerId
    {
      get { return _PlayerId; }
      set { _PlayerId = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _PlayerName = default(string);
    public string PlayerName
    {
      get { return _PlayerName; }
      set { _PlayerName = value; }
    }
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::System.Collections.Generic.List<int> _Positions;
    public global::System.Collections.Generic.List<int> Positions
    {
      get { return _Positions; }
      set { _Positions = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _X = default(int);
    public int X
    {
      get { return _X; }
      set { _X = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _Y = default(int);
    public int Y
    {
      get { return _Y; }
      set { _Y = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _Title = default(string);
    public string Title
    {
      get { return _Title; }
      set { _Title = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _Desp = default(string);
    public string Desp
    {
      get { return _Desp; }
      set { _Desp = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _MarkTime = default(long);
    public long MarkTime
    {
      get { return _MarkTime; }
      set { _MarkTime = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private long _MarkId = default(long);
    public long MarkId
    {
      get { return _MarkId; }
      set { _MarkId = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _PltAreaNo = default(int);
    public int PltAreaNo
    {
      get { return _PltAreaNo; }
      set { _PltAreaNo = value; }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _PhotoProtoId = default(int);
    public int PhotoProtoId
    {
      get { return _PhotoProtoId; }
      set { _PhotoProtoId = value; }
    }

    public static AllianceMarkInfo Deserialize(global::System.IO.Stream stream)
    {
      var instance = new AllianceMarkInfo();
      // Reads until the stream reports its end, so the stream must hold this message and nothing
      // after it.
      Deserialize(stream, instance);
      return instance;
    }

    public static AllianceMarkInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new AllianceMarkInfo();
      // Expects a varint byte count before the message body, as SerializeLengthDelimited writes
      // it.
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static AllianceMarkInfo DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new AllianceMarkInfo();
      // Reads exactly length bytes from the current position, with no prefix.
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static AllianceMarkInfo Deserialize(byte[] buffer)
    {
      var instance = new AllianceMarkInfo();
      // The end of the buffer is what ends the message.
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static AllianceMarkInfo Deserialize(byte[] buffer, AllianceMarkInfo instance)
    {
      // Reusing an instance overwrites each scalar field found in the buffer, keeps fields that
      // are absent, and appends to Positions rather than replacing it.
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    public static AllianceMarkInfo Deserialize(global::System.IO.Stream stream, AllianceMarkInfo instance)
    {
      // The list must exist before parsing so that tag 32 can Add to it.
      if(instance.Positions == null)
        instance.Positions = new global::System.Collections.Generic.List<int>();
      while (true)
      {
        // The key is read as one byte. All twelve known tags are below 128, so each fits in a
        // single varint byte; longer keys go to the default branch.
        var key = stream.ReadByte();
        switch (key)
        {
          // End of stream is the only normal exit. A stream that ends between fields returns
          // whatever has been read so far.
          case -1:
            return instance;
          // A tag is the field number shifted left by 3, ORed with the wire type: 8 is field 1
          // with wire type 0 (varint).
          case 8:
            instance.Type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          // 26 is field 3 with wire type 2 (length-delimited), read as a length-prefixed UTF-8
          // string.
          case 26:
            instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          // Each element arrives under its own tag 32. A packed list would use tag 34, which falls
          // to the default branch and is skipped.
          case 32:
            instance.Positions.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 40:
            instance.X = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 48:
            instance.Y = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 58:
            instance.Title = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 66:
            instance.Desp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 72:
            instance.MarkTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.MarkId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.PltAreaNo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.PhotoProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            // ReadKey rebuilds the full key from this first byte and any further varint bytes,
            // giving the field number and wire type.
            var keyObj = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
            var field = keyObj.Field;
            // Field number 0 is never valid, so a zero field is taken as a sign that the read
            // position has lost sync with the data.
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
            // SkipKey consumes the value according to its wire type, so unknown fields are passed
            // over without changing the instance.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, keyObj);
            continue;
        }
      }
    }
    public static AllianceMarkInfo DeserializeLengthDelimited(global::System.IO.Stream stream, AllianceMarkInfo instance)
    {
      if(instance.Positions == null)
        instance.Positions = new global::System.Collections.Generic.List<int>();
      // The prefix is added to the position after it to get an absolute end. For example, a prefix
      // of 20 read when Position is then 5 gives a limit of 25. The stream must support Position.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;

      while (true)
      {
        // Reaching the limit exactly ends the message. Being past it means the last field ran
        // across the boundary.
        if(stream.Position >= limit)
          if(stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
    
        
        var key = stream.ReadByte();
        // Unlike Deserialize, running out of data before the limit is an error here.
        if (key == -1)
          throw new System.IO.EndOfStreamException();
        switch (key)
        {
          case 8:
            instance.Type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 26:
            instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 32:
            instance.Positions.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 40:
            instance.X = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 48:
            instance.Y = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 58:
            instance.Title = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 66:
            instance.Desp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 72:
            instance.MarkTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.MarkId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.PltAreaNo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.PhotoProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            var keyObj = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
            var field = keyObj.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, keyObj);
            continue;
        }
      }
      
      
      return instance;    
    }

    public static AllianceMarkInfo DeserializeLength(global::System.IO.Stream stream, int length, AllianceMarkInfo instance)
    {
      if(instance.Positions == null)
        instance.Positions = new global::System.Collections.Generic.List<int>();
      // The limit comes from the caller instead of a prefix; the rest of the loop matches
      // DeserializeLengthDelimited.
      long limit = stream.Position + length;

      while (true)
      {
        if(stream.Position >= limit)
          if(stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
    
        
        var key = stream.ReadByte();
        if (key == -1)
          throw new System.IO.EndOfStreamException();
        switch (key)
        {
          case 8:
            instance.Type = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.PlayerId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 26:
            instance.PlayerName = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 32:
            instance.Positions.Add((int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream));
            continue;
          case 40:
            instance.X = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 48:
            instance.Y = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 58:
            instance.Title = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 66:
            instance.Desp = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
            continue;
          case 72:
            instance.MarkTime = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 80:
            instance.MarkId = (long)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 88:
            instance.PltAreaNo = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          case 96:
            instance.PhotoProtoId = (int)global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
            continue;
          default:
            var keyObj = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)key, stream);
            var field = keyObj.Field;
            if (field == 0)
              throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, keyObj);
            continue;
        }
      }
      
      
      return instance;    
    }
    
    public static void Serialize(global::System.IO.Stream stream, AllianceMarkInfo instance)
    {
      // Takes an entry from the parser's shared Stack, and the Push at the end gives it back, so
      // the two calls must stay paired.
      var msField = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
      // Fields are written in tag order, and scalars are written even when zero, so a zero Type
      // still costs two bytes: the tag and a 0 varint.
      stream.WriteByte(8);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Type);
      stream.WriteByte(16);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PlayerId);
      // The null check comes before this field's tag, but fields 1 and 2 are already in the
      // stream, so a failure leaves partial output behind.
      if(instance.PlayerName == null)
        throw new global::System.ArgumentNullException("PlayerName", "Required by proto specification.");
      stream.WriteByte(26);
      // WriteBytes writes the UTF-8 byte count as a varint, then the bytes themselves, matching
      // ReadString on the reading side.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.PlayerName));
      // Elements are written unpacked, one tag 32 for each value; a list of [3, 5] becomes 32 3 32
      // 5.
      if(instance.Positions != null)
      {
        foreach(var data in instance.Positions)
        {
          stream.WriteByte(32);
          global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)data);
        }
      }
      stream.WriteByte(40);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.X);
      stream.WriteByte(48);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.Y);
      if(instance.Title == null)
        throw new global::System.ArgumentNullException("Title", "Required by proto specification.");
      stream.WriteByte(58);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Title));
      if(instance.Desp == null)
        throw new global::System.ArgumentNullException("Desp", "Required by proto specification.");
      stream.WriteByte(66);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream, global::System.Text.Encoding.UTF8.GetBytes(instance.Desp));
      stream.WriteByte(72);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.MarkTime);
      stream.WriteByte(80);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.MarkId);
      stream.WriteByte(88);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PltAreaNo);
      stream.WriteByte(96);
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong)instance.PhotoProtoId);
      // Returns the entry taken at the start; this line is not reached if a required string
      // throws.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);

    }

    public static byte[] SerializeToBytes(AllianceMarkInfo instance)
    {
      // A fresh MemoryStream collects the output so its exact length is known.
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(global::System.IO.Stream stream, AllianceMarkInfo instance)
    {
      // The body is serialized first because its length has to be written before it.
      byte[] buffer = SerializeToBytes(instance);
      // The length is written as a varint, so a 300-byte body gets the two-byte prefix 0xAC 0x02
      // before the body bytes.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }

}
