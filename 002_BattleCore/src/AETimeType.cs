/// <summary>
/// 修改成独立变量的类型
/// </summary>
public enum AETimeType
{
    /// <summary>
    /// NORMAL is 0, so an unset AETimeType reads as event time.
    /// </summary>
    NORMAL,         //事件时间
    BATTLE          //战斗时间
}
