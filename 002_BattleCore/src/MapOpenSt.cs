/// <summary>
/// 建造菜单 表
/// </summary>
public class MapOpenSt
{
    /// <summary>
    /// unit表id
    /// </summary>
    public int unitId { get; private set; }

    /// <summary>
    /// unitId的name
    /// </summary>
    public string unitName { get; private set; }

    /// <summary>
    /// 建筑建出时通过unit表得到的建筑坐标
    /// </summary>
    public Vector2_Int unitPos { get; private set; }

    /// <summary>
    /// 创建建筑最大范围区域  如(17，17)
    /// </summary>
    public int unitRange { get; private set; }

    /// <summary>
    /// 需要建筑基地达到的等级
    /// </summary>
    public int preconditionLv { get; private set; }

    /// <summary>
    /// 当前建筑未解锁时需要的建筑坐标  unit表  
    /// 没有先决条件时  值为-1
    /// =建筑基地等级（id=102）
    /// </summary>
    public string preconditionUnit { get; private set; }

    /// <summary>
    /// 建筑建出时的模型
    /// </summary>
    public string unitModel { get; private set; }
}
