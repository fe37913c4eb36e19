using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄基础顺序...........................
/// </summary>
public class AttackOrderMainSt
{
    /// <summary>
    /// unit表ID
    /// </summary>
    public int unitBaseId { get; set; }

    /// <summary>
    /// Has no initializer and nothing shown here assigns it, so it stays null until the table
    /// loader fills it. Callers should check for null.
    /// </summary>
    private Dictionary<int, AttackOrderChildSt> childDic;

    /// <summary>
    /// Returns the stored dictionary itself, not a copy. Any edit a caller makes changes this
    /// record for every other reader.
    /// </summary>
    public Dictionary<int, AttackOrderChildSt> GetChildDic()
    {
        return childDic;
    }
}

/// <summary>
/// 英雄基础顺序---------------------------
/// </summary>
public class AttackOrderChildSt
{
    /// <summary>
    /// 目前已解锁的攻击技能数量，必须大于等于8，0为不限制
    /// </summary>
    public int unlocSkill { get; set; }

    /// <summary>
    /// 列表顺序，0为普通攻击，1-7为技能攻击
    /// </summary>
    public string order { get; set; }
}
