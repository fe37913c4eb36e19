/// <summary>
/// State接口
/// </summary>
public interface NState<T>
{
    /// <summary>
    /// 进入状态
    /// </summary>
    void Enter(T entity, params object[] args);

    /// <summary>
    /// 每次更新状态
    /// </summary>
    void Execute(T entity, params object[] args);

    /// <summary>
    /// 离开状态
    /// </summary>
    void Exit(T entity, params object[] args);

    /// <summary>
    /// 接收到消息
    /// </summary>
    bool OnMessage(T entity, MessageBody message);
}
