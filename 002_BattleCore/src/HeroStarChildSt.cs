using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄升星表...........................
/// </summary>
public class HeroStarMainSt
{
    /// <summary>
    /// 英雄ID
    /// </summary>
    public int heroId { get; set;}

    /// <summary>
    /// Has no initializer and is null until loaded. The child rows cover stars 1 to 7, and each
    /// child's grow list holds six ID/amount pairs.
    /// </summary>
    private Dictionary<int, HeroStarChildSt> childDic;

    /// <summary>
    /// Returns the same dictionary instance on every call, so a change made through one caller is
    /// seen by all others.
    /// </summary>
    public Dictionary<int, HeroStarChildSt> GetChildDic()
    {
        return childDic;
    }
}

/// <summary>
/// 英雄升星表---------------------------
/// </summary>
public class HeroStarChildSt
{
    /// <summary>
    /// 英雄的星级，从1-7阶
    /// </summary>
    public int star { get; set;}

    /// <summary>
    /// 属性1-属性6对应的ID和成长量
    /// </summary>
    public List<Vector2_Int> grow { get; set;}

    /// <summary>
    /// 特殊属性1对应的ID和数值
    /// </summary>
    public Vector2_Int effectStar { get; set;}
}
