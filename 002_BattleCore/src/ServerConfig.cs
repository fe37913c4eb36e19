/*
 * Serves battle configuration as proto objects. It reads raw rows from the ConfigManager
 * singleton, converts them with the static ConvertS2C methods and caches the results. Each Get
 * override creates its own dictionary lazily, builds an entry on the first request for a key and
 * returns that same object on later calls, so all callers share the cached instances. Lookups
 * keyed by two numbers use a string key joined by an underscore. Missing source rows yield null.
 * Numeric text in the basic table that cannot be parsed becomes 0 through Parse2Int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BattleCore.Proto;

public class ServerConfig : ProtoCache
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static ServerConfig _instance;
    /// <summary>
    /// The caches below stay null until their getter first runs, and each getter creates its
    /// dictionary before using it.
    /// </summary>
    private Dictionary<int, UnitBaseProto> _dicUnitBase;
    private Dictionary<int, HeroSkillProto> _dicHeroSkill;
    private Dictionary<int, HeroSkillEffectProto> _dicHeroSkillEff;
    /// <summary>
    /// Keyed by "heroProtoId_skillNum". The rank, star and trophies caches use the same two-number
    /// string form.
    /// </summary>
    private Dictionary<string, AttackOrderProto> _dicAttackOrder;
    private Dictionary<string, HeroRankProto> _dicHeroRank;
    private Dictionary<string, HeroStarProto> _dicHeroStar;
    private Dictionary<string, HeroTrophiesRankProto> _dicHeroTrophiesRank;
    /// <summary>
    /// Built once by GetBasicProto and returned unchanged on every later call.
    /// </summary>
    private BasicProto _basicProto;

    public static ServerConfig Instance
    {
        get
        {
            // The first read creates the object, and every later read returns that same object.
            if (ServerConfig._instance == null)
            {
                ServerConfig._instance = new ServerConfig();
            }
            return ServerConfig._instance;
        }
    }

    public override AttackOrderProto GetAttackOrderProto(int heroProtoId, int skillNum)
    {
        // Example: heroProtoId 101 and skillNum 2 give the key "101_2".
        string key = string.Format("{0}_{1}", heroProtoId, skillNum);
        // Both source checks run before the cache lookup, so every call queries ConfigManager. A
        // key that leaves the source table returns null even if it was cached earlier.
        if (!Singleton<ConfigManager>.Instance.DicAttackOrder.ContainsKey(heroProtoId))
        {
            return null;
        }
        if (Singleton<ConfigManager>.Instance.GetAtkOrder(heroProtoId, skillNum) == null)
        {
            return null;
        }
        if (this._dicAttackOrder == null)
        {
            this._dicAttackOrder = new Dictionary<string, AttackOrderProto>();
        }
        if (!this._dicAttackOrder.ContainsKey(key))
        {
            AttackOrderProto val = new AttackOrderProto();
            // The hero row supplies the unit id and the child row for this skill number supplies
            // the order string. The converter fills the fresh object and returns it.
            val = ServerConfig.ConvertS2CAttackOrderConf(val, Singleton<ConfigManager>.Instance.DicAttackOrder[heroProtoId], Singleton<ConfigManager>.Instance.GetAtkOrder(heroProtoId, skillNum));
            this._dicAttackOrder.Add(key, val);
        }
        return this._dicAttackOrder[key];
    }

    public override BasicProto GetBasicProto()
    {
        // Built only on the first call, so changes to BasicLoader values made after that are never
        // seen through this object.
        if (this._basicProto == null)
        {
            this._basicProto = new BasicProto();
            // Each value is read by its key name from BasicLoader and parsed by Parse2Int, so a
            // missing or non-numeric value becomes 0 and is logged.
            this._basicProto.MapGridX = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("mapGridx"));
            this._basicProto.MapGridY = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("mapGridy"));
            this._basicProto.AttackPara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("attackPara"));
            this._basicProto.MagicPara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("magicPara"));
            this._basicProto.DefencePara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("defencePara"));
            this._basicProto.MagicDefencePara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("magicDefencePara"));
            this._basicProto.CritPara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("critPara"));
            this._basicProto.DodgePara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("dodgePara"));
            this._basicProto.NoBrokenAttackPara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("noBrokenAttackPara"));
            this._basicProto.NoBrokenMagicPara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("noBrokenMagicPara"));
            this._basicProto.AttackFloat = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("attackFloat"));
            this._basicProto.MaxAttackReduce = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("maxAttackReduce"));
            this._basicProto.MaxMagicReduce = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("maxMagicReduce"));
            this._basicProto.LvDefencePara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("lvDefencePara"));
            this._basicProto.LvMagicPara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("lvMagicPara"));
            this._basicProto.HpRecoverHeroSkillId = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("hpRecoverHeroSkillId"));
            this._basicProto.MoraleRecoverHeroSkillId = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("moraleRecoverHeroSkillId"));
            this._basicProto.HeroMoraleLimit = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("heroMoraleLimit"));
            this._basicProto.HeroBattleDefaultMoraleWithEnemy = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("heroBattleDefaultMoraleWithEnemy"));
            this._basicProto.KillHeroAddMorale = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("killHeroAddMorale"));
            this._basicProto.HeroSpeedPara = this.Parse2Int(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("heroSpeedPara"));
            // The two split settings are lists of integer pairs parsed by Parse2Pos; for example,
            // "1;2|3;4" yields (1,2) and (3,4).
            this._basicProto.PosTypeXSplit = this.Parse2Pos(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("positionTypeXSplit"));
            this._basicProto.PosTypeYSplit = this.Parse2Pos(Singleton<ConfigManager>.Instance.BasicLoader.GetValue("positionTypeYSplit"));
        }
        return this._basicProto;
    }

    public override HeroRankProto GetHeroRankProto(int heroProtoId, int rank)
    {
        string key = string.Format("{0}_{1}", heroProtoId, rank);
        // Same pattern as GetAttackOrderProto: the hero must exist and have this rank before any
        // cache work. Hero 101 at rank 3 uses the key "101_3".
        if (!Singleton<ConfigManager>.Instance.DicHeroRank.ContainsKey(heroProtoId))
        {
            return null;
        }
        if (Singleton<ConfigManager>.Instance.GetHeroRank(heroProtoId, rank) == null)
        {
            return null;
        }
        if (this._dicHeroRank == null)
        {
            this._dicHeroRank = new Dictionary<string, HeroRankProto>();
        }
        if (!this._dicHeroRank.ContainsKey(key))
        {
            HeroRankProto val = new HeroRankProto();
            val = ServerConfig.ConvertS2CHeroRankConf(val, Singleton<ConfigManager>.Instance.DicHeroRank[heroProtoId], Singleton<ConfigManager>.Instance.GetHeroRank(heroProtoId, rank));
            this._dicHeroRank.Add(key, val);
        }
        return this._dicHeroRank[key];
    }

    public override HeroStarProto GetHeroStarProto(int heroProtoId, int star)
    {
        string key = string.Format("{0}_{1}", heroProtoId, star);
        // Returns null when the hero or its star row is missing. Otherwise the entry for
        // "heroProtoId_star" is built once from both rows.
        if (!Singleton<ConfigManager>.Instance.DicHeroStar.ContainsKey(heroProtoId))
        {
            return null;
        }
        if (Singleton<ConfigManager>.Instance.GetHeroStar(heroProtoId, star) == null)
        {
            return null;
        }
        if (this._dicHeroStar == null)
        {
            this._dicHeroStar = new Dictionary<string, HeroStarProto>();
        }
        if (!this._dicHeroStar.ContainsKey(key))
        {
            HeroStarProto val = new HeroStarProto();
            val = ServerConfig.ConvertS2CHeroStarConf(val, Singleton<ConfigManager>.Instance.DicHeroStar[heroProtoId], Singleton<ConfigManager>.Instance.GetHeroStar(heroProtoId, star));
            this._dicHeroStar.Add(key, val);
        }
        return this._dicHeroStar[key];
    }

    public override HeroTrophiesRankProto GetHeroTrophiesRankProto(int equipId, int equipRank)
    {
        string key = string.Format("{0}_{1}", equipId, equipRank);
        // Keyed by equipment id and rank, so equipId 7 and equipRank 2 give "7_2". Returns null
        // when either level of the source lookup has no row.
        if (!Singleton<ConfigManager>.Instance.DicHeroTrophiesRank.ContainsKey(equipId))
        {
            return null;
        }
        if (Singleton<ConfigManager>.Instance.GetHeroTrophiesRank(equipId, equipRank) == null)
        {
            return null;
        }
        if (this._dicHeroTrophiesRank == null)
        {
            this._dicHeroTrophiesRank = new Dictionary<string, HeroTrophiesRankProto>();
        }
        if (!this._dicHeroTrophiesRank.ContainsKey(key))
        {
            HeroTrophiesRankProto val = new HeroTrophiesRankProto();
            val = ServerConfig.ConvertS2CHeroTrophiesRankConf(val, Singleton<ConfigManager>.Instance.DicHeroTrophiesRank[equipId], Singleton<ConfigManager>.Instance.GetHeroTrophiesRank(equipId, equipRank));
            this._dicHeroTrophiesRank.Add(key, val);
        }
        return this._dicHeroTrophiesRank[key];
    }

    public override HeroSkillEffectProto GetSkillEffectProto(int id)
    {
        if (this._dicHeroSkillEff == null)
        {
            this._dicHeroSkillEff = new Dictionary<int, HeroSkillEffectProto>();
        }
        // Unlike the two-key getters, the cache is checked first, so a cached effect is returned
        // without touching ConfigManager. The source table is consulted only on a miss; if the id
        // is absent there, the method returns null and caches nothing.
        if (!this._dicHeroSkillEff.ContainsKey(id))
        {
            if (!Singleton<ConfigManager>.Instance.DicHeroSkillEffect.ContainsKey(id))
            {
                return null;
            }
            HeroSkillEffectProto val = new HeroSkillEffectProto();
            val = ServerConfig.ConvertS2CHeroSkillEffConf(val, Singleton<ConfigManager>.Instance.DicHeroSkillEffect[id]);
            this._dicHeroSkillEff.Add(id, val);
        }
        return this._dicHeroSkillEff[id];
    }

    public override HeroSkillProto GetSkillProto(int id)
    {
        // Both the main row and the level row are fetched by the same id on every call, even when
        // the result is already cached.
        HeroSkillMainSt heroSkillMain = Singleton<ConfigManager>.Instance.GetHeroSkillMain(id);
        HeroSkillLevelSt heroSkill = Singleton<ConfigManager>.Instance.GetHeroSkill(id);
        if (heroSkillMain == null || heroSkill == null)
        {
            // Logs the id and returns null. Nothing is cached for the id, so the next call looks
            // it up again.
            Debug.LogFormat("{0}号技能没在配置表里找到", new object[]
            {
                id
            });
            return null;
        }
        if (this._dicHeroSkill == null)
        {
            this._dicHeroSkill = new Dictionary<int, HeroSkillProto>();
        }
        if (!this._dicHeroSkill.ContainsKey(id))
        {
            HeroSkillProto val = new HeroSkillProto();
            val = ServerConfig.ConvertS2CHeroSkillConf(val, heroSkillMain, heroSkill);
            this._dicHeroSkill.Add(id, val);
        }
        return this._dicHeroSkill[id];
    }

    public override UnitBaseProto GetUnitBaseProto(int id)
    {
        if (this._dicUnitBase == null)
        {
            this._dicUnitBase = new Dictionary<int, UnitBaseProto>();
        }
        if (!this._dicUnitBase.ContainsKey(id))
        {
            // Checked only on a cache miss. A missing id is logged and null is returned without
            // adding anything to the cache.
            if (!Singleton<ConfigManager>.Instance.DicUnitBase.ContainsKey(id))
            {
                Debug.LogFormat("GetUnitBase  {0}  是空!!!!", new object[]
                {
                    id
                });
                return null;
            }
            UnitBaseProto val = new UnitBaseProto();
            val = ServerConfig.ConvertS2CUnitBaseConf(val, Singleton<ConfigManager>.Instance.DicUnitBase[id]);
            this._dicUnitBase.Add(id, val);
        }
        return this._dicUnitBase[id];
    }

    /// <summary>
    /// Copies one unit row field by field into the given object and returns that same object. The
    /// star attribute list becomes a set, so duplicate entries collapse.
    /// </summary>
    public static UnitBaseProto ConvertS2CUnitBaseConf(UnitBaseProto result, UnitBaseSt unit)
    {
        result.Id = unit.id;
        result.Name = unit.name;
        result.AttackType = unit.attackType;
        result.Attack = unit.attack;
        result.Defence = unit.defence;
        result.Magic = unit.magic;
        result.MagicDef = unit.magicDef;
        result.Crit = unit.crit;
        result.CritMult = unit.critMult;
        result.Dodge = unit.dodge;
        result.Speed = unit.speed;
        result.Hp = unit.hp;
        result.HpRecovery = unit.hpRecover;
        result.MoraleRecovery = unit.moraleRecover;
        result.AttackAddHp = unit.attackAddHp;
        result.AttackAddMorale = unit.attackAddMorale;
        result.HpGrowth = unit.hpGrowth;
        result.AttackGrowth = unit.attackGrowth;
        result.DefenceGrowth = unit.defenceGrowth;
        result.MagicGrowth = unit.magicGrowth;
        result.MagicDefGrowth = unit.magicDefGrowth;
        result.BasicPosition = unit.basicPosition;
        result.PositionType = unit.positionType;
        result.BulletSpeed = unit.bulletSpeed;
        result.AttackTime = unit.attackTime;
        result.Range = unit.range;
        result.TouchVolume = unit.touchVolume;
        result.AtkVolume = unit.atkVolume;
        result.AtkAnimationList = unit.attackAnimation;
        result.StarAttributeSet = new HashSet<int>(unit.starAttribute);
        return result;
    }

    /// <summary>
    /// Merges two rows: SkillId and SkillType come from the main row, and every other field, Id
    /// included, comes from the level row.
    /// </summary>
    public static HeroSkillProto ConvertS2CHeroSkillConf(HeroSkillProto result, HeroSkillMainSt main, HeroSkillLevelSt lv)
    {
        result.Id = lv.id;
        result.SkillId = main.skillId;
        result.Level = lv.level;
        result.SkillType = main.type;
        result.CostMorale = lv.costMorale;
        result.Range = lv.range;
        result.Target = lv.target;
        result.CastAnimation = lv.castAnimation;
        result.SingNum = lv.singNum;
        result.CanStop = lv.canStop;
        result.SingTime = lv.singTime;
        result.LastTime = lv.lastTime;
        result.SkillEffectList = lv.skillEffs;
        return result;
    }

    /// <summary>
    /// Copies the effect row, then derives the line lengths, the summon values and the trigger data
    /// from packed fields. A malformed packed field is logged, and the conversion still completes
    /// and returns the object.
    /// </summary>
    public static HeroSkillEffectProto ConvertS2CHeroSkillEffConf(HeroSkillEffectProto result, HeroSkillEffectSt skillEff)
    {
        result.Id = skillEff.id;
        result.PutRange = skillEff.putRange;
        result.AoeRadious = skillEff.aoeRadius;
        result.AoeNum = skillEff.aoeNum;
        result.Repeat = skillEff.repeat;
        result.Faction = skillEff.faction;
        result.UnitType = skillEff.unitType;
        result.Special = skillEff.special;
        result.BulletSpeed = skillEff.bulletSpeed;
        result.BulletTime = skillEff.bulletTime;
        result.DartSpeed = skillEff.dartSpeed;
        result.AuraHandler = skillEff.auraHandler;
        result.HaveTime = skillEff.haveTime;
        result.SkillType = skillEff.skillType;
        result.HarmChangeRate = skillEff.harmChangeRate;
        result.ChangeLimit = skillEff.changeLimit;
        result.RangeHarmRate = skillEff.rangeHarmRate;
        result.HpHarmRate = skillEff.hpHarmRate;
        result.IsConduce = skillEff.isConduce;
        result.SkillEffBaseType = skillEff.skillEffBaseType;
        result.SkillEffBasePoint = skillEff.skillEffBasePoint;
        result.IsPer = skillEff.isPer;
        result.SkillEffExtraPoint = skillEff.skillEffExtraPoint;
        result.IsMerGe = skillEff.isMerGe;
        result.IsFilter = skillEff.isFilter;
        result.SuccessRate = skillEff.successRate;
        result.OnceEffect = skillEff.onceEffect;
        result.IsHitNum = skillEff.isHitNum;
        result.CallUnitId = skillEff.putRange;
        result.CallUnitLv = skillEff.putRange;
        result.CallUnitNum = skillEff.putRange;
        result.CallUnitMaxExistNum = skillEff.putRange;
        // lineLength needs at least two entries: index 0 becomes LeftLength and index 1 becomes
        // RightLength. With fewer entries, neither is assigned here and the effect id is logged.
        if (skillEff.lineLength.Count >= 2)
        {
            result.LeftLength = skillEff.lineLength[0];
            result.RightLength = skillEff.lineLength[1];
        }
        else
        {
            Debug.LogFormat("技能效果:{0}.lineLength配错了", new object[]
            {
                skillEff.id
            });
        }
        // A callUnit of exactly "0" skips summon parsing and keeps the four CallUnit values
        // assigned above.
        if (!skillEff.callUnit.Equals("0"))
        {
            // Expects at least four colon-separated integers, taken in order into CallUnitId,
            // CallUnitLv, CallUnitNum and CallUnitMaxExistNum; "11:2:3:4" sets them to 11, 2, 3
            // and 4. Parts after the fourth are ignored.
            string[] array = skillEff.callUnit.Split(new char[]
            {
                ':'
            });
            if (array.Length >= 4)
            {
                int value = 0;
                // Each part is parsed on its own. A part that fails logs the whole string and
                // leaves only that field with its earlier value, while the other fields still
                // update.
                if (int.TryParse(array[0], out value))
                {
                    result.CallUnitId = value;
                }
                else
                {
                    Debug.LogFormat("SkillEff.callUnit:{0}配错了", new object[]
                    {
                        skillEff.callUnit
                    });
                }
                if (int.TryParse(array[1], out value))
                {
                    result.CallUnitLv = value;
                }
                else
                {
                    Debug.LogFormat("SkillEff.callUnit:{0}配错了", new object[]
                    {
                        skillEff.callUnit
                    });
                }
                if (int.TryParse(array[2], out value))
                {
                    result.CallUnitNum = value;
                }
                else
                {
                    Debug.LogFormat("SkillEff.callUnit:{0}配错了", new object[]
                    {
                        skillEff.callUnit
                    });
                }
                if (int.TryParse(array[3], out value))
                {
                    result.CallUnitMaxExistNum = value;
                }
                else
                {
                    Debug.LogFormat("SkillEff.callUnit:{0}配错了", new object[]
                    {
                        skillEff.callUnit
                    });
                }
            }
            else
            {
                // With fewer than four parts, the effect id is logged and none of the four
                // CallUnit values changes.
                Debug.LogFormat("技能效果:{0}.callUnit 配错了", new object[]
                {
                    skillEff.id
                });
            }
        }
        // triggerTime packs three values: x is the trigger moment, and y and z become the two
        // condition entries. The list is cleared first, so it ends up holding exactly these two.
        result.TriggerMoment = skillEff.triggerTime.x;
        result.TriggerConditionList.Clear();
        result.TriggerConditionList.Add(skillEff.triggerTime.y);
        result.TriggerConditionList.Add(skillEff.triggerTime.z);
        // sift becomes a set, so duplicate skill types are dropped.
        result.SiftSkillTypeList = new HashSet<int>(skillEff.sift);
        return result;
    }

    public static AttackOrderProto ConvertS2CAttackOrderConf(AttackOrderProto result, AttackOrderMainSt atkOrder, AttackOrderChildSt atkChild)
    {
        result.UnitId = atkOrder.unitBaseId;
        result.UnlockSkill = atkChild.unlocSkill;
        // order is a dash-separated list of integers appended to OrderList in sequence. "3-1-2"
        // adds 3, 1 and 2, while in "3--x" the empty part and "x" fail to parse and are skipped,
        // leaving just 3.
        string[] array = atkChild.order.Split(new char[]
        {
            '-'
        });
        // OrderList is not cleared here. GetAttackOrderProto passes a new object, so the list
        // holds only this order.
        for (int i = 0; i < array.Length; i++)
        {
            int item = 0;
            if (int.TryParse(array[i], out item))
            {
                result.OrderList.Add(item);
            }
        }
        return result;
    }

    public static HeroRankProto ConvertS2CHeroRankConf(HeroRankProto result, HeroRankMainSt rankMain, HeroRankChildSt rankChild)
    {
        result.HeroId = rankMain.heroId;
        result.Rank = rankChild.rank;
        // EffectMap is cleared and refilled from the effect pairs, with x as key and y as value. A
        // repeated key keeps its first value, so pairs (5,10) and (5,20) give {5:10}.
        result.EffectMap.Clear();
        for (int i = 0; i < rankChild.effect.Count; i++)
        {
            if (!result.EffectMap.ContainsKey(rankChild.effect[i].x))
            {
                result.EffectMap.Add(rankChild.effect[i].x, rankChild.effect[i].y);
            }
        }
        return result;
    }

    public static HeroStarProto ConvertS2CHeroStarConf(HeroStarProto result, HeroStarMainSt starMain, HeroStarChildSt starChild)
    {
        result.HeroId = starMain.heroId;
        result.Star = starChild.star;
        // After clearing, effectMap receives exactly the one effectStar pair. GrowMap is rebuilt
        // from grow, and a repeated key keeps its first value.
        result.effectMap.Clear();
        result.effectMap.Add(starChild.effectStar.x, starChild.effectStar.y);
        result.GrowMap.Clear();
        for (int i = 0; i < starChild.grow.Count; i++)
        {
            if (!result.GrowMap.ContainsKey(starChild.grow[i].x))
            {
                result.GrowMap.Add(starChild.grow[i].x, starChild.grow[i].y);
            }
        }
        return result;
    }

    public static HeroTrophiesRankProto ConvertS2CHeroTrophiesRankConf(HeroTrophiesRankProto result, HeroTrophiesRankMainSt main, HeroTrophiesRankChildSt child)
    {
        result.HeroTrophiesId = main.heroTrophiesId;
        result.Rank = child.rank;
        // effectMap is cleared and given the single effect pair. effectOtherMap gets the
        // otherEffect pair without being cleared first, and GetHeroTrophiesRankProto passes a new
        // object.
        result.effectMap.Clear();
        result.effectMap.Add(child.effect.x, child.effect.y);
        result.effectOtherMap.Add(child.otherEffect.x, child.otherEffect.y);
        return result;
    }

    /// <summary>
    /// Returns the parsed value, or logs the text and returns 0 when parsing fails. Null and empty
    /// text also fail, so callers get 0 instead of an exception.
    /// </summary>
    private int Parse2Int(string val)
    {
        int result = 0;
        if (int.TryParse(val, out result))
        {
            return result;
        }
        Debug.LogFormat("{0}转Int有问题", new object[]
        {
            val
        });
        return 0;
    }

    /// <summary>
    /// Float counterpart of Parse2Int: returns 0f with a log entry on failure. float.TryParse reads
    /// the text using the current culture's number format.
    /// </summary>
    private float Parse2Float(string val)
    {
        float result = 0f;
        if (float.TryParse(val, out result))
        {
            return result;
        }
        Debug.LogFormat("{0}转Int有问题", new object[]
        {
            val
        });
        return 0f;
    }

    /// <summary>
    /// Splits on '|' into entries, then splits each entry on ';' into a pair parsed by Parse2Int.
    /// Entries with fewer than two parts are dropped and parts after the second are ignored, so
    /// "5|6;7;8" gives only (6,7). A null val throws from Split.
    /// </summary>
    public List<KeyValuePair<int, int>> Parse2Pos(string val)
    {
        List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
        string[] array = val.Split(new char[]
        {
            '|'
        });
        for (int i = 0; i < array.Length; i++)
        {
            string[] array2 = array[i].Split(new char[]
            {
                ';'
            });
            if (array2.Length >= 2)
            {
                list.Add(new KeyValuePair<int, int>(this.Parse2Int(array2[0]), this.Parse2Int(array2[1])));
            }
        }
        return list;
    }
}
