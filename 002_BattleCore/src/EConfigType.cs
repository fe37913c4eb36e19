/// <summary>
/// 配置类型
/// </summary>
public enum EConfigType
{
    /// <summary>
    /// Values follow declaration order: Csv 0, Json 1, Binary 2.
    /// </summary>
    Csv,
    Json,
    Binary,
}
