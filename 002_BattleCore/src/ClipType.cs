/// <summary>
/// 游戏音频枚举类
/// </summary>
public enum ClipType
{
    /// <summary>
    /// 背景声音
    /// </summary>
    BGM=1,

    /// <summary>
    /// 音效
    /// </summary>
    EFF,

    /// <summary>
    /// 角色配音
    /// </summary>
    CHAT

}
