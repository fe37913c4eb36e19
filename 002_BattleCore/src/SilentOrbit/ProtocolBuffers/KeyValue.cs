/*
 * Holds a Key with its raw payload bytes. ToString reports the field, the wire type and the byte
 * count, so both Key and Value must be non-null.
 */
namespace SilentOrbit.ProtocolBuffers
{
	public class KeyValue
	{
		Key key;
		byte[] value;

		public KeyValue (Key key, byte[] value)
		{
			this.Key = key;
			this.Value = value;
		}

		public Key Key {
			get {
				return key;
			}
			set {
				key = value;
			}
		}

		public byte[] Value {
			get {
				return value;
			}
			set {
				this.value = value;
			}
		}

		public override string ToString ()
		{
			return string.Format ("[KeyValue: {0}, {1}, {2} bytes]", this.Key.Field, this.Key.WireType, this.Value.Length);
		}
	}
}
