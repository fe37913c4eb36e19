/*
 * Reads game configuration tables through LuaConfigParser into dictionaries that hang off one
 * shared singleton, and adds typed lookups over them. Most tables load on first read of their
 * property through LazyLoad and stay cached for the object's lifetime. Init must run first for the
 * music table and the hero-skill id indexes, because DicMusic, GetHeroSkill and GetHeroSkillMain
 * read those fields directly. Tables loaded with a second key hold main entries whose GetChildDic
 * maps that key to child rows, and the Get helpers walk both levels, returning null on a miss.
 * Atlas sheet json is cached separately by resource path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ConfigManager : Singleton<ConfigManager>
{
    /// <summary>
    /// Never lazily loaded; only Init fills it, and it also strips file extensions and sets the
    /// audio type on each entry.
    /// </summary>
    Dictionary<int, MusicSt> _dicMusic;

    Dictionary<int, MapModelSt> _dicMapModel;

    Dictionary<int, UnitBaseSt> _dicUnitBase;
    Dictionary<int, UnitBaseTalkSt> _dicUnitBaseTalk;
    Dictionary<int, HeroSkillMainSt> _dicHeroSkill;
    /// <summary>
    /// Built by Init from the heroSkill table: maps every child row's id to the main entry that
    /// owns it.
    /// </summary>
    Dictionary<int, HeroSkillMainSt> _dicHeroSkillMainById;
    /// <summary>
    /// Built by Init alongside the previous field: maps every child row's id to that child row
    /// itself.
    /// </summary>
    Dictionary<int, HeroSkillLevelSt> _dicHeroSkillChildById;
    Dictionary<int, HeroSkillEffectSt> _dicHeroSkillEffect;
    Dictionary<int, IntSkillMainSt> _dicIntSkill;
    Dictionary<int, SoldierSt> _dicSoldier;
    Dictionary<int, HeroEffSt> _dicHeroEff;
    Dictionary<int, ActionRoleSt> _dicActionRole;
    Dictionary<int, ActionSpineSt> _dicActionSpine;
    Dictionary<int, ActionFrameSt> _dicActionFrame;
    Dictionary<int, ActionModelSt> _dicActionModel;
    Dictionary<int, ActionOrderWeightSt> _dicActionOrderWeight;
    Dictionary<int, MonsterSt> _dicMonster;
    Dictionary<int, EffectsSt> _dicEffects;
    Dictionary<int, WonderSt> _dicWonder;
    Dictionary<int, WonderLocationSt> _dicWonderLocation;
    Dictionary<int, TalkDetailSt> _dicTalkDetail;
    Dictionary<int, TalkSt> _dicTalk;
    Dictionary<int, TalkBubbleSt> _dicTalkBubble;
    Dictionary<int, MapOpenSt> _dicMapOpen;
    Dictionary<int, MonsterActivityLocationSt> _dicMonsterActivityLocation;
    Dictionary<int, SceneSt> _dicScene;
    Dictionary<int, AttackOrderMainSt> _dicAttackOrder;
    Dictionary<int, HeroRankMainSt> _dicHeroRank;
    Dictionary<int, HeroStarMainSt> _dicHeroStar;
    /// <summary>
    /// These public fields share the lazy scheme, so they stay null until their matching property
    /// is read at least once.
    /// </summary>
    public Dictionary<int, HeroTrophiesRankMainSt> _dicHeroTrophies;
    public Dictionary<int, InstanceMainSt> _dicInstance;
    public Dictionary<int, RelicSt> _dicRelic;
    public Dictionary<int, FormationSt> _dicFormation;

    /// <summary>
    /// Maps an action name to its weight; filled once by GetActionOrderWeight and never refreshed.
    /// </summary>
    Dictionary<string, int> _dicActionOrder;
    /// <summary>
    /// The loader objects are created together with the singleton, unlike the dictionaries, which
    /// wait for first use.
    /// </summary>
    public BigMapLoader BigMap = new BigMapLoader();

    public EmperorLoader Emperor = new EmperorLoader();

    public NewbieMapLoader NewbieMap = new NewbieMapLoader();

    public BasicLoader BasicLoader = new BasicLoader();

    public Dictionary<int, WonderSt> DicWonder
    {
        get
        {
            LazyLoad(ref _dicWonder, "wonder", "id");
            return _dicWonder;
        }
    }

    public Dictionary<int, WonderLocationSt> DicWonderLocation
    {
        get
        {
            LazyLoad(ref _dicWonderLocation, "wonderLocation", "id");
            return _dicWonderLocation;
        }
    }

    public Dictionary<int, MapModelSt> DicMapModel
    {
        get
        {
            LazyLoad(ref _dicMapModel, "mapModel", "id");
            return _dicMapModel;
        }
    }
    /// <summary>
    /// Packs three values into one table id, e.g. type 3, resType 12, lv 5 gives 300000 + 1205 =
    /// 301205. Ids stay distinct only while lv is below 100 and resType*100+lv is below 100000.
    /// </summary>
    public MapModelSt GetMapModel(int type, int resType, int lv)
    {
        var id = type * 100000 + (resType * 100 + lv);
        return DicMapModel.ContainsKey(id) ? DicMapModel[id] : null;
    }

    /// <summary>
    /// 根据灾难类型获取灾难配置
    /// </summary>
    /// <param name="type"></param>
    /// <param name="subId"></param>
    /// <returns></returns>
    public MapModelSt GetMapModel(int type, int subId)
    {
        // Shares the key space of the three-argument overload, with subId in the low five digits:
        // type 2, subId 7 gives 200007, the same row as GetMapModel(2, 0, 7).
        var id = type * 100000 + subId;
        return DicMapModel.ContainsKey(id) ? DicMapModel[id] : null;
    }


    public Dictionary<int, MusicSt> DicMusic
    {
        // No lazy load here, so this returns null until Init has parsed the music table.
        get { return _dicMusic; }
    }

    public Dictionary<int, UnitBaseSt> DicUnitBase
    {
        get
        {
            LazyLoad(ref _dicUnitBase, "unitBase", "id");
            return _dicUnitBase;
        }
    }

    public Dictionary<int, UnitBaseTalkSt> DicUnitBaseTalk
    {
        get
        {
            LazyLoad(ref _dicUnitBaseTalk, "unitBaseTalk", "id");
            return _dicUnitBaseTalk;
        }
    }

    public Dictionary<int, HeroSkillMainSt> DicHeroSkill
    {
        get
        {
            // Loaded with two keys: each main entry groups its child rows, and those rows are
            // keyed by level inside it.
            LazyLoad(ref _dicHeroSkill, "heroSkill", "skillId", "level");
            return _dicHeroSkill;
        }
    }

    /// <summary>
    /// Reads the Init-built index directly, so calling it before Init throws on the null
    /// dictionary; an unknown id logs and returns null.
    /// </summary>
    public HeroSkillLevelSt GetHeroSkill(int id)
    {
        if (_dicHeroSkillChildById.ContainsKey(id))
        {
            return _dicHeroSkillChildById[id];
        }

        Debug.Log("GetHeroSkill child is null!!!!!!!!!!!");
        return null;
    }

    /// <summary>
    /// Returns the main skill entry that owns the child row with this id, using the same Init-built
    /// index.
    /// </summary>
    public HeroSkillMainSt GetHeroSkillMain(int id)
    {
        if (_dicHeroSkillMainById.ContainsKey(id))
        {
            return _dicHeroSkillMainById[id];
        }

        Debug.Log("GetHeroSkill main is null!!!!!!!!!!!");
        return null;
    }

    public Dictionary<int, IntSkillMainSt> DicIntSkill
    {
        get
        {
            LazyLoad(ref _dicIntSkill, "intSkill", "skillId", "level");
            return _dicIntSkill;
        }
    }

    public Dictionary<int, SceneSt> DicScene
    {
        get
        {
            LazyLoad(ref _dicScene, "scene", "id");
            return _dicScene;
        }
    }

    public Dictionary<int, HeroSkillEffectSt> DicHeroSkillEffect
    {
        get
        {
            LazyLoad(ref _dicHeroSkillEffect, "heroSkillEff", "id");
            return _dicHeroSkillEffect;
        }
    }

    public Dictionary<int, SoldierSt> DicSoldier
    {
        get
        {
            LazyLoad(ref _dicSoldier, "solider", "id");
            return _dicSoldier;
        }
    }


    public Dictionary<int, ActionRoleSt> DicActionRole
    {
        get
        {
            LazyLoad(ref _dicActionRole, "actionRole", "id");
            return _dicActionRole;
        }
    }

    public Dictionary<int, ActionFrameSt> DicActionFrame
    {
        get
        {
            LazyLoad(ref _dicActionFrame, "actionFrame", "id");
            return _dicActionFrame;
        }
    }

    public Dictionary<int, ActionModelSt> DicActionModel
    {
        get
        {
            LazyLoad(ref _dicActionModel, "actionModel", "id");
            return _dicActionModel;
        }
    }
    public Dictionary<int, ActionOrderWeightSt> DicActionOrderWeight
    {
        get
        {
            LazyLoad(ref _dicActionOrderWeight, "effLayersWithAction", "actionKey");
            return _dicActionOrderWeight;
        }
    }

    /// <summary>
    /// Builds the name-to-weight map on the first call by copying every row, sorting by picName and
    /// adding actionKey to picName pairs. Each row is logged while it is copied.
    /// </summary>
    public int GetActionOrderWeight(string action)
    {
        if (_dicActionOrder==null)
        {
            _dicActionOrder = new Dictionary<string, int>();
            List<ActionOrderWeightSt> list = new List<ActionOrderWeightSt>();
            foreach (var g in DicActionOrderWeight)
            {
                Debug.LogFormat("{0}  {1}   {2}", g.Key, g.Value.actionKey, g.Value.picName);
                list.Add(g.Value);
            }
            // Ascending order by picName; the resulting map is keyed by name, so the sort does not
            // change any lookup result.
            list.Sort((a, b) =>
            {
                if (a.picName > b.picName) return 1;
                if (a.picName == b.picName) return 0;
                return -1;
            });
            for(int i = 0;i<list.Count;i++)
            {
                // actionKey must be unique across rows, since Dictionary.Add throws on a duplicate
                // key.
                _dicActionOrder.Add(list[i].actionKey,list[i].picName);
            }
        }
        // An action that is not in the table gets weight 0.
        return _dicActionOrder.ContainsKey(action) ? _dicActionOrder[action] : 0;
    }

    public Dictionary<int, MonsterSt> DicMonster
    {
        get
        {
            LazyLoad(ref _dicMonster, "monster", "id");
            return _dicMonster;
        }
    }

    public Dictionary<int, EffectsSt> DicEffects
    {
        get
        {
            LazyLoad(ref _dicEffects, "effects", "id");
            return _dicEffects;
        }
    }

    public Dictionary<int, ActionSpineSt> DicActionSpine
    {
        get
        {
            LazyLoad(ref _dicActionSpine, "actionSpine", "id");
            return _dicActionSpine;
        }
    }

    public Dictionary<int, HeroEffSt> DicHeroEff
    {
        get
        {
            LazyLoad(ref _dicHeroEff, "heroEff", "id");
            return _dicHeroEff;
        }
    }

    public Dictionary<int, TalkSt> DicTalk
    {
        get
        {
            LazyLoad(ref _dicTalk, "talk", "id", "subId");
            return _dicTalk;
        }
    }

    public Dictionary<int, TalkDetailSt> DicTalkDetail
    {
        get
        {
            LazyLoad(ref _dicTalkDetail, "talkDetail", "id");
            return _dicTalkDetail;
        }
    }


    public Dictionary<int, TalkBubbleSt> DicTalkBubble
    {
        get
        {
            LazyLoad(ref _dicTalkBubble, "talkBubble", "id");
            return _dicTalkBubble;
        }
    }

    public Dictionary<int, MapOpenSt> DicMapOpen
    {
        get
        {
            LazyLoad(ref _dicMapOpen, "mapOpen", "id");
            return _dicMapOpen;
        }
    }

    public Dictionary<int, MonsterActivityLocationSt> DicMonsterActivityLocation
    {
        get
        {
            LazyLoad(ref _dicMonsterActivityLocation, "monsterActivityLocation", "id");
            return _dicMonsterActivityLocation;
        }
    }

    public Dictionary<int, AttackOrderMainSt> DicAttackOrder
    {
        get
        {
            LazyLoad(ref _dicAttackOrder, "attackOrder", "unitBaseId", "unlocSkill");
            return _dicAttackOrder;
        }
    }

    /// <summary>
    /// Two-step lookup: a missing unitBaseId logs and returns null, while a missing unlockSkill
    /// returns null without logging.
    /// </summary>
    public AttackOrderChildSt GetAtkOrder(int unitBaseId, int unlockSkill)
    {
        if (DicAttackOrder.ContainsKey(unitBaseId))
        {
            Dictionary<int, AttackOrderChildSt> dic = DicAttackOrder[unitBaseId].GetChildDic();
            if (dic.ContainsKey(unlockSkill))
            {
                return dic[unlockSkill];
            }
            else
            {
                return null;
            }
        }
        else
        {
            Debug.LogFormat("attackOrder表中不存在 {0}-{1}", unitBaseId, unlockSkill);
        }
        return null;
    }

    public Dictionary<int, HeroRankMainSt> DicHeroRank
    {
        get
        {
            LazyLoad(ref _dicHeroRank, "heroRank", "heroId", "rank");
            return _dicHeroRank;
        }
    }
    /// <summary>
    /// Same two-level pattern as GetAtkOrder, keyed by hero id and then rank; only a missing hero
    /// is logged.
    /// </summary>
    public HeroRankChildSt GetHeroRank(int unitBaseId, int rank)
    {
        if (DicHeroRank.ContainsKey(unitBaseId))
        {
            Dictionary<int, HeroRankChildSt> dic = DicHeroRank[unitBaseId].GetChildDic();
            if (dic.ContainsKey(rank))
            {
                return dic[rank];
            }
            else
            {
                return null;
            }
        }
        else
        {
            Debug.LogFormat("heroRank表中不存在heroId:{0}", unitBaseId);
        }
        return null;
    }


    public Dictionary<int, HeroStarMainSt> DicHeroStar
    {
        get
        {
            LazyLoad(ref _dicHeroStar, "heroStar", "heroId", "star");
            return _dicHeroStar;
        }
    }
    /// <summary>
    /// Same two-level pattern, keyed by hero id and then star level; only a missing hero is logged.
    /// </summary>
    public HeroStarChildSt GetHeroStar(int unitBaseId, int star)
    {
        if (DicHeroStar.ContainsKey(unitBaseId))
        {
            Dictionary<int, HeroStarChildSt> dic = DicHeroStar[unitBaseId].GetChildDic();
            if (dic.ContainsKey(star))
            {
                return dic[star];
            }
            else
            {
                return null;
            }
        }
        else
        {
            Debug.LogFormat("heroStar表中不存在heroId:{0}", unitBaseId);
        }
        return null;
    }

    public Dictionary<int, HeroTrophiesRankMainSt> DicHeroTrophiesRank
    {
        get
        {
            LazyLoad(ref _dicHeroTrophies, "heroTrophiesRank", "heroTrophiesId", "rank");
            return _dicHeroTrophies;
        }
    }

    /// <summary>
    /// Same two-level pattern, keyed by the trophies id and then rank; only a missing trophies id
    /// is logged.
    /// </summary>
    public HeroTrophiesRankChildSt GetHeroTrophiesRank(int heroTrophies, int rank)
    {
        if (DicHeroTrophiesRank.ContainsKey(heroTrophies))
        {
            Dictionary<int, HeroTrophiesRankChildSt> dic = DicHeroTrophiesRank[heroTrophies].GetChildDic();
            if (dic.ContainsKey(rank))
            {
                return dic[rank];
            }
            else
            {
                return null;
            }
        }
        else
        {
            Debug.LogFormat("heroTrophiesRank表中不存在heroId:{0}", heroTrophies);
        }
        return null;
    }

    public Dictionary<int, InstanceMainSt> DicInstance
    {
        get
        {
            LazyLoad(ref _dicInstance, "instance", "unitId", "pointId");
            return _dicInstance;
        }
    }

    public Dictionary<int, RelicSt> DicRelic
    {
        get
        {
            LazyLoad(ref _dicRelic, "relic", "id");
            return _dicRelic;
        }
    }

    /// <summary>
    /// Same two-level pattern, keyed by unitId and then pointId; only a missing unitId is logged.
    /// </summary>
    public InstanceChildSt GetInstance(int unitId, int pointId)
    {
        if (DicInstance.ContainsKey(unitId))
        {
            Dictionary<int, InstanceChildSt> dic = DicInstance[unitId].GetChildDic();
            if (dic.ContainsKey(pointId))
            {
                return dic[pointId];
            }
            else
            {
                return null;
            }
        }
        else
        {
            Debug.LogFormat("instance表中不存在unitId:{0}", unitId);
        }
        return null;
    }

    /// <summary>
    /// Linear scan over every child of every instance entry; returns the first child whose id
    /// matches, or null, with cost growing with the size of the table.
    /// </summary>
    public InstanceChildSt GetInstanceById(int id)
    {
        foreach (var item in DicInstance.Values)
        {
            var dic = item.GetChildDic();
            foreach (var item2 in dic.Values)
            {
                if (item2.id == id) return item2;
            }
        }
        return null;
    }

    public Dictionary<int, FormationSt> DicFormation
    {
        get
        {
            LazyLoad(ref _dicFormation, "formation", "id");
            return _dicFormation;
        }
    }

    /// <summary>
    /// 首次加载，初始化
    /// </summary>
    public void Init()
    {
        // Each block is guarded by a null check, so calling Init again does not reparse or rebuild
        // anything already loaded.
        if (_dicMusic == null)
        {
            _dicMusic = LuaConfigParser.Parse(typeof(Dictionary<int, MusicSt>), "music", "id", null) as Dictionary<int, MusicSt>;

            foreach (var item in _dicMusic.Values)
            {
                // Strips the extension and records the format, e.g. "bgm/battle.ogg" becomes
                // "bgm/battle" with AudioType.OGG. Any other suffix is logged as an error, leaving
                // the address unchanged and audioType at its default.
                string add = item.address;
                if (add.EndsWith(".mp3"))
                {
                    item.address = item.address.Replace(".mp3", "");
                    item.audioType = AudioType.MP3;
                }
                else if (add.EndsWith(".ogg"))
                {
                    item.address = item.address.Replace(".ogg", "");
                    item.audioType = AudioType.OGG;
                }
                else if (add.EndsWith(".wav"))
                {
                    item.address = item.address.Replace(".wav", "");
                    item.audioType = AudioType.WAV;
                }
                else
                {
                    Debugger.LogError("音频文件后缀名称错误:" + item.address);
                }
            }
        }
        // Reading DicHeroSkill here triggers its lazy load. When two child rows share an id, the
        // first one met wins and later ones are ignored.
        if (_dicHeroSkillMainById == null)
        {
            _dicHeroSkillMainById = new Dictionary<int, HeroSkillMainSt>();
            foreach (var item in DicHeroSkill.Values)
            {
                foreach (var item2 in item.GetChildDic().Values)
                {
                    if (!_dicHeroSkillMainById.ContainsKey(item2.id))
                    {
                        _dicHeroSkillMainById.Add(item2.id, item);
                    }
                }
            }
        }
        // Walks the same rows as the previous block with the same first-wins rule, so both indexes
        // agree on which child a given id refers to.
        if (_dicHeroSkillChildById == null)
        {
            _dicHeroSkillChildById = new Dictionary<int, HeroSkillLevelSt>();
            foreach (var item in DicHeroSkill.Values)
            {
                foreach (var item2 in item.GetChildDic().Values)
                {
                    if (!_dicHeroSkillChildById.ContainsKey(item2.id))
                    {
                        _dicHeroSkillChildById.Add(item2.id, item2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses only while the field is null. If Parse returns something that is not a T, the cast
    /// yields null and the next access parses again.
    /// </summary>
    void LazyLoad<T>(ref T dict, string file, string key1, string key2 = null) where T : class, IDictionary
    {
        if (dict == null)
        {
            dict = LuaConfigParser.Parse(typeof(T), file, key1, key2) as T;
        }
    }

    /// <summary>
    /// Caches parsed atlas sheets by resource path, including null results.
    /// </summary>
    Dictionary<string, TpSheetSt> _dicTpSheet;

    //用于保存tp图集的json文件数据
    public TpSheetSt GetTpSheet(string path)
    {
        if (_dicTpSheet == null)
        {
            _dicTpSheet = new Dictionary<string, TpSheetSt>();
        }

        TpSheetSt tpSheet;
        if (!_dicTpSheet.TryGetValue(path, out tpSheet))
        {
            TpSheetSt result = null;
            // The callback's assignment is read right after this call, so the code depends on the
            // synchronous read having run the callback by then.
            ResFunc.ReadSimpleResSync(null, ResExtType.Text, path, null, (TextAsset textAsset, int reqId) =>
            {
                // A missing asset leaves result null, and that null is still cached below, so
                // later calls for the same path return null without trying again.
                if (textAsset == null)
                {
                    Debug.LogFormat("{0} 是空", path);
                    return;
                }
                result = new TpSheetSt(path, textAsset.text);
            }, true);
            _dicTpSheet.Add(path, result);
            return result;
        }
        return tpSheet;
    }

}

//读取表必须是这样的，表的key存储变量名，表的value是变量值，而且必须是放在第二列。
public class BasicSt
{
    public string id { get; private set; }

    public string value { get; private set; }
}

/// <summary>
/// address has a public setter because Init rewrites it with the extension stripped, and audioType
/// is filled in at the same time.
/// </summary>
public class MusicSt
{
    public int id { get; private set; }

    public string address { get; set; }

    public int type { get; private set; }

    public int sort { get; private set; }

    public int func { get; private set; }

    public int limit { get; private set; }


    /// <summary>
    /// Casts the raw type number straight to ClipType without checking its range.
    /// </summary>
    public ClipType clipType
    {
        get { return (ClipType)type; }
    }

    public AudioType audioType { get; set; }
}
