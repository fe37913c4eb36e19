/*
 * Holds two integer maps for one hero at one star, the pair ProtoCache.GetHeroStarProto looks up.
 */
using System.Collections.Generic;

namespace BattleCore.Proto
{
	public class HeroStarProto
	{
		public Dictionary<int, int> GrowMap = new Dictionary<int, int>();
		public Dictionary<int, int> effectMap = new Dictionary<int, int>();
		public int HeroId { get; set; }
		public int Star { get; set; }
	}
}
