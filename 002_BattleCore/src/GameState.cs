/// <summary>
/// 游戏的当前状态
/// </summary>
public enum GameState
{
    /// <summary>
    /// Starts at 1, so InGame is 5 and 0 matches no state.
    /// </summary>
    None = 1,
    /// <summary>
    /// 游戏启动
    /// </summary>
    StartUp,
    /// <summary>
    ///  游戏更新
    /// </summary>
    UpdateVersion,
    /// <summary>
    /// 初始化监听
    /// </summary>
    Init,
    /// <summary>
    /// 游戏中...
    /// </summary>
    InGame
}
