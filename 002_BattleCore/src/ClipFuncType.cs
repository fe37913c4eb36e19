public enum ClipFuncType
{
    /// <summary>
    /// None is 0, the default value of ClipFuncType.
    /// </summary>
    None,       //暂停任何
    Clear,      //停止并清理音效
    Recover     //恢复音效
}
