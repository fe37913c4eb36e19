/// <summary>
/// 音频类型枚举
/// </summary>
public enum AudioType 
{
    /// <summary>
    /// MP3类型音频
    /// </summary>
    MP3,

    /// <summary>
    /// OGG类型音频
    /// </summary>
    OGG,

    /// <summary>
    /// WAV类型音频
    /// </summary>
    WAV

}
