/*
 * Holds the settings of one skill effect as integer properties and three collections. IsBuff sorts
 * the effect into buff or non-buff by SkillType alone.
 */
using System.Collections.Generic;
using BattleCore.Constg;

namespace BattleCore.Proto
{
	public class HeroSkillEffectProto
	{
		/// <summary>
		/// All three collections are public fields created at construction, so they start empty
		/// rather than null unless a caller replaces them.
		/// </summary>
		public Dictionary<int, int> ConditionMap = new Dictionary<int, int>();
		public List<int> TriggerConditionList = new List<int>();
		/// <summary>
		/// Although the name says List, this is a HashSet, so adding the same skill type twice
		/// keeps a single entry.
		/// </summary>
		public HashSet<int> SiftSkillTypeList = new HashSet<int>();
		public int Id { get; set; }
		public int PutRange { get; set; }
		public int AoeRadious { get; set; }
		public int LeftLength { get; set; }
		public int RightLength { get; set; }
		public int AoeNum { get; set; }
		public int Repeat { get; set; }
		public int Faction { get; set; }
		public int UnitType { get; set; }
		public int Special { get; set; }
		public int BulletSpeed { get; set; }
		public int BulletTime { get; set; }
		public int DartSpeed { get; set; }
		public int HurtType { get; set; }
		public int AuraHandler { get; set; }
		public int HaveTime { get; set; }
		/// <summary>
		/// Holds a SkillSmallTypeEnum value stored as an int, which is why IsBuff casts each enum
		/// member before comparing.
		/// </summary>
		public int SkillType { get; set; }
		public int HarmChangeRate { get; set; }
		public int ChangeLimit { get; set; }
		public int RangeHarmRate { get; set; }
		public int HpHarmRate { get; set; }
		public int IsConduce { get; set; }
		public int SkillEffBaseType { get; set; }
		public int SkillEffBasePoint { get; set; }
		public int IsPer { get; set; }
		public int SkillEffExtraPoint { get; set; }
		public int IsMerGe { get; set; }
		public int IsFilter { get; set; }
		public int SuccessRate { get; set; }
		public int OnceEffect { get; set; }
		public int IsHitNum { get; set; }
		public int CallUnitId { get; set; }
		public int CallUnitLv { get; set; }
		public int CallUnitNum { get; set; }
		public int CallUnitMaxExistNum { get; set; }
		public int TriggerMoment { get; set; }

		/// <summary>
		/// Returns false for exactly the fifteen cases below and true for every other value,
		/// including an int that matches no SkillSmallTypeEnum member.
		/// </summary>
		public bool IsBuff()
		{
			// Opt-out list: any SkillType not named below counts as a buff. The names are the
			// instant effect types that DirectEffectMgr registers; a new one must be added here
			// too or it will be treated as a buff.
			switch (SkillType)
			{
				case (int) SkillSmallTypeEnum.SKILL_GOUREN:
				case (int) SkillSmallTypeEnum.SKILL_DAPA:
				case (int) SkillSmallTypeEnum.SKILL_JITUI:
				case (int) SkillSmallTypeEnum.SKILL_SHANXIAN:
				case (int) SkillSmallTypeEnum.SKILL_SHUNJIANHUIQI:
				case (int) SkillSmallTypeEnum.SKILL_SHUNJIANJIANQI:
				case (int) SkillSmallTypeEnum.SKILL_SHUNJIANSHANGHAI:
				case (int) SkillSmallTypeEnum.SKILL_SHUNJIANZHILIAO:
				case (int) SkillSmallTypeEnum.SKILL_TIAOFEI:
				case (int) SkillSmallTypeEnum.SKILL_TIAOYUE:
				case (int) SkillSmallTypeEnum.SKILL_XUELIANGJIAJIANXUE:
				case (int) SkillSmallTypeEnum.SKILL_XUELIANGSHANGXIANJIAJIANXUE:
				case (int) SkillSmallTypeEnum.SKILL_YICHUYOUHAI:
				case (int) SkillSmallTypeEnum.SKILL_YICHUYOUYI:
				case (int) SkillSmallTypeEnum.SKILL_ZHAOHUAN:
					return false;
				default:
					return true;
			}
		}
	}
}
