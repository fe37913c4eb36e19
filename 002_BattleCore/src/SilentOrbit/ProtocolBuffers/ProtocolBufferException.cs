using System;

namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// Protocol buffer exception.
	/// </summary>
	public class ProtocolBufferException : Exception
	{
		/// <summary>
		/// Carries only a message; no inner exception is kept.
		/// </summary>
		public ProtocolBufferException(string message) : base(message)
		{
		}
	}
}
