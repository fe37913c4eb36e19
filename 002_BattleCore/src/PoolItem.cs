/// <summary>
/// 可以重用的Obj接口
/// 只要继承此接口，此obj便可以使用obj对象池
/// </summary>
/// <typeparam name="S"></typeparam>
public interface PoolItem<S>
{
    /// <summary>
    /// Paired with SetData, which gives the reused item its new server data.
    /// </summary>
    void AfterIntoObjectPool();

    void SetData(S serverData);
}
