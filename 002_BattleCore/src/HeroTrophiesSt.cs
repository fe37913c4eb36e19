using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄战功表...........................
/// </summary>
public class HeroTrophiesRankMainSt
{
    /// <summary>
    /// 英雄战功的ID
    /// </summary>
    public int heroTrophiesId { get; set;}

    /// <summary>
    /// Null until the table loader assigns it. The children cover merit ranks 1 to 10, each with
    /// its own effect and an effect on other heroes.
    /// </summary>
    private Dictionary<int, HeroTrophiesRankChildSt> childDic;

    /// <summary>
    /// Exposes the stored dictionary itself, so adding or removing entries changes the shared table
    /// data.
    /// </summary>
    public Dictionary<int, HeroTrophiesRankChildSt> GetChildDic()
    {
        return childDic;
    }
}

/// <summary>
/// 英雄战功表---------------------------
/// </summary>
public class HeroTrophiesRankChildSt
{
    /// <summary>
    /// 战功阶级，从1-10阶
    /// </summary>
    public int rank { get; set;}

    /// <summary>
    /// 战功属性对应的ID和成长量
    /// </summary>
    public Vector2_Int effect { get; set;}

    /// <summary>
    /// 影响其他英雄的属性对应的ID和数值
    /// </summary>
    public Vector2_Int otherEffect { get; set;}
}
