/*
 * Reads and writes a fight report as protocol buffer bytes. The report holds one nested player
 * record in field 1, plus two repeated lists stored as length-delimited submessages: soldiers in
 * field 3 and kill records in field 4. Every deserialize entry point creates or receives an
 * instance and runs one of three read loops, which differ only in where reading stops: end of
 * stream, a varint length prefix read first, or a length passed by the caller. Serialize writes
 * each nested record into a pooled scratch stream from ProtocolParser.Stack so that its length can
 * be written before its bytes, then returns that stream to the pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Diagnostics;

namespace Client2server
{
    [System.Serializable]
    public class FightInfoForReport
    {

        /// <summary>
        /// Holds the player record from field 1. It stays null until a field 1 entry is read or a
        /// value is assigned, and Serialize skips the field while it is null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FightPlayerInfo _FightPlayerInfo;

        /// <summary>
        /// Holds repeated field 3. Each decoded entry is appended, so the list order matches the
        /// order on the wire.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SoliderInfoForReport> _Soliders;

        /// <summary>
        /// Holds repeated field 4, filled the same way as the soldier list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<KillInfoForReport> _KillInfos;

        public FightInfoForReport()
        {
        }
        public FightPlayerInfo FightPlayerInfo
        {
            get { return _FightPlayerInfo; }
            
            set { _FightPlayerInfo = value; }
        }
        public List<SoliderInfoForReport> Soliders
        {
            get { return _Soliders; }
            
            set { _Soliders = value; }
        }
        public List<KillInfoForReport> KillInfos
        {
            get { return _KillInfos; }
            
            set { _KillInfos = value; }
        }
        /// <summary>
        /// Reads until the stream ends, so the stream must hold this message and nothing after it.
        /// A second message behind it would be merged into the same instance.
        /// </summary>
        public static FightInfoForReport Deserialize(Stream stream)
        {
            var instance=new FightInfoForReport();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Expects a varint byte count in front of the message, as SerializeLengthDelimited writes
        /// it, and leaves the stream positioned just after the message.
        /// </summary>
        public static FightInfoForReport DeserializeLengthDelimited(Stream stream)
        {
        	FightInfoForReport instance=new FightInfoForReport();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static FightInfoForReport DeserializeLength(Stream stream, int length)
        {
        	FightInfoForReport instance=new FightInfoForReport();
            DeserializeLength(stream, length, instance);
            return instance;
        }	

        /// <summary>
        /// The whole array is taken as one message with no length prefix.
        /// </summary>
        public static FightInfoForReport Deserialize(byte[] buffer)
        {
            var instance = new FightInfoForReport();
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Merges into the given instance instead of a fresh one. Fields present in the buffer
        /// replace or extend what the instance already holds.
        /// </summary>
        public static FightInfoForReport Deserialize(byte[] buffer, FightInfoForReport instance)
        {
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// The lists are created first so the switch can append without null checks. Lists the
        /// caller already set are kept and appended to, not cleared.
        /// </summary>
        public static FightInfoForReport Deserialize(Stream stream, FightInfoForReport instance)
        {
            if(instance.Soliders==null)
                instance.Soliders=new List<SoliderInfoForReport>();
            if(instance.KillInfos==null)
                instance.KillInfos=new List<KillInfoForReport>();
            while (true)
            {
                // ReadByte returns -1 at end of stream, which is the normal way out of this loop.
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                // Known keys are matched as single bytes of the form (field number << 3) | wire
                // type. Here 10 is field 1 with wire type 2, a length-prefixed block.
                switch (keyByte)
                {
                    
                    case 10:
                        // If a player record already exists, it is decoded in place, so a second
                        // field 1 entry merges with the first instead of replacing it.
                        if (instance.FightPlayerInfo == null)
                            instance.FightPlayerInfo = FightPlayerInfo.DeserializeLengthDelimited(stream);
                        else
                            FightPlayerInfo.DeserializeLengthDelimited(stream, instance.FightPlayerInfo);
                        continue;
                        // 26 is field 3 with wire type 2: one soldier submessage, added as a new
                        // list item.
                        case 26:
                        
                            instance.Soliders.Add(SoliderInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                        // 34 is field 4 with wire type 2: one kill record, added as a new list
                        // item.
                        case 34:
                        
                            instance.KillInfos.Add(KillInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                }
                
                
                // Any other byte is decoded as the start of a general key, which may span more
                // bytes. The field's value is then skipped according to its wire type, so
                // unrecognised fields do not stop the read.
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                // The protocol buffer format forbids field number 0, so it signals corrupt or
                // misaligned input.
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                    ProtocolParser.SkipKey(stream, key);
                continue;
            }
                
            
            return instance;
        }
        
        public static FightInfoForReport DeserializeLengthDelimited(Stream stream, FightInfoForReport instance)
        {
            if(instance.Soliders==null)
                instance.Soliders=new List<SoliderInfoForReport>();
            if(instance.KillInfos==null)
                instance.KillInfos=new List<KillInfoForReport>();
            // Example: if the prefix is 40 and the position is 12 once the prefix is read, the
            // limit is 52, and fields are read until the position reaches 52. This needs a stream
            // that reports Position.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // Inside a declared length, end of stream means the data was cut short, so here it
                // is an error rather than the normal stop.
                if (keyByte == -1)
                    throw new EndOfStreamException();

                switch (keyByte)
                {
                    
                    case 10:
                        if (instance.FightPlayerInfo == null)
                            instance.FightPlayerInfo = FightPlayerInfo.DeserializeLengthDelimited(stream);
                        else
                            FightPlayerInfo.DeserializeLengthDelimited(stream, instance.FightPlayerInfo);
                        continue;
                        case 26:
                        
                            instance.Soliders.Add(SoliderInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                        case 34:
                        
                            instance.KillInfos.Add(KillInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                }
                
                
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                    ProtocolParser.SkipKey(stream, key);
                continue;
            }
            // A nested read or skip that crosses the limit leaves the position past it. This check
            // turns that into an error instead of silently eating into the next message.
            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            
            return instance;
        }
        
        public static FightInfoForReport DeserializeLength(Stream stream, int length, FightInfoForReport instance)
        {
            if(instance.Soliders==null)
                instance.Soliders=new List<SoliderInfoForReport>();
            if(instance.KillInfos==null)
                instance.KillInfos=new List<KillInfoForReport>();
            // Same loop as the length-delimited form, but the byte count comes from the caller
            // rather than from a prefix in the stream.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new EndOfStreamException();



                switch (keyByte)
                {
                    
                    case 10:
                        if (instance.FightPlayerInfo == null)
                            instance.FightPlayerInfo = FightPlayerInfo.DeserializeLengthDelimited(stream);
                        else
                            FightPlayerInfo.DeserializeLengthDelimited(stream, instance.FightPlayerInfo);
                        continue;
                        case 26:
                        
                            instance.Soliders.Add(SoliderInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                        case 34:
                        
                            instance.KillInfos.Add(KillInfoForReport.DeserializeLengthDelimited(stream));
                        continue;
                }
                
                
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                    ProtocolParser.SkipKey(stream, key);
                continue;
            }
            if(stream.Position != limit)
        		throw new ProtocolBufferException("Read past max limit");
            
            return instance;
        }

        public static void Serialize(Stream stream, FightInfoForReport instance)
        {
            // Borrows a reusable MemoryStream, which is pushed back at the end so later
            // serializations can reuse it.
            var msField = ProtocolParser.Stack.Pop();
            
            if(instance.FightPlayerInfo != null)
            {
                stream.WriteByte(10);
                // Clears bytes left over from an earlier use of the pooled stream.
                msField.SetLength(0);
                FightPlayerInfo.Serialize(msField, instance.FightPlayerInfo);
                uint length = (uint)msField.Length;
                ProtocolParser.WriteUInt32(stream, length);
                // GetBuffer exposes the stream's backing array, which can be longer than the data
                // written, so only the first length bytes are copied.
                stream.Write(msField.GetBuffer(), 0, (int)length);
            }
            // A null list and an empty list both write nothing, so both decode as an empty list.
            if (instance.Soliders != null)
            {
                foreach(var item in instance.Soliders)
                {
                    // Each item gets its own key and length prefix, which is how repeated nested
                    // messages are laid out.
                    stream.WriteByte(26);
                    msField.SetLength(0);
                    SoliderInfoForReport.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }
            if (instance.KillInfos != null)
            {
                foreach(var item in instance.KillInfos)
                {
                    stream.WriteByte(34);
                    msField.SetLength(0);
                    KillInfoForReport.Serialize(msField, item);
                    uint length = (uint)msField.Length;
                    ProtocolParser.WriteUInt32(stream, length);
                    stream.Write(msField.GetBuffer(), 0, (int)length);
                }
            }

            ProtocolParser.Stack.Push(msField);
        }
        
        /// <summary>
        /// ToArray copies only the written bytes. The result has no length prefix and suits
        /// Deserialize(byte[]).
        /// </summary>
        public static byte[] SerializeToBytes(FightInfoForReport instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Serializes to a complete array first, because the varint length has to precede the
        /// message bytes.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, FightInfoForReport instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            uint length = (uint)buffer.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(buffer, 0, buffer.Length);
        }

    }

}
