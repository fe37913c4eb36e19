/*
 * Plain data holders for battle settings: a unit's attack order with its list of integers, global
 * combat tuning values for map grid size, attack, magic, defence, crit, dodge, speed and morale,
 * and per-hero rank effects. They hold no logic. Each list and dictionary field starts empty
 * rather than null, so readers can iterate it and writers can add to it without a null check.
 */
using System.Collections.Generic;

namespace BattleCore.Proto
{
    public class AttackOrderProto
    {
        public int UnitId { get; set; }

        public int UnlockSkill { get; set; }

        /// <summary>
        /// Keeps entries in the order they were added.
        /// </summary>
        public List<int> OrderList = new List<int>();
    }

    public class BasicProto
    {
        public int MapGridX { get; set; }

        public int MapGridY { get; set; }

        public int AttackPara { get; set; }

        public int MagicPara { get; set; }

        public int DefencePara { get; set; }

        public int MagicDefencePara { get; set; }

        public int CritPara { get; set; }

        public int DodgePara { get; set; }

        public int NoBrokenAttackPara { get; set; }

        public int NoBrokenMagicPara { get; set; }

        public int AttackFloat { get; set; }

        public int MaxAttackReduce { get; set; }

        public int MaxMagicReduce { get; set; }

        public int LvDefencePara { get; set; }

        public int LvMagicPara { get; set; }

        /// <summary>
        /// Each entry is an integer pair; a List allows repeated keys and keeps their order, unlike
        /// a dictionary.
        /// </summary>
        public List<KeyValuePair<int, int>> PosTypeXSplit = new List<KeyValuePair<int, int>>();

        public List<KeyValuePair<int, int>> PosTypeYSplit = new List<KeyValuePair<int, int>>();

        public int HpRecoverHeroSkillId { get; set; }

        public int MoraleRecoverHeroSkillId { get; set; }

        public int HeroMoraleLimit { get; set; }

        public int HeroBattleDefaultMoraleWithEnemy { get; set; }

        public int KillHeroAddMorale { get; set; }

        public int HeroSpeedPara { get; set; }
    }

    public class HeroRankProto
    {
        public int HeroId { get; set; }

        public int Rank { get; set; }

        /// <summary>
        /// Integer-to-integer map; setting an existing key replaces its value.
        /// </summary>
        public Dictionary<int,int> EffectMap = new Dictionary<int, int>();
    }
}
