/// <summary>
/// boss 动画状态
/// </summary>
public enum BossPlayState
{
    /// <summary>
    /// Idle is 0, so a default BossPlayState is Idle.
    /// </summary>
    Idle,     /// 待机
    Atk,      /// 攻击
    Die,      /// 死亡
}
