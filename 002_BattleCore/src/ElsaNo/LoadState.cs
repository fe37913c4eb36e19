namespace ElsaNo
{
    /// <summary>
    /// The state a scene load reports to its complete handler.
    /// </summary>
    public enum LoadState
    {
        Complete
    }
}
