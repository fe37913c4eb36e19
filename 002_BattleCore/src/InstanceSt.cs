using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本士气.............................
/// </summary>
public class InstanceMainSt
{
    /// <summary>
    /// unit表ID
    /// </summary>
    public int unitId { get; set; }
    
    /// <summary>
    /// Has no initializer, so it is null until loaded. Child rows give the base morale per hero
    /// pool and point, where point 1 is north and 2 is south.
    /// </summary>
    private Dictionary<int, InstanceChildSt> childDic;
    
    /// <summary>
    /// Returns the live dictionary, not a copy. Callers should read from it and never modify it.
    /// </summary>
    public Dictionary<int, InstanceChildSt> GetChildDic()
    {
        return childDic;
    }
}
/// <summary>
/// 副本士气-------------------
/// </summary>
public class InstanceChildSt
{
    /// <summary>
    /// 点位ID，1或2，1为北极，2为南极
    /// </summary>
    public int pointId { get; set; }
    
    /// <summary>
    /// 英雄库ID
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 基础士气
    /// </summary>
    public int basicMorale { get; set; }
}
