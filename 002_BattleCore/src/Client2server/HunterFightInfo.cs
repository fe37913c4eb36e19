/*
 * Converts a record of four integers (monster id, remaining hp, blood consumption and consume) to
 * and from protocol buffer bytes, as varint fields 1 to 4. The deserialize overloads create or
 * accept an instance and share one of three read loops, which stop at end of stream, at a length
 * given by a varint prefix read first, or at a length given by the caller. Serialize always writes
 * all four fields, zeros included, and SerializeLengthDelimited puts a length prefix in front of
 * that output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Diagnostics;

namespace Client2server
{
    [System.Serializable]
    public class HunterFightInfo
    {
        /// <summary>
        /// Stored as wire field 1, key byte 8.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _MonsterId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _MonsterLeftHp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _BloodConsumption;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Consume;

        public HunterFightInfo()
        {
        }
        public int MonsterId
        {
            get { return _MonsterId; }
            
            set { _MonsterId = value; }
        }
        public int MonsterLeftHp
        {
            get { return _MonsterLeftHp; }
            
            set { _MonsterLeftHp = value; }
        }
        public int BloodConsumption
        {
            get { return _BloodConsumption; }
            
            set { _BloodConsumption = value; }
        }
        public int Consume
        {
            get { return _Consume; }
            
            set { _Consume = value; }
        }
        public static HunterFightInfo Deserialize(Stream stream)
        {
            var instance=new HunterFightInfo();
            Deserialize(stream, instance);
            return instance;
        }

        public static HunterFightInfo DeserializeLengthDelimited(Stream stream)
        {
        	HunterFightInfo instance=new HunterFightInfo();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static HunterFightInfo DeserializeLength(Stream stream, int length)
        {
        	HunterFightInfo instance=new HunterFightInfo();
            DeserializeLength(stream, length, instance);
            return instance;
        }	

        public static HunterFightInfo Deserialize(byte[] buffer)
        {
            var instance = new HunterFightInfo();
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static HunterFightInfo Deserialize(byte[] buffer, HunterFightInfo instance)
        {
            using(var ms = new MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Each field found overwrites its property, and if a field appears twice the last value
        /// wins. Fields absent from the input keep whatever the instance already held.
        /// </summary>
        public static HunterFightInfo Deserialize(Stream stream, HunterFightInfo instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                switch (keyByte)
                {
                    
                    // 8 is field 1 with wire type 0, a varint; 16, 24 and 32 below are fields 2, 3
                    // and 4 with the same wire type.
                    case 8:
                        
                        // The varint is read as 64 bits and cast down, which keeps the low 32
                        // bits. A negative int therefore round-trips: -1 is written as
                        // 0xFFFFFFFFFFFFFFFF and read back as -1.
                        instance.MonsterId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        
                        instance.MonsterLeftHp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        
                        instance.BloodConsumption = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        
                        instance.Consume = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                }
                
                
                // Unrecognised keys are parsed as full varint keys and their values skipped, so
                // extra fields do not break the read.
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                    ProtocolParser.SkipKey(stream, key);
                continue;
            }
                
            
            return instance;
        }
        
        public static HunterFightInfo DeserializeLengthDelimited(Stream stream, HunterFightInfo instance)
        {
            // The prefix is the byte count of the message body. Adding the current position turns
            // it into an absolute end offset.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                // End of stream before the limit means the body is shorter than its declared
                // length.
                if (keyByte == -1)
                    throw new EndOfStreamException();

                switch (keyByte)
                {
                    
                    case 8:
                        
                        instance.MonsterId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        
                        instance.MonsterLeftHp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        
                        instance.BloodConsumption = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        
                        instance.Consume = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                }
                
                
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                
                    ProtocolParser.SkipKey(stream, key);
                continue;
            }
            // Throws if a value or a skipped field ran past the declared end.
            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            
            return instance;
        }
        
        public static HunterFightInfo DeserializeLength(Stream stream, int length, HunterFightInfo instance)
        {
            // The caller supplies the body length, and no prefix is read.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new EndOfStreamException();



                switch (keyByte)
                {
                    
                    case 8:
                        
                        instance.MonsterId = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        
                        instance.MonsterLeftHp = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        
                        instance.BloodConsumption = (int)ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        
                        instance.Consume = (int)ProtocolParser.ReadUInt64(stream);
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

        public static void Serialize(Stream stream, HunterFightInfo instance)
        {
            var msField = ProtocolParser.Stack.Pop();
            
            // Example: MonsterId = 300 writes 08 AC 02. That is the key byte, then the low seven
            // bits 0x2C with the continuation bit set (0xAC), then 300 >> 7 = 2.
            stream.WriteByte(8);
            // Casting int to ulong sign-extends, so a negative value takes ten bytes on the wire.
            ProtocolParser.WriteUInt64(stream, (ulong)instance.MonsterId);
            stream.WriteByte(16);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.MonsterLeftHp);
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.BloodConsumption);
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Consume);
            ProtocolParser.Stack.Push(msField);
        }
        
        /// <summary>
        /// Returns the body only, with no length prefix.
        /// </summary>
        public static byte[] SerializeToBytes(HunterFightInfo instance)
        {
            using (var ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The length is taken from the finished array and written as a varint before the body.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, HunterFightInfo instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            uint length = (uint)buffer.Length;
            ProtocolParser.WriteUInt32(stream, length);
            stream.Write(buffer, 0, buffer.Length);
        }

    }

}
