/*
 * Pairs a protocol buffer field number with its wire type. ToString prints both.
 */
namespace SilentOrbit.ProtocolBuffers
{
	public class Key
	{
		uint field;
		Wire wireType;

		public Key (uint field, Wire wireType)
		{
			this.Field = field;
			this.WireType = wireType;
		}

		public uint Field {
			get {
				return field;
			}
			set {
				field = value;
			}
		}

		public Wire WireType {
			get {
				return wireType;
			}
			set {
				wireType = value;
			}
		}

		public override string ToString ()
		{
			return string.Format ("[Key: {0}, {1}]", Field, WireType);
		}
	}
}
