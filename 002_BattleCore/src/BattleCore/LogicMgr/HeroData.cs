/*
 * Builds a hero's combat stats from its prototype data when the object is constructed. The
 * constructor stores level, star, awake and the other inputs, then Init looks up the unit
 * prototype and gathers three flat bonus tables (awake rank, summed star effects, equipment), one
 * percentage table (tag-matched additions) and per-star growth overrides. One shared formula
 * combines base value, flat bonuses and level growth, then scales by the percentage to fill the
 * attack, defence, magic, HP and secondary stat properties. HP starts full unless a valid assigned
 * value is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Proto;
using UnityEngine;

namespace BattleCore.LogicMgr
{
    public class HeroData
    {
        /// <summary>
        /// Every optional map may be null, and Init then skips it. The values Init reads (ProtoId,
        /// Star, Awake, Lv) must be assigned before the Init call, so the order of the assignments
        /// below matters; SkillList is stored as given, possibly null.
        /// </summary>
        public HeroData(int protoId, int lv, int star, int awake, int initMorale = 0,
            List<int> skillList = null, 
            Dictionary<int, int> equipMap = null, 
            Dictionary<HashSet<int>, Dictionary<int, int>> additionPropertyMap = null, 
            int asignHp = 0, int exp = 0, int intimacy = 0)
        {
            ProtoId = protoId;
            Lv = lv;
            Star = star;
            Awake = awake;
            InitMorale = initMorale;
            SkillList = skillList;
            Exp = exp;
            Intimacy = intimacy;

            this.Init(equipMap, additionPropertyMap, asignHp);
        }
        /// <summary>
        /// Not set by the constructor; it stays 0 until a caller assigns it.
        /// </summary>
        public long Id { get; set; }
        public int ProtoId { get; set; }
        public int Lv { get; set; }
        public int Star { get; set; }
        public int Awake { get; set; }
        public int Exp { get; set; }
        public int Intimacy { get; set; }
        /// <summary>
        /// LogicMgr.AfterFight overwrites this with the morale the matching entity had at the end
        /// of a fight.
        /// </summary>
        public int InitMorale { get; set; }
        public int Atk { get; set; }
        public int Def { get; set; }
        public int Magic { get; set; }
        public int MagicDef { get; set; }
        public int Hp { get; set; }
        public int HpLimit { get; set; }
        public int Speed { get; set; }
        public int Baoji { get; set; }
        public int BaojiLv { get; set; }
        public int HpRecovery { get; set; }
        public int MoraleRecovery { get; set; }
        public int AtkAddHp { get; set; }
        public int AtkAddMorale { get; set; }
        public int Dodge { get; set; }
        public int AtkType { get; set; }
        public List<int> SkillList { get; set; }

        void Init(Dictionary<int, int> equipMap = null,
            Dictionary<HashSet<int>, Dictionary<int, int>> additionPropertyMap = null,
            int asignHp = 0)
        {
            UnitBaseProto heroProto = ProtoInst.Cache.GetUnitBaseProto(ProtoId);
            // With no unit prototype Init returns at once, so every stat keeps its default of
            // zero.
            if (heroProto == null) return;


            // Growth rates start from the prototype and may be replaced below by the current
            // star's GrowMap.
            int atkGrowth = heroProto.AttackGrowth;
            int defGrowth = heroProto.DefenceGrowth;
            int magicGrowth = heroProto.MagicGrowth;
            int magicDefGrowth = heroProto.MagicDefGrowth;
            int hpGrowth = heroProto.HpGrowth;

            // 觉醒加成效果
            Dictionary<int, int> rankEffect = new Dictionary<int, int>();
            HeroRankProto heroRankProto = ProtoInst.Cache.GetHeroRankProto(ProtoId, Awake);
            if (heroRankProto != null)
            {
                // Only the single rank entry for the current Awake value is used; awake levels are
                // not summed, unlike the star effects below.
                rankEffect = heroRankProto.EffectMap;
            }

            // 星级增幅效果
            HeroStarProto heroStarProto = ProtoInst.Cache.GetHeroStarProto(ProtoId, Star);
            if (heroStarProto != null)
            {
                // Only the current star's GrowMap is read, and each matching key replaces the
                // growth outright rather than adding to it; any other key is ignored.
                foreach (KeyValuePair<int, int> pair in heroStarProto.GrowMap)
                {
                    var key = pair.Key;
                    var val = pair.Value;
                    switch (key)
                    {
                        case 31:
                            atkGrowth = val;
                            break;
                        case 32:
                            defGrowth = val;
                            break;
                        case 33:
                            magicGrowth = val;
                            break;
                        case 34:
                            magicDefGrowth = val;
                            break;
                        case 40:
                            hpGrowth = val;
                            break;
                    }
                }
            }

            // 星级累积加成效果
            Dictionary<int, int> starAddEffect = new Dictionary<int, int>();
            // Star effects accumulate: every star from 1 through Star adds its effectMap, so a
            // 3-star hero sums the entries of stars 1, 2 and 3. A Star of 0 or below leaves the
            // table empty, and a missing star entry is skipped.
            for (int curStarNo = 1; curStarNo <= Star; curStarNo++)
            {
                HeroStarProto curHeroStarProto = ProtoInst.Cache.GetHeroStarProto(ProtoId, curStarNo);
                if (curHeroStarProto == null) continue;

                foreach (KeyValuePair<int, int> pair in curHeroStarProto.effectMap)
                {
                    if (starAddEffect.ContainsKey(pair.Key))
                    {
                        starAddEffect[pair.Key] += pair.Value;
                    }
                    else
                    {
                        starAddEffect[pair.Key] = pair.Value;
                    }
                }
            }

            // 装备加成效果
            Dictionary<int, int> equipAddEffect = new Dictionary<int, int>();
            if (equipMap != null)
            {
                // Each key is an item id and each value its rank; the effectMap and effectOtherMap
                // of that rank both feed the same flat table, so values for one property from both
                // maps and from several items add up.
                foreach (KeyValuePair<int, int> pair in equipMap)
                {
                    int trophiesId = pair.Key;
                    int rank = pair.Value;
                    HeroTrophiesRankProto trophiesRankProto = ProtoInst.Cache.GetHeroTrophiesRankProto(trophiesId, rank);
                    if (trophiesRankProto == null) continue;

                    foreach (KeyValuePair<int, int> effectPair in trophiesRankProto.effectMap)
                    {
                        if (equipAddEffect.ContainsKey(effectPair.Key))
                        {
                            equipAddEffect[effectPair.Key] += effectPair.Value;
                        }
                        else
                        {
                            equipAddEffect[effectPair.Key] = effectPair.Value;
                        }
                    }

                    foreach (KeyValuePair<int, int> effectPair in trophiesRankProto.effectOtherMap)
                    {
                        if (equipAddEffect.ContainsKey(effectPair.Key))
                        {
                            equipAddEffect[effectPair.Key] += effectPair.Value;
                        }
                        else
                        {
                            equipAddEffect[effectPair.Key] = effectPair.Value;
                        }
                    }
                }
            }

            // 属性加成，目前包括宿命标签
            Dictionary<int, int> starAttrAddEffectPercent = new Dictionary<int, int>();
            if (additionPropertyMap != null)
            {
                // An entry applies when any one of its tags is in the hero's StarAttributeSet;
                // matching entries add their values together, and the formula below treats the sum
                // as parts per ten thousand.
                foreach (KeyValuePair<HashSet<int>, Dictionary<int, int>> pair in additionPropertyMap)
                {
                    var tagSet = pair.Key;
                    var effectMap = pair.Value;
                    var hasTarget = false;
                    foreach (var tag in tagSet)
                    {
                        if (heroProto.StarAttributeSet.Contains(tag))
                        {
                            hasTarget = true;
                            break;
                        }
                    }

                    if (!hasTarget) continue;

                    foreach (var effectPair in effectMap)
                    {
                        if (starAttrAddEffectPercent.ContainsKey(effectPair.Key))
                        {
                            starAttrAddEffectPercent[effectPair.Key] += effectPair.Value;
                        }
                        else
                        {
                            starAttrAddEffectPercent[effectPair.Key] = effectPair.Value;
                        }
                    }
                }
            }


            // Per stat: (base + star + rank + equip + grow*(Lv-1)/100) * (10000 + percent) /
            // 10000, summed in long and truncated back to int. Example: base 100, star 10, rank 5,
            // equip 5, grow 200 and Lv 11 give 100+10+5+5+20 = 140, and a percent of 500 turns
            // that into 140*10500/10000 = 147. At level 1 growth adds nothing.
            Func<int, int, int, int> CalcAttr = (baseVal, propertyType, grow) =>
            {
                int attr = (int)(((long)baseVal + (long)starAddEffect.GetOrDefault(propertyType)
                                  + rankEffect.GetOrDefault(propertyType)
                                  + equipAddEffect.GetOrDefault(propertyType)
                                  + grow * (Lv - 1) / 100)
                                 * (10000 + starAttrAddEffectPercent.GetOrDefault(propertyType)) / 10000L);
                return attr;
            };

            Atk = CalcAttr(heroProto.Attack, (int)RecordPropertyEnum.ARR_WUGONG, atkGrowth);
            Def = CalcAttr(heroProto.Defence, (int)RecordPropertyEnum.ARR_WUFANG, defGrowth);
            Magic = CalcAttr(heroProto.Magic, (int)RecordPropertyEnum.ARR_FAGONG, magicGrowth);
            MagicDef = CalcAttr(heroProto.MagicDef, (int)RecordPropertyEnum.ARR_FAFANG, magicDefGrowth);
            HpLimit = CalcAttr(heroProto.Hp, (int)RecordPropertyEnum.ARR_HPLIMIT, hpGrowth);
            // An assigned HP is kept only if it is positive and not above the new HpLimit, such as
            // one written back by LogicMgr.AfterFight; zero or an out-of-range value resets HP to
            // full.
            if (asignHp > 0 && asignHp <= HpLimit)
            {
                Hp = asignHp;
            }
            else
            {
                Hp = HpLimit;
            }


            // Secondary stats pass zero growth, so level does not raise them; they take only the
            // flat and percentage bonuses.
            Speed = CalcAttr(heroProto.Speed, (int)RecordPropertyEnum.ARR_SUDU, 0);
            Baoji = CalcAttr(heroProto.Crit, (int)RecordPropertyEnum.ARR_BAOJI, 0);
            BaojiLv = CalcAttr(heroProto.CritMult, (int)RecordPropertyEnum.ARR_BAOJILV, 0);
            HpRecovery = CalcAttr(heroProto.HpRecovery, (int)RecordPropertyEnum.ARR_HPRECOVREY, 0);
            MoraleRecovery = CalcAttr(heroProto.MoraleRecovery, (int)RecordPropertyEnum.ARR_MORALERECOVERY, 0);
            AtkAddHp = CalcAttr(heroProto.AttackAddHp, (int)RecordPropertyEnum.ARR_ATKADDHP, 0);
            AtkAddMorale = CalcAttr(heroProto.AttackAddMorale, (int)RecordPropertyEnum.ARR_ATKADDMORALE, 0);
            Dodge = CalcAttr(heroProto.Dodge, (int)RecordPropertyEnum.ARR_DODGE, 0);
            AtkType = heroProto.AttackType;
        }
    }
}
