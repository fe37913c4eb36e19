/*
 * Converts a building entry with an id and a level to and from protocol buffer bytes, as varint
 * fields 1 and 2. The deserialize overloads differ only in how they find the end of the message:
 * end of stream, a varint length prefix, or a length given by the caller. Each overload overwrites
 * only the fields it finds. Serialize always writes both fields, so even a default instance yields
 * four bytes, 08 00 10 00.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Diagnostics;

namespace Client2server
{
    [System.Serializable]
    public class TerritoryBuilding
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _BuildId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Lv;

        public TerritoryBuilding()
        {
        }
        public int BuildId
        {
            get { return _BuildId; }
            
            set { _BuildId = value; }
        }
        public int Lv
        {
            get { return _Lv; }
            
            set { _Lv = value; }
        }
        public static TerritoryBuilding Deserialize(Stream stream)
        {
            var instance=new TerritoryBuilding();
            Deserialize(stream, instance);
            return instance;
        }

        public static TerritoryBuilding DeserializeLengthDelimited(Stream stream)
        {
        	TerritoryBuilding instance=new TerritoryBuilding();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static TerritoryBuilding DeserializeLength(Stream stream, int length)
        {
        	TerritoryBuilding instance=new TerritoryBuilding();
            DeserializeLength(stream, length, instance);
            return instance;
        }	

        public static TerritoryBuilding Deserialize(byte[] buffer)
        {
            var instance = new TerritoryBuilding();
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static TerritoryBuilding Deserialize(byte[] buffer, TerritoryBuilding instance)
        {
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Stops only at end of stream, so a buffer holding several buildings back to back is read
        /// as one, with later values overwriting earlier ones.
        /// </summary>
        public static TerritoryBuilding Deserialize(Stream stream, TerritoryBuilding instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                switch (keyByte)
                {
                    
                    // 8 is field 1 with varint wire type; 16 below is field 2.
                    case 8:
                        
                        // Only the low 32 bits of the decoded varint are kept.
                        instance.BuildId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        
                        instance.Lv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                }
                
                
                // Other keys, including multi-byte ones, are decoded and their values skipped.
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                    ProtocolParser.SkipKey(stream, key);
                continue;
            }
                
            
            return instance;
        }
        
        public static TerritoryBuilding DeserializeLengthDelimited(Stream stream, TerritoryBuilding instance)
        {
            // Example: if a prefix byte of 04 is read at offset 0, the position becomes 1 and the
            // limit 5, so four body bytes are read.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // Running out of data inside the declared length is an error here, not a normal
                // end.
                if (keyByte == -1)
                    throw new EndOfStreamException();

                switch (keyByte)
                {
                    
                    case 8:
                        
                        instance.BuildId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        
                        instance.Lv = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                }
                
                
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                    ProtocolParser.SkipKey(stream, key);
                continue;
            }
            // Raised when reading crossed the limit instead of ending exactly on it.
            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            
            return instance;
        }
        
        public static TerritoryBuilding DeserializeLength(Stream stream, int length, TerritoryBuilding instance)
        {
            // length must be the body size counted from the current position. If it is too small,
            // a field that crosses the limit makes the final check throw.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new EndOfStreamException();



                switch (keyByte)
                {
                    
                    case 8:
                        
                        instance.BuildId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        
                        instance.Lv = (int)ProtocolParser.ReadUInt64(stream);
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

        public static void Serialize(Stream stream, TerritoryBuilding instance)
        {
            // The pooled scratch stream is taken and pushed back unchanged, since both fields are
            // plain varints written straight to the output.
            var msField = ProtocolParser.Stack.Pop();
            
            // Example: BuildId = 5 and Lv = 2 produce 08 05 10 02.
            stream.WriteByte(8);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.BuildId);
            stream.WriteByte(16);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Lv);
            ProtocolParser.Stack.Push(msField);
        }
        
        public static byte[] SerializeToBytes(TerritoryBuilding instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// For the example above, this writes 04 08 05 10 02: the varint count followed by the
        /// body.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, TerritoryBuilding instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            uint length = (uint)buffer.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(buffer, 0, buffer.Length);
        }

    }

}
