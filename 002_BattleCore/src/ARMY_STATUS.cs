namespace SGF3140
{
    /// <summary>
    /// Show type of a march in message 3140 (WalkRobotShow).
    /// </summary>
    public enum ARMY_STATUS
    {
        ADD = 1,
        DEL = 2,
    }
}
