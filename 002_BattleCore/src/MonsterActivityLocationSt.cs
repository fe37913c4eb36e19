/// <summary>
/// 怪物活动区域
/// </summary>
public class MonsterActivityLocationSt
{
    /// <summary>
    /// 自增Id
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// 活动区域名
    /// </summary>
    public string name { get; private set; }

    /// <summary>
    /// 积雪区域，坐标  左下为0,0坐标 
    /// </summary>
    public Vector2_Int snowCoordinate { get; private set; }

    /// <summary>
    /// 积雪区域，尺寸  左下为0,0坐标 
    /// </summary>
    public Vector2_Int snowSize { get; private set; }

    /// <summary>
    /// 禁建区域，坐标  左下为0,0坐标 
    /// </summary>
    public Vector2_Int forbiddenCoordinate { get; private set; }

    /// <summary>
    /// 禁建区域，尺寸  左下为0,0坐标 
    /// </summary>
    public Vector2_Int forbiddenSize { get; private set; }

    /// <summary>
    /// 建筑摆放参考点，坐标  左下为0,0坐标
    /// </summary>
    public Vector2_Int baseCoordinate { get; private set; }

    /// <summary>
    /// 建筑摆放参考点，尺寸  左下为0,0坐标
    /// </summary>
    public Vector2_Int baseSize { get; private set; }

    /// <summary>
    /// 图片原型
    /// </summary>
    public string pictureMap { get; private set; }
}
