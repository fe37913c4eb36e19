/// <summary>
/// 出门迷雾当前状态
/// </summary>
public enum FogState
{
    /// <summary>
    /// Lock is 0, so an unset FogState reads as locked.
    /// </summary>
    Lock,       //锁定
    CanFight,   //可以战斗
    CanPrize,   //可以领取奖励
    Finish      //全部完成
}
