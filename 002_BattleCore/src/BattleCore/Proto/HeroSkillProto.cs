/*
 * Holds one hero skill's integer settings, plus SkillEffectList, which starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;

namespace BattleCore.Proto
{
	public class HeroSkillProto
	{
		public List<int> SkillEffectList = new List<int>();
		public int Id { get; set; }
		public int SkillId { get; set; }
		public int Level { get; set; }
		public int SkillType { get; set; }
		public int CostMorale { get; set; }
		public int Range { get; set; }
		public int Target { get; set; }
		public int CastAnimation { get; set; }
		public int SingNum { get; set; }
		public int CanStop { get; set; }
		public int SingTime { get; set; }
		public int LastTime { get; set; }
	}
}
