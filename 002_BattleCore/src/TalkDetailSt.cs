/// <summary>
/// 对话界面信息
/// </summary>
public class TalkDetailSt
{
    /// <summary>
    /// 自增ID
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// 在UI上的位置索引，1~5
    /// 1=左. 2=左近, 3=中, 4=右近, 5=右
    /// </summary>
    public int pos { get; private set; }

    /// <summary>
    /// 表演背景样式，
    /// 0=不变.
    /// 1=纯色且值为rgba16,
    /// 2=图片
    /// </summary>
    public int backgroudType { get; private set; }

    /// <summary>
    /// unit表关联ID
    /// </summary>
    public int unitId { get; private set; }

    /// <summary>
    /// Sp/hero/{roleRes}.png
    /// </summary>
    public string roleRes { get; private set; }

    /// <summary>
    /// 说话人名字
    /// </summary>
    public string title { get; private set; }

    /// <summary>
    /// 文本 XXX.XXX\nXXX.XXX\nXXX.XXX
    /// 判断()界面选择标识"{A}"
    /// </summary>
    public string talk { get; private set; }

    /// <summary>
    /// 带有表情字符"1<expression>223"
    /// 需要结合talk使用, 只能作用于头像, 不支持自定义表情
    /// 默认替换到 表情出现后的一条
    /// hero表
    /// 1-自然，正常时无需展示表情
    /// 2-兴奋
    /// 3-害羞
    /// 4-惊讶
    /// 5-生气
    /// 6-认真
    /// 7-高兴
    /// 8-难过
    /// </summary>
    public string faceName { get; private set; }

    /// <summary>
    /// 代表情字符"<expression>"之外的字符"1<expression>223"
    /// 代表单独表情
    /// TalkMood表
    /// 名称 | 图像
    /// null=无简笔画
    /// 0-符号|？
    /// 1-符号|！
    /// 2-符号|...
    /// </summary>
    public string moodName { get; private set; }

    /// <summary>
    /// 特效文件""或"1,2,3"
    /// 判断()背景播放中特效
    /// </summary>
    public string talkEffect { get; private set; }
}
