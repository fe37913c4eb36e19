/*
 * Reuses objects that implement IMemoryPoolInterface instead of creating new ones. Each MemoryPool
 * is a stack: Fill creates and Inits a batch of _fillSize objects, and GetItem pops one, first
 * adding another batch if the stack is empty. RecoverItem Resets an object and pushes it back.
 * MemoryPoolMgr is a lazily created singleton with one pool per MemoryPoolType, found by the
 * enum's integer value. Its Fill must run before any get or recover call, because those index
 * _pools directly.
 */
using System.Collections.Generic;
using System.Text;
using GameFramework.SpriteAnim;
using UnityEngine;
using UnityEngine.Profiling;

/// <summary>
/// 内存池
/// </summary>
public class MemoryPool
{
    /// <summary>
    /// Size of each batch Fill creates, and the count Shrink trims back to.
    /// </summary>
    private readonly int _fillSize;

    /// <summary>
    /// Last in, first out, so the most recently recovered object is handed out first.
    /// </summary>
    private readonly Stack<IMemoryPoolInterface> _stack;

    /// <summary>
    /// Counts every GetItem call; _catchReqTimes counts only calls served without a new batch.
    /// </summary>
    private float _sumReqTimes;

    private float _catchReqTimes;

    public MemoryPool(int size)
    {
        _fillSize = size;
        _stack = new Stack<IMemoryPoolInterface>();
    }

    public int BufferSize
    {
        get { return _stack == null ? 0 : _stack.Count; }
    }

    /// <summary>
    /// Share of requests served from stock. For example, 7 hits out of 10 requests gives 0.7; with
    /// no requests it gives 0.
    /// </summary>
    public float HitRate
    {
        get { return _sumReqTimes.Equals(0f) ? 0f : _catchReqTimes / _sumReqTimes; }
    }

    /// <summary>
    /// 按初始数量填充
    /// </summary>
    public void Fill<T>() where T : IMemoryPoolInterface
    {
        // Adds to what is already there, so calling it twice doubles the stock.
        for (int i = 0; i < _fillSize; i++)
        {
            T item = System.Activator.CreateInstance<T>();
            item.Init();
            _stack.Push(item);
        }
    }

    /// <summary>
    /// 收缩到初始数量
    /// </summary>
    public void Shrink()
    {
        // Only removes; a pool below its fill size stays as it is.
        if (_stack.Count <= _fillSize)
        {
            return;
        }

        // The count is taken before popping, since popping changes _stack.Count.
        for (int count = _stack.Count - _fillSize, i = 0; i < count; i++)
        {
            _stack.Pop();
        }
    }

    public void Clear()
    {
        _stack.Clear();
    }

    /// <summary>
    /// A miss builds a new batch of T and returns one object from it. With a fill size of 0 the
    /// stack stays empty and Pop throws. The result is null if the popped object is not a T.
    /// </summary>
    public T GetItem<T>() where T : class, IMemoryPoolInterface
    {
        _sumReqTimes++;
        if (_stack.Count <= 0)
        {
            Fill<T>();
        }
        else
        {
            _catchReqTimes++;
        }

        return _stack.Pop() as T;
    }

    /// <summary>
    /// Reset runs before the push, so objects in the stack are always in their reset state.
    /// </summary>
    public void RecoverItem(IMemoryPoolInterface item)
    {
        item.Reset();
        _stack.Push(item);
    }

    /// <summary>
    /// Drains the enumerator, resetting and pushing each element in order.
    /// </summary>
    public void RecoverItems(IEnumerator<IMemoryPoolInterface> ie)
    {
        while (ie.MoveNext())
        {
            RecoverItem(ie.Current);
        }
    }
}

/// <summary>
/// 内存池单例
/// </summary>
public class MemoryPoolMgr
{
    /// <summary>
    /// 内存池类型
    /// </summary>
    public enum MemoryPoolType
    {
        /// <summary>
        /// Each value is the index of its pool in _pools, so the order must match the switch in
        /// Fill.
        /// </summary>
        WorldGObjPoolBuffer = 0,
        WorldGObjPoolBufferItem,
        SpriteVisitor,
        HUDItem,
        /// <summary>
        /// Also the number of pools, used as the loop bound everywhere.
        /// </summary>
        Max, //must be the last one, recording the type count.
    }

    private static MemoryPoolMgr _instance;

    private StringBuilder _strBuilder;

    private bool _isInited = false;

    private readonly List<MemoryPool> _pools = new List<MemoryPool>();

    /// <summary>
    /// Created on first access; it is not a MonoBehaviour.
    /// </summary>
    public static MemoryPoolMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MemoryPoolMgr();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 内存填充
    /// </summary>
    public void Fill()
    {
        // Builds the pools only once while the list is empty; a second call skips this and only
        // redoes the debug setup. Initial sizes: one PoolBuffer, 64 BufferItems, 1024
        // SpriteVisitors, one HUDItem.
        if (_pools.Count == 0)
        {
            for (int i = 0; i < (int) MemoryPoolType.Max; i++)
            {
                MemoryPool pool = null;
                switch ((MemoryPoolType) i)
                {
                    case MemoryPoolType.WorldGObjPoolBuffer:
                        pool = new MemoryPool(1);
                        pool.Fill<WorldGoPool.PoolBuffer>();
                        break;
                    case MemoryPoolType.WorldGObjPoolBufferItem:
                        pool = new MemoryPool(64);
                        pool.Fill<WorldGoPool.PoolBuffer.BufferItem>();
                        break;
                    case MemoryPoolType.SpriteVisitor:
                        pool = new MemoryPool(1024);
                        pool.Fill<SpriteVisitor>();
                        break;
                    case MemoryPoolType.HUDItem:
                        pool = new MemoryPool(1);
                        pool.Fill<HUDItem>();
                        break;
                    // An unhandled type adds a null pool, which Shrink and the RecoverItem
                    // overloads skip.
                    default:
                        Debug.LogError("发现MemoryPool未实现的类型: " + (MemoryPoolType) i);
                        break;
                }

                _pools.Add(pool);
            }
        }

        // The string builder exists only in debug mode, which is the only mode where ShowState
        // uses it.
        if (MapDefine.IsDebug)
        {
            _strBuilder = new StringBuilder();
        }

        _isInited = true;
    }

    /// <summary>
    /// 内存收缩
    /// </summary>
    public void Shrink()
    {
        // Does nothing until Fill has run, or while the list is empty, for example after Clear.
        if (!_isInited)
        {
            return;
        }

        if (_pools.Count == 0)
        {
            return;
        }

        // Trims each pool back to its fill size, releasing the extra objects without calling
        // Reset.
        for (int i = 0; i < (int) MemoryPoolType.Max; i++)
        {
            var pool = _pools[i];
            if (pool == null)
            {
                continue;
            }

            pool.Shrink();
        }
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public void Clear()
    {
        // Drops pooled objects without calling Reset on them, then empties the list, so a later
        // Fill builds new pools.
        for (int i = 0; i < (int) MemoryPoolType.Max; i++)
        {
            var pool = _pools[i];
            if (pool == null)
            {
                continue;
            }

            pool.Clear();
        }

        _pools.Clear();

        if (_strBuilder != null)
        {
            _strBuilder.Clear();
            _strBuilder = null;
        }
    }

    /// <summary>
    /// The pool rebuilds a PoolBuffer batch on a miss, so this returns an object whenever Fill has
    /// run.
    /// </summary>
    public WorldGoPool.PoolBuffer GetPoolBuffer()
    {
        var pool = _pools[(int) MemoryPoolType.WorldGObjPoolBuffer];
        var retVal = pool.GetItem<WorldGoPool.PoolBuffer>();
        return retVal;
    }

    /// <summary>
    /// Resetting a PoolBuffer destroys its root GameObject and passes its items back to the item
    /// pool.
    /// </summary>
    public void RecoverItem(WorldGoPool.PoolBuffer ins)
    {
        var pool = _pools[(int) MemoryPoolType.WorldGObjPoolBuffer];
        if (pool == null)
        {
            return;
        }

        pool.RecoverItem(ins);
    }

    public WorldGoPool.PoolBuffer.BufferItem GetPoolBufferItem()
    {
        var pool = _pools[(int) MemoryPoolType.WorldGObjPoolBufferItem];
        var retVal = pool.GetItem<WorldGoPool.PoolBuffer.BufferItem>();
        return retVal;
    }

    public void RecoverItem(WorldGoPool.PoolBuffer.BufferItem ins)
    {
        var pool = _pools[(int) MemoryPoolType.WorldGObjPoolBufferItem];
        if (pool == null)
        {
            return;
        }

        pool.RecoverItem(ins);
    }

    /// <summary>
    /// Same pattern as the other getters, with a starting stock of 1024.
    /// </summary>
    public SpriteVisitor GetSpriteVisitor()
    {
        var pool = _pools[(int) MemoryPoolType.SpriteVisitor];
        var retVal = pool.GetItem<SpriteVisitor>();
        return retVal;
    }

    public void RecoverItem(SpriteVisitor ins)
    {
        var pool = _pools[(int) MemoryPoolType.SpriteVisitor];
        if (pool == null)
        {
            return;
        }

        pool.RecoverItem(ins);
    }

    public HUDItem GetHUDItem()
    {
        var pool = _pools[(int) MemoryPoolType.HUDItem];
        var retVal = pool.GetItem<HUDItem>();
        return retVal;
    }

    public void RecoverItem(HUDItem ins)
    {
        var pool = _pools[(int) MemoryPoolType.HUDItem];
        if (pool == null)
        {
            return;
        }

        pool.RecoverItem(ins);
    }

    /// <summary>
    /// Debug only: logs the stock size and hit rate of the two WorldGoPool pools.
    /// </summary>
    public void ShowState()
    {
        if (_pools.Count == 0 || !MapDefine.IsDebug)
        {
            return;
        }

        var pool1 = _pools[(int) MemoryPoolType.WorldGObjPoolBuffer];
        var pool2 = _pools[(int) MemoryPoolType.WorldGObjPoolBufferItem];
        _strBuilder.Clear();
        _strBuilder.AppendFormat("{0}: {1}【{2}】,", "gObjPoolBufferItem", pool2.BufferSize, pool2.HitRate);
        _strBuilder.AppendFormat("{0}: {1}【{2}】\n", "gObjPoolBuffer", pool1.BufferSize, pool1.HitRate);

        Debug.Log(_strBuilder);
    }
}
