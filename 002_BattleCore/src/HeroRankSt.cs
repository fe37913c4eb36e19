using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄升阶表...........................
/// </summary>
public class HeroRankMainSt
{
    /// <summary>
    /// 英雄ID
    /// </summary>
    public int heroId { get; set; }

    /// <summary>
    /// Has no initializer, so it is null until the table loader fills it. The child rows hold ranks
    /// 1 to 6.
    /// </summary>
    private Dictionary<int, HeroRankChildSt> childDic;

    /// <summary>
    /// Hands out the live dictionary rather than a copy. Callers should treat it as read-only.
    /// </summary>
    public Dictionary<int, HeroRankChildSt> GetChildDic()
    {
        return childDic;
    }
}

/// <summary>
/// 英雄升阶表---------------------------
/// </summary>
public class HeroRankChildSt
{
    /// <summary>
    /// 英雄的阶级，从1-6阶
    /// </summary>
    public int rank { get; set; }

    /// <summary>
    /// 属性1-属性6对应的ID和成长量
    /// </summary>
    public List<Vector2_Int> effect { get; set; }
}
