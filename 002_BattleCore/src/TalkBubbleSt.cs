/// <summary>
/// 对话界面气泡表
/// </summary>
public class TalkBubbleSt
{
    /// <summary>
    /// 特定气泡文本显示
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// hero id
    /// </summary>
    public string heroRes { get; set;}

    /// <summary>
    /// 气泡相对头像的位置
    /// </summary>
    public Vector2_Float bubbleCoo { get; set;}
}
