/*
 * Converts alliance records to and from the protocol buffer wire format by hand, using the
 * SilentOrbit ProtocolParser helpers. The static Deserialize overloads create or fill an instance
 * and pass it to three readers that share one field loop and differ only in where they stop: at
 * end of stream, at a varint length prefix, or at a byte count the caller gives. Serialize writes
 * the fields in field-number order. SerializeLengthDelimited prefixes that output with its length,
 * so DeserializeLengthDelimited can read one message back from a stream that holds several.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Client2server
{
	[global::System.Serializable]
	public class AllianceInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _name;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _shortName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> _positions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _color;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _style;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _effect;

		public AllianceInfo()
		{
		}

		public long Id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		public string ShortName
		{
			get { return this._shortName; }
			set { this._shortName = value; }
		}

		public List<int> Positions
		{
			get { return this._positions; }
			set { this._positions = value; }
		}

		public int Color
		{
			get { return this._color; }
			set { this._color = value; }
		}

		public int Style
		{
			get { return this._style; }
			set { this._style = value; }
		}

		public int Effect
		{
			get { return this._effect; }
			set { this._effect = value; }
		}

		public static AllianceInfo Deserialize(Stream stream)
		{
			AllianceInfo instance = new AllianceInfo();
			Deserialize(stream, instance);
			return instance;
		}

		public static AllianceInfo DeserializeLengthDelimited(Stream stream)
		{
			AllianceInfo instance = new AllianceInfo();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static AllianceInfo DeserializeLength(Stream stream, int length)
		{
			AllianceInfo instance = new AllianceInfo();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static AllianceInfo Deserialize(byte[] buffer)
		{
			AllianceInfo instance = new AllianceInfo();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills the caller's instance, so scalar and string fields found in the buffer overwrite
		/// existing values, while Positions keeps its old entries and gets new ones appended.
		/// </summary>
		public static AllianceInfo Deserialize(byte[] buffer, AllianceInfo instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		/// <summary>
		/// Reads until ReadByte returns -1, so the rest of the stream is taken as one message;
		/// fields absent from the input keep the instance's current values.
		/// </summary>
		public static AllianceInfo Deserialize(Stream stream, AllianceInfo instance)
		{
			if(instance.Positions == null)
				instance.Positions = new List<int>();
			while(true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				// Each case is a complete one-byte key, the field number shifted left three bits
				// plus the wire type: 8 is field 1 as a varint, 18 is field 2 as a
				// length-delimited string ((2 << 3) | 2), and 40 through 64 are fields 5 to 8 as
				// varints.
				switch (keyByte)
				{
					case 8:
						instance.Id = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					case 26:
						instance.ShortName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						// Each element arrives under its own key 40, so three positions appear as
						// three separate key-value pairs.
						instance.Positions.Add((int)ProtocolParser.ReadUInt64(stream));
						continue;
					case 48:
						instance.Color = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.Style = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.Effect = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}

				// Unmatched keys are decoded in full and their values skipped. These include
				// multi-byte keys for larger field numbers and known fields with another wire
				// type.
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				// Field number 0 is never valid, so it means the reader has lost its place in the
				// stream.
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static AllianceInfo DeserializeLengthDelimited(Stream stream, AllianceInfo instance)
		{
			if (instance.Positions == null)
				instance.Positions = new List<int>();
			// The prefix gives the body length, which becomes an absolute end position, so the
			// stream must support Position. For example, a prefix of 5 that leaves Position at 10
			// stops reading at 15.
			long limit = ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				// Stopping exactly on the limit is the normal exit; landing past it means a value
				// ran across the message boundary.
				if (stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				// Running out of bytes before the limit is an error here, because the prefix
				// promised more data.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Id = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					case 26:
						instance.ShortName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.Positions.Add((int)ProtocolParser.ReadUInt64(stream));
						continue;
					case 48:
						instance.Color = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.Style = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.Effect = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}

				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static AllianceInfo DeserializeLength(Stream stream, int length, AllianceInfo instance)
		{
			if (instance.Positions == null)
				instance.Positions = new List<int>();
			// Works like the length-delimited reader, except that the caller supplies the body
			// length, so no prefix is read.
			long limit = stream.Position + length;
			while (true)
			{
				if (stream.Position >= limit)
				{
					if(stream.Position == limit)
						break;
					else
						throw new ProtocolBufferException("Read past max limit");
				}
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Id = (long)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					case 26:
						instance.ShortName = ProtocolParser.ReadString(stream);
						continue;
					case 40:
						instance.Positions.Add((int)ProtocolParser.ReadUInt64(stream));
						continue;
					case 48:
						instance.Color = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 56:
						instance.Style = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 64:
						instance.Effect = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}

				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if(key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		
		/// <summary>
		/// Writes fields 1, 2, 3, 5, 6, 7 and 8 with no length prefix; Id, Color, Style and Effect
		/// are written even when zero.
		/// </summary>
		public static void Serialize(Stream stream, AllianceInfo instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			// Casting a negative Id to ulong keeps its two's-complement bits, so it goes out as a
			// ten-byte varint and the (long) cast in the readers restores it.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Id);
			// Name and ShortName must be non-null; Id's key and value are already in the stream
			// when this throws.
			if (instance.Name == null)
				throw new ArgumentNullException("Name", "Required by proto specification.");
			stream.WriteByte(18);
			ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Name));
			if (instance.ShortName == null)
				throw new ArgumentNullException("ShortName", "Required by proto specification.");
			stream.WriteByte(26);
			ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.ShortName));
			if(instance.Positions != null)
			{
				foreach(var positionMessage in instance.Positions)
				{
					stream.WriteByte(40);
				ProtocolParser.WriteUInt64(stream, (ulong)positionMessage);
				}

			}
			stream.WriteByte(48);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Color);
			stream.WriteByte(56);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Style);
			stream.WriteByte(64);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Effect);
			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(AllianceInfo instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, AllianceInfo instance)
		{
			// Serializing into a buffer first gives the byte count before the varint prefix is
			// written.
			byte[] data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}
