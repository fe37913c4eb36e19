/// <summary>
/// The keys Vehicle uses to find steers, so each CName must return one of these names. Two steers
/// that share a name keep only the first.
/// </summary>
public class SteerName  {

    /// <summary>
    /// 基类
    /// </summary>
    public const string NameSteerBase = "SteerBase";

    /// <summary>
    /// 分离
    /// </summary>
    public const string NameSteerSeparation = "SteerSeparation";
    /// <summary>
    /// 移动到一个点
    /// </summary>
    public const string NameSteerForPoint = "SteerForPoint";
    /// <summary>
    /// 远离目标
    /// </summary>
    public const string NameSteerFlee = "SteerFlee";
    /// <summary>
    /// 向前移动
    /// </summary>
    public const string NameSteerForward = "SteerForward";
    /// <summary>
    /// 抛物线
    /// </summary>
    public const string NameSteerParabola = "SteerParabola";
    /// <summary>
    /// 攻击移动
    /// </summary>
    public const string NameSteerPursuit = "SteerPursuit";
    /// <summary>
    /// 对齐
    /// </summary>
    public const string NameSteerAlignment = "SteerAlignment";
}
