/*
 * Declares the abstract contract that every battlefield unit built on BattleEntity must fill:
 * read-only state such as HP, death, side and kind, queries for position and motion, damage
 * intake, target picking and a reset. Callers work through this contract, so walls and troops can
 * be handled alike.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战场上的兵种实体基类
/// </summary>
public abstract class EntityUnit : BattleEntity
{
    public enum EmUnitType
    {
        Troop = 1, //士兵
        Hero = 2, //主角
        Wall = 3, //城墙
        Trap = 4, //陷阱
        Soldier = 5, //士兵(死亡后变成士兵)
    }

    public abstract int HP { get; }
    public abstract bool Dead { get; }
    public abstract bool Left { get; }
    public abstract int ArmyType { get; }
    public abstract int Index { get; }
    public abstract int ObjId { get;}
    /// <summary>
    /// Each subclass reports an EmUnitType, which callers can check before using members that a
    /// given kind does not support.
    /// </summary>
    public abstract EmUnitType UnitType { get; }
    
    public abstract Vector3 GetPos();
    public abstract Vector3 GetVelocity();
    public abstract Vector3 GetForward();
    public abstract void TakeDmg(int dmg, Vector3 atkPos);
    /// <summary>
    /// 获取所有活着的士兵的位置
    /// </summary>
    public abstract List<Vector3> GetAliveChildPos();
    /// <summary>
    /// 获取距离指定位置最近的士兵位子
    /// </summary>
    /// <returns></returns>
    public abstract Vector3 GetRandomPos(Vector3 atkPos);
    
    /// <summary>
    /// 获取随机血量不为零的士兵
    /// </summary>
    public abstract EntityUnit GetRandomUnit();
    
    public abstract void Rest();    
}
