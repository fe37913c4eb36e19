namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// Wire types of the protocol buffer encoding.
	/// </summary>
	public enum Wire
	{
		Varint = 0,
		Fixed64 = 1,
		LengthDelimited = 2,
		Fixed32 = 5,
	}
}
