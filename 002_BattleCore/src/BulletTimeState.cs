/// <summary>
/// 子弹时间状态
/// </summary>
public enum BulletTimeState
{
    /// <summary>
    /// None is 0, the default value, ahead of Ready.
    /// </summary>
    None,
    Ready,      //准备状态
    Effect,     //可以进入子弹时间特效
}
