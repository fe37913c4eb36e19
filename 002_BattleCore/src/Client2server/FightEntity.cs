/*
 * Three message classes read and write the Protocol Buffers wire format through SilentOrbit's
 * ProtocolParser. FightEntity carries a 64-bit id plus a list of IntProperty entries,
 * ArrayProperty carries a type code plus the same kind of list, and IntProperty is a pair of
 * varint numbers. Each class has three readers that differ only in how they find the end of a
 * message: the end of the stream, a varint length prefix, or a length given by the caller. Writers
 * emit field 1 first and then each list entry in list order, framing every nested IntProperty with
 * its byte length so the length-prefixed reader knows where it stops. Readers fill an instance
 * field by field, so a scalar seen twice keeps its last value, while list entries are appended to
 * whatever the list already holds.
 */
namespace Client2server {
	/// <summary>
	/// Message with field 1 as a varint Id and field 2 as repeated embedded IntProperty messages;
	/// with Id 5 and one entry {3, 100} it encodes to the bytes 08 05 12 04 08 03 10 64.
	/// </summary>
	[global::System.Serializable]
	public class FightEntity {
		/// <summary>
		/// Written on every Serialize call, even when zero, so output from Serialize always begins
		/// with key 8.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _Id = default(long);
		/// <summary>
		/// Stays null until a reader runs or a caller assigns it; Serialize writes no field 2
		/// entries while it is null, and every reader replaces null with an empty list before
		/// appending.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<IntProperty> _IntPropertys = default(System.Collections.Generic.List<IntProperty>);
		
		public FightEntity() {
		}
		
		public long Id {
			get { return _Id; }
			set { _Id = value; }
		}
		public System.Collections.Generic.List<IntProperty> IntPropertys {
			get { return _IntPropertys; }
			set { _IntPropertys = value; }
		}
		/// <summary>
		/// Reads one message that runs to the end of the stream; any bytes after it would be taken
		/// as more fields of the same message.
		/// </summary>
		public static FightEntity Deserialize(global::System.IO.Stream stream) {
			var instance = new FightEntity();
			Deserialize(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Expects a varint length before the message, as written by SerializeLengthDelimited, and
		/// stops exactly at that length, so it can pull one message out of a longer stream.
		/// </summary>
		public static FightEntity DeserializeLengthDelimited(global::System.IO.Stream stream) {
			var instance = new FightEntity();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		/// <summary>
		/// Like DeserializeLengthDelimited, except that the caller supplies the byte count instead
		/// of the reader taking it from the stream.
		/// </summary>
		public static FightEntity DeserializeLength(global::System.IO.Stream stream, int length) {
			var instance = new FightEntity();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// Treats the whole buffer as one message; the MemoryStream ends where the array ends, and
		/// that end is what stops the reading loop.
		/// </summary>
		public static FightEntity Deserialize(byte[] buffer) {
			var instance = new FightEntity();
			using (var ms = new global::System.IO.MemoryStream(buffer)) {
				Deserialize(ms, instance);
			}
			return instance;
		}
		
		/// <summary>
		/// Fills the given instance, so any IntPropertys it already holds are kept and the decoded
		/// entries are appended after them.
		/// </summary>
		public static FightEntity Deserialize(byte[] buffer, FightEntity instance) {
			using (var ms = new global::System.IO.MemoryStream(buffer)) {
				Deserialize(ms, instance);
			}
			return instance;
		}
		
		public static FightEntity Deserialize(global::System.IO.Stream stream, FightEntity instance) {
			// Makes sure there is a list to append to; an existing list is reused, not cleared.
			if (null == instance.IntPropertys) {
				instance.IntPropertys = new System.Collections.Generic.List<IntProperty>();
			}
			while (true) {
				// ReadByte returns -1 only at end of stream, which is the normal end of a message
				// in this reader; keys for fields 1 and 2 fit in one byte, so that byte is the
				// whole key.
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					break;
				}
				switch (keyByte) {
					// Key 8 is field 1 with wire type 0 (1 << 3 | 0), a varint. A negative Id was
					// written as its two's-complement ulong, so the cast back to long restores it:
					// -1 travels as a ten-byte varint and comes back as -1.
					case 8:
						var ___Id = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.Id = ___Id;
						continue;
					// Key 18 is field 2 with wire type 2 (2 << 3 | 2): a varint length followed by
					// an embedded IntProperty, which is read up to exactly that length and
					// appended in arrival order.
					case 18:
						instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
						continue;
					// Any other byte starts the key of a field this class does not know, or of a
					// known field number with an unexpected wire type (field 2 as a varint would
					// be byte 16). ReadKey finishes decoding the key and SkipKey jumps over its
					// value according to the wire type.
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						// Field number 0 is not valid in the wire format, so it points to a
						// corrupt or misaligned stream rather than a field to skip.
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		public static FightEntity DeserializeLengthDelimited(global::System.IO.Stream stream, FightEntity instance) {
			if (null == instance.IntPropertys) {
				instance.IntPropertys = new System.Collections.Generic.List<IntProperty>();
			}
			// The prefix counts the bytes after itself, so adding the position reached after
			// reading it gives the absolute end: a prefix of 8 that leaves Position at 10 gives a
			// limit of 18. Reading Position requires a seekable stream.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit) {
				var keyByte = stream.ReadByte();
				// Running out of bytes before the limit means the message is truncated, unlike the
				// unbounded reader, where end of stream is the normal stop.
				if (keyByte == -1) {
					throw new global::System.IO.EndOfStreamException();
				}
				switch (keyByte) {
					case 8:
						var ___Id = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.Id = ___Id;
						continue;
					case 18:
						instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			// A field value that crosses the limit leaves Position beyond it, meaning the declared
			// length and the contents disagree, so reading stops here instead of carrying on
			// misaligned.
			if (stream.Position != limit) {
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			}
			return instance;
		}
		public static FightEntity DeserializeLength(global::System.IO.Stream stream, int length, FightEntity instance) {
			if (null == instance.IntPropertys) {
				instance.IntPropertys = new System.Collections.Generic.List<IntProperty>();
			}
			// The end is counted from the current position, so the stream must already sit on the
			// first byte of the message; a length of 0 leaves the instance unchanged apart from
			// the list.
			long limit = stream.Position + length;
			while (stream.Position < limit) {
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					throw new global::System.IO.EndOfStreamException();
				}
				switch (keyByte) {
					case 8:
						var ___Id = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.Id = ___Id;
						continue;
					case 18:
						instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			// This check also catches a caller-supplied length that cuts a field in half.
			if (stream.Position != limit) {
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			}
			return instance;
		}
		
		public static void Serialize(global::System.IO.Stream stream, FightEntity instance) {
			// Borrows a scratch MemoryStream from the parser's shared stack to measure each nested
			// entry before writing it; the stream goes back on the stack at the end.
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			
			//---- Id ----
			stream.WriteByte((byte)8);
			// Casting to ulong keeps the two's-complement bits, so a negative Id takes the longest
			// varint form, ten bytes.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.Id);
			if (instance.IntPropertys != null) {
				foreach (var inst in instance.IntPropertys) {
					//---- IntPropertys ----
					stream.WriteByte((byte)18);							//Key
					// Clearing the length lets one scratch stream serve every entry; without it,
					// the second entry's length would include the first entry's bytes.
					msField.SetLength(0);							//Reset stream		
					// IntProperty.Serialize pops its own scratch stream, so the nested call does
					// not disturb msField.
					IntProperty.Serialize(msField, inst);
					// The length must come before the bytes because readers use it to find where
					// the entry ends; an entry {3, 100} encodes to 08 03 10 64, so its prefix is
					// 04.
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)msField.Length);	//Length
					// GetBuffer returns the internal array, which can be longer than the written
					// data, so only Length bytes are copied out.
					stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
				}
			}
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		/// <summary>
		/// Serializes into a fresh stream, and ToArray copies just the written bytes, giving an
		/// unframed message that Deserialize(byte[]) reads back.
		/// </summary>
		public static byte[] SerializeToBytes(FightEntity instance) {
			byte[] data;
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
				Serialize(ms, instance);
				data = ms.ToArray();
			}
			return data;
		}
		/// <summary>
		/// Writes the byte count as a varint and then the message, which is the framing
		/// DeserializeLengthDelimited and the case 18 readers expect.
		/// </summary>
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, FightEntity instance)
		{
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
	/// <summary>
	/// Message with two varint fields, field 1 PropertyType (key 8) and field 2 PropertyValue (key
	/// 16); it holds no list, so its readers need no setup.
	/// </summary>
	[global::System.Serializable]
	public class IntProperty {
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _PropertyType = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private long _PropertyValue = default(long);
		
		public IntProperty() {
		}
		
		public int PropertyType {
			get { return _PropertyType; }
			set { _PropertyType = value; }
		}
		public long PropertyValue {
			get { return _PropertyValue; }
			set { _PropertyValue = value; }
		}
		public static IntProperty Deserialize(global::System.IO.Stream stream) {
			var instance = new IntProperty();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static IntProperty DeserializeLengthDelimited(global::System.IO.Stream stream) {
			var instance = new IntProperty();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static IntProperty DeserializeLength(global::System.IO.Stream stream, int length) {
			var instance = new IntProperty();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static IntProperty Deserialize(byte[] buffer) {
			var instance = new IntProperty();
			using (var ms = new global::System.IO.MemoryStream(buffer)) {
				Deserialize(ms, instance);
			}
			return instance;
		}
		
		public static IntProperty Deserialize(byte[] buffer, IntProperty instance) {
			using (var ms = new global::System.IO.MemoryStream(buffer)) {
				Deserialize(ms, instance);
			}
			return instance;
		}
		
		/// <summary>
		/// Both fields are plain varints; a field that never appears keeps the value already in the
		/// instance, so reading into a reused instance can carry over old values.
		/// </summary>
		public static IntProperty Deserialize(global::System.IO.Stream stream, IntProperty instance) {
			while (true) {
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					break;
				}
				switch (keyByte) {
					case 8:
						// The value is read as 64 bits and truncated to int, which brings back a
						// negative type code written by Serialize: -1 goes out as
						// 0xFFFFFFFFFFFFFFFF and its low 32 bits give -1 again.
						var ___PropertyType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyType = ___PropertyType;
						continue;
					// Key 16 is field 2 with wire type 0 (2 << 3 | 0), not 18 as in the
					// list-holding classes, because this field is a number rather than an embedded
					// message.
					case 16:
						var ___PropertyValue = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyValue = ___PropertyValue;
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		public static IntProperty DeserializeLengthDelimited(global::System.IO.Stream stream, IntProperty instance) {
			// FightEntity and ArrayProperty call this for each key 18 entry, so the limit here
			// marks the end of one entry inside the parent message.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit) {
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					throw new global::System.IO.EndOfStreamException();
				}
				switch (keyByte) {
					case 8:
						var ___PropertyType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyType = ___PropertyType;
						continue;
					case 16:
						var ___PropertyValue = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyValue = ___PropertyValue;
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			if (stream.Position != limit) {
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			}
			return instance;
		}
		public static IntProperty DeserializeLength(global::System.IO.Stream stream, int length, IntProperty instance) {
			long limit = stream.Position + length;
			while (stream.Position < limit) {
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					throw new global::System.IO.EndOfStreamException();
				}
				switch (keyByte) {
					case 8:
						var ___PropertyType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyType = ___PropertyType;
						continue;
					case 16:
						var ___PropertyValue = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyValue = ___PropertyValue;
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			if (stream.Position != limit) {
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			}
			return instance;
		}
		
		public static void Serialize(global::System.IO.Stream stream, IntProperty instance) {
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			
			//---- PropertyType ----
			stream.WriteByte((byte)8);
			// An int cast to ulong is sign-extended, so a negative PropertyType is written as a
			// ten-byte varint rather than five.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.PropertyType);
			
			//---- PropertyValue ----
			stream.WriteByte((byte)16);
			// Written with the same cast as FightEntity's Id, so negative values round-trip
			// through the (long) cast in the readers.
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.PropertyValue);
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		public static byte[] SerializeToBytes(IntProperty instance) {
			byte[] data;
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
				Serialize(ms, instance);
				data = ms.ToArray();
			}
			return data;
		}
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, IntProperty instance)
		{
			// Produces the same length-plus-bytes framing that FightEntity and ArrayProperty build
			// by hand for each list entry.
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
	/// <summary>
	/// Same layout as FightEntity except that field 1 is an int PropertyType; with PropertyType 7
	/// and no entries it encodes to 08 07, the same bytes as a FightEntity with Id 7.
	/// </summary>
	[global::System.Serializable]
	public class ArrayProperty {
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _PropertyType = default(int);
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<IntProperty> _IntPropertys = default(System.Collections.Generic.List<IntProperty>);
		
		public ArrayProperty() {
		}
		
		public int PropertyType {
			get { return _PropertyType; }
			set { _PropertyType = value; }
		}
		public System.Collections.Generic.List<IntProperty> IntPropertys {
			get { return _IntPropertys; }
			set { _IntPropertys = value; }
		}
		public static ArrayProperty Deserialize(global::System.IO.Stream stream) {
			var instance = new ArrayProperty();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static ArrayProperty DeserializeLengthDelimited(global::System.IO.Stream stream) {
			var instance = new ArrayProperty();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static ArrayProperty DeserializeLength(global::System.IO.Stream stream, int length) {
			var instance = new ArrayProperty();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static ArrayProperty Deserialize(byte[] buffer) {
			var instance = new ArrayProperty();
			using (var ms = new global::System.IO.MemoryStream(buffer)) {
				Deserialize(ms, instance);
			}
			return instance;
		}
		
		public static ArrayProperty Deserialize(byte[] buffer, ArrayProperty instance) {
			using (var ms = new global::System.IO.MemoryStream(buffer)) {
				Deserialize(ms, instance);
			}
			return instance;
		}
		
		public static ArrayProperty Deserialize(global::System.IO.Stream stream, ArrayProperty instance) {
			// As in FightEntity, the list is created only if missing, so decoding into an existing
			// instance adds to its entries.
			if (null == instance.IntPropertys) {
				instance.IntPropertys = new System.Collections.Generic.List<IntProperty>();
			}
			while (true) {
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					break;
				}
				switch (keyByte) {
					case 8:
						// Truncating the 64-bit varint to int restores negative type codes written
						// by Serialize; a value that needed more than 32 bits keeps only its low
						// 32.
						var ___PropertyType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyType = ___PropertyType;
						continue;
					case 18:
						instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			
			return instance;
		}
		public static ArrayProperty DeserializeLengthDelimited(global::System.IO.Stream stream, ArrayProperty instance) {
			if (null == instance.IntPropertys) {
				instance.IntPropertys = new System.Collections.Generic.List<IntProperty>();
			}
			// Same end calculation as in FightEntity: the prefix plus the position after it marks
			// where this message stops.
			long limit = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
			limit += stream.Position;
			while (stream.Position < limit) {
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					throw new global::System.IO.EndOfStreamException();
				}
				switch (keyByte) {
					case 8:
						var ___PropertyType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyType = ___PropertyType;
						continue;
					case 18:
						instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			if (stream.Position != limit) {
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			}
			return instance;
		}
		public static ArrayProperty DeserializeLength(global::System.IO.Stream stream, int length, ArrayProperty instance) {
			if (null == instance.IntPropertys) {
				instance.IntPropertys = new System.Collections.Generic.List<IntProperty>();
			}
			// Any length prefix must already have been consumed by the caller, because counting
			// starts at the current position.
			long limit = stream.Position + length;
			while (stream.Position < limit) {
				var keyByte = stream.ReadByte();
				if (keyByte == -1) {
					throw new global::System.IO.EndOfStreamException();
				}
				switch (keyByte) {
					case 8:
						var ___PropertyType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
						instance.PropertyType = ___PropertyType;
						continue;
					case 18:
						instance.IntPropertys.Add(IntProperty.DeserializeLengthDelimited(stream));
						continue;
					default:
						var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0) {
							throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						}
						SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			if (stream.Position != limit) {
				throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
			}
			return instance;
		}
		
		public static void Serialize(global::System.IO.Stream stream, ArrayProperty instance) {
			// Writes PropertyType first and then one length-prefixed IntProperty per list entry in
			// order; a null list and an empty list both produce field 1 alone.
			var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
			
			//---- PropertyType ----
			stream.WriteByte((byte)8);
			SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.PropertyType);
			if (instance.IntPropertys != null) {
				foreach (var inst in instance.IntPropertys) {
					//---- IntPropertys ----
					stream.WriteByte((byte)18);							//Key
					// Reset for each entry for the same reason as in FightEntity.Serialize: every
					// length prefix must cover only its own entry.
					msField.SetLength(0);							//Reset stream		
					IntProperty.Serialize(msField, inst);
					global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)msField.Length);	//Length
					stream.Write(msField.GetBuffer(), 0, (int)msField.Length);
				}
			}
			SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
		}
		/// <summary>
		/// The output has no length prefix, so it must be read with Deserialize rather than
		/// DeserializeLengthDelimited.
		/// </summary>
		public static byte[] SerializeToBytes(ArrayProperty instance) {
			byte[] data;
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
				Serialize(ms, instance);
				data = ms.ToArray();
			}
			return data;
		}
		public static void SerializeLengthDelimited(global::System.IO.Stream stream, ArrayProperty instance)
		{
			// The length is taken from the finished byte array, so the prefix always matches what
			// follows it.
			var data = SerializeToBytes(instance);
			global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}
