/*
 * Holds the ProtoCache that the rest of the code shares.
 */
namespace BattleCore.Proto
{
	public class ProtoInst
	{
		/// <summary>
		/// Null until some code assigns a concrete cache, so lookups through it fail before then.
		/// </summary>
		public static ProtoCache Cache = null;
	}
}
