/*
 * Plain data holders for one SLG battle. Hero, troop, trap and soldier records look up their
 * config rows in ConfigManager dictionaries inside their constructors. The bullet, skill and pool
 * types have no logic and are filled field by field. Troop and soldier records take the red
 * action-role row for the left side and the blue one for the right.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// 数据VO结构    Vo
/// </summary>
public class SlgHeroVo
{
    public int objId;
    public int unitBaseId;
    /// <summary>
    /// 对应企划配置index
    /// </summary>
    public int index;
    public bool isLeft;

    public bool isKing;
    public int starLv;
    public int awakeLv;
    // unitBase表数据
    public UnitBaseSt unitBaseCVo;
    // actionRole表数据
    public ActionRoleSt roleActionCVo;
    public EntityHero entityHero;


    public SlgHeroVo(int _objId, int _unitBaseId,int _index,bool _bLeft,bool _isKing,int _starLv,int _awakeLv)
    {
        objId = _objId;
        unitBaseId = _unitBaseId;
        index = _index;
        isLeft = _bLeft;

        isKing = _isKing;
        starLv = _starLv;
        awakeLv = _awakeLv;

        if (!Singleton<ConfigManager>.Instance.DicUnitBase.ContainsKey(unitBaseId))
        {
            Debugger.LogFormat("unitBase表中没有找到ID:{0}",unitBaseId);
        }

        // The action-role row is reached through the unit-base row's actionRole, so both tables
        // must hold matching ids.
        unitBaseCVo = Singleton< ConfigManager>.Instance.DicUnitBase[unitBaseId];
        if (!Singleton<ConfigManager>.Instance.DicActionRole.ContainsKey(unitBaseCVo.actionRole))
        {
            Debugger.LogFormat("actionRole表中没有找到ID:{0}",unitBaseCVo.actionRole);
        }

        roleActionCVo = Singleton< ConfigManager>.Instance.DicActionRole[unitBaseCVo.actionRole];
    }
}

public class SlgTroopVo
{
    public int objId;
    public int soldierId;
    /// <summary>
    /// 对应企划配置index
    /// </summary>
    public int index;
    /// <summary>
    /// 该兵种是第几兵种
    /// </summary>
    public int sameArmyIndex;
    public bool isLeft;

    public int soldierNum;
    public int soldierBeforeNum;
    public int soldierAfterNum;

    // soldier表数据
    public SoldierSt soldierCVo;
    // actionRole表数据
    public ActionRoleSt roleActionCVo;
    public EntityTroop entityTroop;

    public SlgTroopVo(int objId,int soldierId, int index, bool isLeft,int dataNum,int afterNum, int indexInSameTroop)
    {
        this.objId = objId;
        this.soldierId = soldierId;
        this.index = index;
        this.isLeft = isLeft;
        this.sameArmyIndex = indexInSameTroop;

        // dataNum is stored as the before count, and afterNum as the after count.
        this.soldierBeforeNum = dataNum;
        this.soldierAfterNum = afterNum;

        soldierCVo = Singleton<ConfigManager>.Instance.DicSoldier[soldierId];
        // Left troops use soldierCVo.redActionRole, and right troops use blueActionRole.
        roleActionCVo = Singleton<ConfigManager>.Instance.DicActionRole[isLeft?(soldierCVo.redActionRole):(soldierCVo.blueActionRole)];
    }
}

public class SlgTrapVo
{
    public int objId;
    public int roleId;       //用的roleId
    public int index;
    public bool isLeft;
    public int armyType;

    // actionRole表数据
    public ActionRoleSt roleActionCVo;

    public SlgTrapVo(int objId, int roleId, int index, bool isLeft,int armyType)
    {
        this.objId = objId;
        this.roleId = roleId;
        this.index = index;
        this.isLeft = isLeft;
        this.armyType = armyType;

        // Traps take their action-role row straight from roleId, not through a soldier row.
        roleActionCVo = Singleton<ConfigManager>.Instance.DicActionRole[roleId];
    }
}

public class SlgSoldierVo
{
    public int soldierId;
    public bool bLeft;

    // soldier表数据
    public SoldierSt soldierCVo;
    // actionRole表数据
    public ActionRoleSt roleActionCVo;

    public SlgSoldierVo(int _soldierId, bool _bLeft)
    {
        soldierId = _soldierId;
        bLeft = _bLeft;

        soldierCVo = Singleton<ConfigManager>.Instance.DicSoldier[soldierId];
        roleActionCVo = Singleton<ConfigManager>.Instance.DicActionRole[bLeft?(soldierCVo.redActionRole):(soldierCVo.blueActionRole)];
    }
}


/// <summary>
/// Only a default constructor exists, so callers set dmg and config after creating the object.
/// </summary>
public class BulletVo
{
    public int dmg;
    public BulletConfigVo config;

    public BulletVo()
    { }
}


/* 这个VO SendMsg协议接收
 */
public class DoSkillVo
{
    public int senderId;                //sender hero Id
    public int skillId;             
    public List<SkillDmg> recs;

    /// <summary>
    /// recs starts out null; the constructor does not create the list.
    /// </summary>
    public DoSkillVo()
    { }
}

public class SkillDmg
{
    public int recId;
    public int skillId;

    public SkillDmg()
    { }
}

/// <summary>
/// 预加载池
/// </summary>
public class PoolLoad
{
    public string m_strPoolName;
    public string m_strPath;
    public string m_strPrefabName;
    public int m_iPreLoadNum;
    public GameObject m_pCopyObj = null;
}
