/*
 * Holds two integer maps for one trophies entry at one rank, the pair
 * ProtoCache.GetHeroTrophiesRankProto looks up.
 */
using System.Collections.Generic;

namespace BattleCore.Proto
{
	public class HeroTrophiesRankProto
	{
		public Dictionary<int, int> effectMap = new Dictionary<int, int>();
		public Dictionary<int, int> effectOtherMap = new Dictionary<int, int>();
		public int HeroTrophiesId { get; set; }
		public int Rank { get; set; }
	}
}
