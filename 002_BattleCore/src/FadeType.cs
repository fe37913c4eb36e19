public enum FadeType
{
    /// <summary>
    /// Starts at 1, so a default FadeType of 0 matches neither member.
    /// </summary>
    Hide = 1,//关闭
    Show//打开
}
