/*
 * Holds a list of WalkRobot messages and converts it to and from the protocol buffer wire format
 * as repeated field 1, with each element stored as a length-prefixed embedded message. Reading
 * hands each element to WalkRobot.DeserializeLengthDelimited and appends the result to the list.
 * Writing serializes each element into a scratch stream borrowed from ProtocolParser.Stack so that
 * its size is known before it is copied out. The three readers stop at the end of the stream, at a
 * prefixed length, or at a length the caller gives.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;


namespace Client2server
{
	[System.Serializable]
	public class WalkRobotUpdate
	{

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<WalkRobot> _WalkRobots;

		public List<WalkRobot> WalkRobots
		{
			get { return _WalkRobots; }
			set { _WalkRobots = value; }
		}

		public static WalkRobotUpdate Deserialize(Stream stream)
		{
			var instance = new WalkRobotUpdate();
			Deserialize(stream, instance);
			return instance;
		}

		public static WalkRobotUpdate DeserializeLengthDelimited(Stream stream)
		{
			WalkRobotUpdate instance = new WalkRobotUpdate();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static WalkRobotUpdate DeserializeLength(Stream stream, int length)
		{
			WalkRobotUpdate instance = new WalkRobotUpdate();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static WalkRobotUpdate Deserialize(byte[] buffer)
		{
			var instance = new WalkRobotUpdate();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static WalkRobotUpdate Deserialize(byte[] buffer, WalkRobotUpdate instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static WalkRobotUpdate Deserialize(Stream stream, WalkRobotUpdate instance)
		{
            // The list is created only when missing, so reading into an instance that already has
            // robots appends to them instead of replacing them.
            if (instance.WalkRobots == null) instance.WalkRobots = new List<WalkRobot>();
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				switch (keyByte)
				{
					// Key 10 is field 1 with wire type 2, length-delimited (1 << 3 | 2); each
					// occurrence adds one element, so the list keeps stream order.
					case 10:
                        instance.WalkRobots.Add(WalkRobot.DeserializeLengthDelimited(stream)); continue;
                    default:
                        // Unknown fields are skipped rather than failing; field number 0 is
                        // invalid and throws.
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0) throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key);
                        continue;
				}
			}
			return instance;
		}

		public static WalkRobotUpdate DeserializeLengthDelimited(Stream stream, WalkRobotUpdate instance)
		{
            if (instance.WalkRobots == null) instance.WalkRobots = new List<WalkRobot>();
			// Each nested robot carries its own prefix, so the inner reader consumes exactly one
			// element before control returns to this loop.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
					case 10:
                        instance.WalkRobots.Add(WalkRobot.DeserializeLengthDelimited(stream)); continue;
                    default:
                        var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0) throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key);
                        continue;
					}
			}

			// Fails when the last element's bytes ran past the declared end instead of ending on
			// it.
			if (stream.Position != length) throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static WalkRobotUpdate DeserializeLength(Stream stream, int length, WalkRobotUpdate instance)
		{
            if (instance.WalkRobots == null) instance.WalkRobots = new List<WalkRobot>();
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();

				switch (keyByte)
				{
					case 10:
                        instance.WalkRobots.Add(WalkRobot.DeserializeLengthDelimited(stream)); continue;
                    default:
                        var key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        if (key.Field == 0) throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key);
                        continue;
					}
			}

			if (stream.Position != limit) throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static void Serialize(Stream stream, WalkRobotUpdate instance)
		{
			// One pooled stream is reused for every element and pushed back after the loop.
			var ms = ProtocolParser.Stack.Pop();

			// A null or empty list writes no bytes, and both read back as an empty, non-null list.
			if (instance.WalkRobots != null)
            {
                foreach (WalkRobot i1 in instance.WalkRobots)
                {
                    stream.WriteByte(0xA);
					// Truncating to zero lets the buffer be reused without the previous element's
					// bytes counting toward this one.
					ms.SetLength(0);
					WalkRobot.Serialize(ms, i1);
					uint length1 = (uint)ms.Length;
					ProtocolParser.WriteUInt32(stream, length1);
					// GetBuffer returns the whole backing array, which can be longer than the
					// data, so only length1 bytes are copied; a robot of 6 bytes is written as 0A
					// 06 followed by those 6 bytes.
					stream.Write(ms.GetBuffer(), 0, (int)length1);
                }
            }
			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(WalkRobotUpdate instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		public static void SerializeLengthDelimited(Stream stream, WalkRobotUpdate instance)
		{
			// Serializing to an array first gives the byte count needed for the prefix.
			var data  = WalkRobotUpdate.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (UInt32)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}
	
}
