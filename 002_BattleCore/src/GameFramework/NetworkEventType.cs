namespace GameFramework
{
    /// <summary>
    /// What the socket thread queues for NetworkManager.Update: a game event to raise, a received
    /// message, an error, or a lost connection.
    /// </summary>
    public enum NetworkEventType
    {
        EventTrigger,
        Message,
        Exception,
        Disconnect,
    }
}
