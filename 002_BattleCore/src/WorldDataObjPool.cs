using System.Collections.Generic;

/// <summary>
/// Pool of world objects filled from server data: GetItem reuses a recovered item or makes one,
/// then hands it its data; RecoverItem empties an item and keeps it, up to the pool's size.
/// The name only tells the pools apart to a reader of the callers.
/// </summary>
public class WorldDataObjPool<T, S> where T : PoolItem<S>, new()
{
    private readonly int _size;
    private readonly Stack<T> _items = new Stack<T>();

    public WorldDataObjPool(string name, int size)
    {
        _size = size;
    }

    public T GetItem(S serverData)
    {
        T item = _items.Count > 0 ? _items.Pop() : new T();
        item.SetData(serverData);
        return item;
    }

    public void RecoverItem(T item)
    {
        item.AfterIntoObjectPool();
        if (_items.Count < _size)
            _items.Push(item);
    }

    public void ClearPool()
    {
        _items.Clear();
    }
}
