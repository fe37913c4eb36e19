using System;
using Object = System.Object;

/// <summary>
/// 祭祀遗物表
/// </summary>
public class RelicSt
{
    /// <summary>
    /// 遗物ID，自增ID
    /// </summary>
    public int id { get; set;}

    /// <summary>
    /// 遗物等级
    /// </summary>
    public int level { get; set;}

    /// <summary>
    /// 遗物名称
    /// </summary>
    public string relicName { get; set;}
}
